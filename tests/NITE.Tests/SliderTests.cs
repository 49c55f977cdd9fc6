/*
 * Replays scripted hand tracks through a 1D or 2D selectable slider and checks the exact event
 * sequence it raises. Steps builds each track, and Play feeds it to the slider added as a
 * listener. The tests cover following the hand along an axis, values and scroll while moving,
 * hysteresis near an item edge, and selection on off-axis movement or a push.
 */
using NITE;
using OpenNI;
using Xunit;

namespace NITE.Tests;

public class SliderTests
{
    /// <summary>
    /// Opens with a Click gesture at the first position, then adds a frame for hand 1 every 100
    /// time units, one per position.
    /// </summary>
    private static Recording Steps(params (double X, double Y, double Z)[] positions)
    {
        var r = new Recording().Gesture(0, "Click", positions[0].X, positions[0].Y, positions[0].Z);
        for (int i = 0; i < positions.Length; i++)
        {
            r.Hand(i * 100, 1, positions[i].X, positions[i].Y, positions[i].Z);
        }
        return r;
    }

    [Fact]
    public void Slider1DFollowsTheHandAlongItsAxisAndSelectsWhenItLeaves()
    {
        var events = new List<string>();
        using var slider = new SelectableSlider1D(4, 0.25f, Axis.X, true, 0.2f, 400, 0.5f, "Slider");
        slider.ValueChange += (s, e) => events.Add($"value {e.Value}");
        slider.ItemHover += (s, e) => events.Add($"hover {e.Item}");
        slider.Scroll += (s, e) => events.Add($"scroll {e.Value}");
        slider.OffAxisMovement += (s, e) => events.Add($"off {e.Direction}");
        slider.ItemSelect += (s, e) => events.Add($"select {e.Item} {e.SelectionDirection}");

        // At x=100 on a 400-wide slider the expected value is 0.5 + 100/400 = 0.75, and at x=150
        // it is 0.875. At x=250 the sum would be 1.125, but the expected value is 1.
        Steps((0, 0, 1000), (100, 0, 1000), (150, 0, 1000), (250, 0, 1000), (250, 250, 1000), (250, 250, 1000))
            .Play(sm => sm.AddListener(slider));

        Assert.Equal(new[]
        {
            "value 0.5", "hover 2", "value 0.75", "value 0.875", "hover 3", "scroll 0.5", "value 1", "scroll 1",
            "off Up", "select 3 Up",
        }, events);
        // The expected center stays at the starting x of 0.
        Assert.Equal(0, slider.Center.X);
    }

    [Theory]
    [InlineData(Axis.Y)]
    [InlineData(Axis.Z)]
    public void Slider1DFollowsItsOwnAxisAndReportsValuesOffAxisWhenAsked(Axis axis)
    {
        var values = new List<float>();
        var directions = new List<Direction>();
        using var slider = new SelectableSlider1D(2, axis) { SliderSize = 400, ValueChangeOnOffAxis = true };
        slider.ValueChange += (s, e) => values.Add(e.Value);
        slider.OffAxisMovement += (s, e) => directions.Add(e.Direction);
        // Moves 100 along the tested axis, so the expected value is 0.5 + 100/400 = 0.75.
        var along = axis == Axis.Y ? (0.0, 100.0, 1000.0) : (0.0, 0.0, 1100.0);

        Steps((0, 0, 1000), along, (300, along.Item2, along.Item3)).Play(sm => sm.AddListener(slider));

        // The third 0.75 is expected during the off-axis move to x=300, because
        // ValueChangeOnOffAxis is set.
        Assert.Equal(new[] { 0.5f, 0.75f, 0.75f }, values);
        Assert.Equal(new[] { Direction.Right }, directions);
    }

    [Fact]
    public void Slider1DHysteresisKeepsTheItemNearAnEdgeAndRecentersOnANewPrimary()
    {
        var items = new List<int>();
        using var slider = new SelectableSlider1D(2, 0, Axis.X, true, 0.5f, 200, 0.25f) { HysteresisRatio = 0.2f };
        slider.ItemHover += (s, e) => items.Add(e.Item);
        Steps((0, 0, 1000), (60, 0, 1000), (100, 0, 1000), (45, 0, 1000)).Play(sm => sm.AddListener(slider));
        // Only two hovers are expected, so the step back to x=45 raises no hover.
        Assert.Equal(new[] { 0, 1 }, items);
        Assert.Equal(50, slider.Center.X);
    }

    [Fact]
    public void Slider2DFollowsTheHandAndSelectsOnAPush()
    {
        var events = new List<string>();
        using var slider = new SelectableSlider2D(3, 3, 300, 300, 0.2f, "Slider2D");
        slider.ValueChange += (s, e) => events.Add($"value {e.ValueX:0.00} {e.ValueY:0.00}");
        slider.ItemHover += (s, e) => events.Add($"hover {e.IndexX} {e.IndexY}");
        slider.Scroll += (s, e) => events.Add($"scroll {e.ValueX:0.00} {e.ValueY:0.00}");
        slider.OffAxisMovement += (s, e) => events.Add($"off {e.Direction}");
        slider.ItemSelect += (s, e) => events.Add($"select {e.IndexX} {e.IndexY} {e.Direction}");

        // With a 300 span, x=100 gives 0.83 and y=-100 gives 0.17. With 3 items per axis these map
        // to the hovered cell (2, 0). The drop in z from 1000 to 800 is the push.
        Steps((0, 0, 1000), (100, -100, 1000), (500, -100, 1000), (500, -100, 800))
            .Play(sm => sm.AddListener(slider));

        Assert.Equal(new[]
        {
            "value 0.50 0.50", "hover 1 1",
            "value 0.83 0.17", "hover 2 0", "scroll 0.17 -0.17",
            "value 1.00 0.17", "scroll 1.00 -0.17",
            "off Forward", "select 2 0 Forward",
        }, events);
    }
}
