/*
 * Checks the point filters placed between the session manager and a PointControl: overriding the
 * primary point, damping positions and silencing points outside a box. Each test wires the chain
 * in the Play callback, manager to filter to control, so the filter handles every hand point
 * before the control does. The tests then assert the recorded events or positions. The PointArea
 * tests cover absolute and relative boxes, timed removal of silent points, and replacing the box
 * between plays of the same recording.
 */
using NITE;
using OpenNI;
using Xunit;

namespace NITE.Tests;

public class FilterTests
{
    /// <summary>
    /// Two hands 300 mm apart for three frames, with the Click on hand 1 in the first frame.
    /// </summary>
    private static Recording TwoHands() => new Recording()
        .Hand(0, 1, 0, 0, 1000).Hand(0, 2, 300, 0, 1000).Gesture(0, "Click", 0, 0, 1000)
        .Hand(100, 1, 0, 0, 1000).Hand(100, 2, 300, 0, 1000)
        .Hand(200, 1, 0, 0, 1000).Hand(200, 2, 300, 0, 1000);

    [Fact]
    public void OverridePrimaryMakesThatPointPrimaryBehindTheFilter()
    {
        var events = new List<string>();
        var control = new PointControl();
        var filter = new PointFilter();
        TwoHands().Play(sm =>
        {
            // Tracking (300, 0, 1000) adds hand 2 to the session once it starts, so there is a
            // second point to promote.
            sm.SessionStart += (s, e) => sm.TrackPoint(new Point3D(300, 0, 1000));
            // The override handler is attached before the logging one, yet the replace is expected
            // after "primary 1". The override therefore shows up as a later PrimaryPointReplace,
            // not inside the create event.
            control.PrimaryPointCreate += (s, e) => filter.OverridePrimary(2);
            control.PrimaryPointCreate += (s, e) => events.Add($"primary {e.Hand.ID}");
            control.PrimaryPointReplace += (s, e) => events.Add($"replace {e.ID} by {e.Hand.ID}");
            sm.AddListener(filter);
            filter.AddListener(control);
        });

        Assert.Equal(new[] { "primary 1", "replace 1 by 2" }, events);
        Assert.Equal(2, control.PrimaryID);
    }

    [Fact]
    public void DenoiserDampsJitterAndFollowsLargeSteps()
    {
        // The parameterless and the name-only constructors both keep a threshold of 10.
        Assert.Equal(10, new PointDenoiser().DistanceThreshold);
        Assert.Equal(10, new PointDenoiser("Denoiser").DistanceThreshold);
        Assert.Equal(30, new PointDenoiser(30).DistanceThreshold);
        var positions = new List<float>();
        new Recording()
            .Hand(0, 1, 0, 0, 1000).Gesture(0, "Click", 0, 0, 1000)
            .Hand(100, 1, 4, 0, 1000)
            .Hand(200, 1, 104, 0, 1000)
            .Play(sm =>
            {
                var denoiser = new PointDenoiser(20, "Denoiser") { CloseRatio = 0.25f, FarRatio = 0.5f };
                Assert.Equal(20, denoiser.DistanceThreshold);
                var control = new PointControl();
                control.PrimaryPointUpdate += (s, e) => positions.Add(e.Hand.Position.X);
                sm.AddListener(denoiser);
                denoiser.AddListener(control);
            });

        // Steps under the threshold of 20 move CloseRatio of the way, larger steps FarRatio of the
        // way. For 0 → 4 this gives 0 + 0.25 × 4 = 1; for 1 → 104 it gives 1 + 0.5 × 103 = 52.5.
        // The first frame creates the primary point, so only the two later frames produce updates.
        Assert.Equal(new[] { 1f, 52.5f }, positions);
    }

    [Fact]
    public void PointAreaSilencesRevivesAndRemovesPointsOutsideTheBox()
    {
        var events = new List<string>();
        var recording = new Recording()
            .Hand(0, 1, 0, 0, 1000).Gesture(0, "Click", 0, 0, 1000)
            .Hand(100, 1, 500, 0, 1000)
            .Hand(200, 1, 0, 0, 1000)
            .Hand(300, 1, 500, 0, 1000)
            .Hand(400, 1, 500, 0, 1000)
            .Hand(600, 1, 500, 0, 1000)
            .Hand(700, 1, 0, 0, 1000);
        var sessionManager = recording.Play(sm =>
        {
            var area = new PointArea(new Point3D(-100, -100, 900), new Point3D(100, 100, 1100));
            var control = new PointControl();
            area.OnPointSilenced += (s, e) => events.Add($"silenced {e.ID}");
            area.OnPointRevived += (s, e) => events.Add($"revived {e.ID}");
            area.OnSilentPointRemoved += (s, e) => events.Add($"removed {e.ID}");
            control.PointCreate += (s, e) => events.Add($"create {e.Hand.ID}");
            control.PointDestroy += (s, e) => events.Add($"destroy {e.ID}");
            // Silent points are dropped after 250. The point leaves the box at 100 and returns at
            // 200, soon enough to be revived. After leaving at 300 it is still outside at 600, so
            // it is removed, and its return at 700 creates nothing.
            area.RemoveSilent(250, sm);
            sm.AddListener(area);
            area.AddListener(control);
        });

        Assert.Equal(new[]
        {
            "create 1", "silenced 1", "destroy 1", "revived 1", "create 1", "silenced 1", "destroy 1", "removed 1",
        }, events);
        // Removing a silent point leaves the session open.
        Assert.True(sessionManager.IsInSession());
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void RelativeAreaFollowsTheFocusPoint(bool relative, bool silenced)
    {
        // The hand stays at x 1000, where the Click was. A ±100 box around the focus point holds
        // it, while the same box taken as absolute coordinates around the origin silences it once.
        var box = new BoundingBox3D(new Point3D(-100, -100, -100), new Point3D(100, 100, 100));
        var events = new List<int>();
        Recording.Session(200, t => (1000, 0, 1000)).Play(sm =>
        {
            var area = new PointArea(box, relative, "Area");
            area.OnPointSilenced += (s, e) => events.Add(e.ID);
            sm.AddListener(area);
        });
        Assert.Equal(silenced, events.Count == 1);
    }

    [Fact]
    public void ChangeAreaReplacesTheBox()
    {
        var silenced = new List<int>();
        var area = new PointArea(new BoundingBox3D(new Point3D(-100, -100, 900), new Point3D(100, 100, 1100)));
        area.OnPointSilenced += (s, e) => silenced.Add(e.ID);
        area.OnPointRevived += (s, e) => silenced.Remove(e.ID);
        var recording = Recording.Session(200, t => (0, 0, 1000));
        recording.Play(sm => sm.AddListener(area));
        Assert.Empty(silenced);

        area.ChangeArea(new Point3D(500, -100, 900), new Point3D(600, 100, 1100));
        recording.Play(sm => sm.AddListener(area));
        // The new box spans x 500 to 600 and leaves the hand at x 0 outside, so point 1 is
        // silenced.
        Assert.Equal(new[] { 1 }, silenced);

        area.ChangeArea(new BoundingBox3D(new Point3D(-100, -100, -100), new Point3D(100, 100, 100)), true);
        recording.Play(sm => sm.AddListener(area));
        // The list still holds 1 from the previous play. Ending empty therefore needs
        // OnPointRevived to fire for point 1 inside the relative box around the focus point.
        Assert.Empty(silenced);
    }
}
