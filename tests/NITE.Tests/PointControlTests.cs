/*
 * Plays two hands through a session and checks the full PointControl event order as the points
 * appear, move and vanish, and as the primary role passes from one hand to the other.
 */
using NITE;
using Xunit;

namespace NITE.Tests;

public class PointControlTests
{
    [Fact]
    public void HandPointsReachTheControlAndPrimaryIsReplacedWhenItGoes()
    {
        var events = new List<string>();
        var primaryIds = new List<int>();
        new Recording()
            .Hand(0, 1, 0, 0, 1000).Hand(0, 2, 300, 0, 1000).Gesture(0, "Click", 10, 0, 1000)
            .Hand(100, 1, 5, 0, 1000).Hand(100, 2, 300, 0, 1000)
            .Hand(200, 2, 310, 0, 1000)
            .Empty(300)
            .Play(sm =>
            {
                var control = new PointControl();
                control.PointCreate += (s, e) => events.Add($"create {e.Hand.ID}");
                control.PointUpdate += (s, e) => events.Add($"update {e.Hand.ID} {e.Hand.Position.X}");
                control.PointDestroy += (s, e) => events.Add($"destroy {e.ID}");
                control.PrimaryPointCreate += (s, e) => events.Add($"primary create {e.Hand.ID} focus {e.Focus.X}");
                control.PrimaryPointUpdate += (s, e) => events.Add($"primary update {e.Hand.ID}");
                control.PrimaryPointReplace += (s, e) => events.Add($"primary replace {e.ID} by {e.Hand.ID}");
                control.PrimaryPointDestroy += (s, e) => events.Add($"primary destroy {e.ID}");
                control.NoPoints += (s, e) => events.Add("no points");
                control.PointUpdate += (s, e) => primaryIds.Add(control.PrimaryID);
                // Tracking (300, 0, 1000) brings hand 2 into the session next to hand 1.
                sm.SessionStart += (s, e) => sm.TrackPoint(new OpenNI.Point3D(300, 0, 1000));
                sm.AddListener(control);
            });

        // The primary's focus is the Click position x 10, not the hand's x 0. At 200 ms hand 1 is
        // gone: it is destroyed before hand 2 is updated, and hand 2 then replaces it as primary.
        // The empty frame at 300 ms destroys hand 2 and reports no points.
        Assert.Equal(new[]
        {
            "create 1", "create 2", "primary create 1 focus 10",
            "update 1 5", "update 2 300", "primary update 1",
            "destroy 1", "update 2 310", "primary replace 1 by 2",
            "destroy 2", "primary destroy 2", "no points",
        }, events);
        // PrimaryID still reads 1 during the update of hand 2 at 200 ms, because the replace comes
        // after the point updates.
        Assert.Equal(new[] { 1, 1, 1 }, primaryIds);
    }
}
