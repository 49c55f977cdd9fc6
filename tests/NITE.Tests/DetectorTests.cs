/*
 * Drives the push, swipe, steady, wave and circle detectors with generated hand paths played
 * through a session manager, and checks which events fire and with what values. Each test builds a
 * Recording from a path function sampled every 33 ms. The detector is attached as a listener in
 * the Play callback before any frame is played, and the collected events are compared after the
 * last frame. Thresholds are set through constructors or object initializers, and each theory row
 * usually breaks one condition while the motion stays the same.
 */
using NITE;
using Xunit;

namespace NITE.Tests;

public class DetectorTests
{
    /// <summary>Still at z 1000 until 500 ms, then towards the sensor at 0.6 m/s (or along X) until 800 ms.</summary>
    private static Recording PushMotion(bool sideways = false) => Recording.Session(1500, t =>
    {
        // d grows 0.6 mm per ms, which is 0.6 m/s. At 800 ms the hand has moved 180 mm towards the
        // sensor, and it stays there until the recording ends at 1500 ms.
        double d = Math.Clamp(t - 500, 0, 300) * 0.6;
        return sideways ? (d, 0, 1000) : (0, 0, 1000 - d);
    });

    [Fact]
    public void PushFiresOnceForAQuickMoveTowardsTheSensorThenStable()
    {
        var events = new List<string>();
        using var push = new PushDetector();
        // The velocity is logged only as a threshold comparison and the angle rounded to whole
        // degrees. The assertion therefore holds for any speed of at least 0.33 and any angle that
        // rounds to 0, straight towards the sensor.
        push.Push += (s, e) => events.Add($"push {e.Velocity >= 0.33f} {e.Angle:0}");
        push.Stable += (s, e) => events.Add($"stable {e.Velocity < 0.13f}");

        PushMotion().Play(sm => sm.AddListener(push));

        // Exactly one push is expected over the whole 1500 ms. The hand is still again after 800
        // ms, which then yields one Stable event with a velocity under 0.13.
        Assert.Equal(new[] { "push True 0", "stable True" }, events);
    }

    /// <summary>
    /// Each row breaks one requirement. Row one asks for 1.0 m/s against the 0.6 m/s move. Row two
    /// moves along X, off the push direction. Row three drops PreviousMinimumVelocity to 0, which
    /// together with the 20-degree minimum angle is expected to suppress the push.
    /// </summary>
    [Theory]
    [InlineData(false, 1.0f, 0.17f)]
    [InlineData(true, 0.33f, 0.17f)]
    [InlineData(false, 0.33f, 0f)]
    public void PushNeedsTheVelocityAndAngleAndADifferentPreviousMotion(bool sideways, float immediateVelocity, float previousVelocity)
    {
        int pushes = 0;
        using var push = new PushDetector("Push")
        {
            ImmediateMinimumVelocity = immediateVelocity,
            PreviousMinimumVelocity = previousVelocity,
            MinimumAngleBetweenImmediateAndPrevious = 20,
        };
        push.Push += (s, e) => pushes++;
        PushMotion(sideways).Play(sm => sm.AddListener(push));
        Assert.Equal(0, pushes);
    }

    [Theory]
    [InlineData(1, 0, Direction.Right)]
    [InlineData(-1, 0, Direction.Left)]
    [InlineData(0, 1, Direction.Up)]
    [InlineData(0, -1, Direction.Down)]
    public void SwipeFollowsTheDirectionOfTheMotion(int dx, int dy, Direction expected)
    {
        var events = new List<string>();
        using var swipe = new SwipeDetector();
        swipe.SwipeLeft += (s, e) => events.Add($"{Direction.Left}");
        swipe.SwipeRight += (s, e) => events.Add($"{Direction.Right}");
        swipe.SwipeUp += (s, e) => events.Add($"{Direction.Up}");
        swipe.SwipeDown += (s, e) => events.Add($"{Direction.Down}");
        swipe.GeneralSwipe += (s, e) => events.Add($"general {e.Direction} {e.Velocity >= 0.25f} {e.Angle:0}");

        // The hand rests for 300 ms, then moves 0.5 mm per ms (0.5 m/s) along the chosen axis for
        // 400 ms, 200 mm in all. A positive dy counts as Up.
        Recording.Session(1000, t => (dx * Math.Clamp(t - 300, 0, 400) * 0.5, dy * Math.Clamp(t - 300, 0, 400) * 0.5, 1000))
            .Play(sm => sm.AddListener(swipe));

        // The direction-specific event is expected before GeneralSwipe, which carries the same
        // direction, a velocity of at least 0.25 and an angle rounding to 0.
        Assert.Equal(new[] { $"{expected}", $"general {expected} True 0" }, events);
    }

    /// <summary>
    /// Row one moves at 0.1 m/s, under the 0.25 minimum. Row two moves at about 0.49 m/s, fast
    /// enough, but 45 degrees off both axes against 30-degree thresholds. Row three moves at 0.5
    /// m/s under a raised 1.0 minimum.
    /// </summary>
    [Theory]
    [InlineData(0.1, 0, 0.25f)]
    [InlineData(0.35, 0.35, 0.25f)]
    [InlineData(0.5, 0, 1.0f)]
    public void SwipeNeedsTheSpeedAndAngle(double vx, double vy, float minimumVelocity)
    {
        int swipes = 0;
        using var swipe = new SwipeDetector { MinimumVelocity = minimumVelocity, Duration = 300, XAngleThreshold = 30, YAngleThreshold = 30 };
        swipe.GeneralSwipe += (s, e) => swipes++;
        Recording.Session(1000, t => (vx * Math.Clamp(t - 300, 0, 400), vy * Math.Clamp(t - 300, 0, 400), 1000))
            .Play(sm => sm.AddListener(swipe));
        Assert.Equal(0, swipes);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(300, true)]
    public void SwipeWithUseSteadyNeedsTheHandSteadyFirst(int restMs, bool fires)
    {
        int swipes = 0;
        using var swipe = new SwipeDetector { UseSteady = true, SteadyDuration = 200, SteadyMaximumStdDev = 0.01f };
        swipe.GeneralSwipe += (s, e) => swipes++;
        // accelerating, so the velocity is never steady while moving
        Recording.Session(1000, t => (0.001 * Math.Pow(Math.Max(t - restMs, 0), 2), 0, 1000))
            .Play(sm => sm.AddListener(swipe));
        // With restMs 0 the hand accelerates from the first frame and never rests, so no swipe
        // fires. With 300 ms of rest, longer than the 200 ms SteadyDuration, exactly one swipe is
        // expected.
        Assert.Equal(fires ? 1 : 0, swipes);
    }

    [Fact]
    public void SteadyFiresWhenTheHandHoldsStillAndNotSteadyWhenItMoves()
    {
        var events = new List<string>();
        using var steady = new SteadyDetector(200, 0.01f);
        steady.Steady += (s, e) => events.Add($"steady {e.ID} {e.StdDev:0.00}");
        steady.NotSteady += (s, e) => events.Add($"not steady {e.ID}");
        // The hand is still until 500 ms, then x grows as 0.001·(t−500)², so at 600 ms it already
        // moves at 0.2 m/s. Steady is reported for hand 1 with a deviation printing as 0.00, then
        // NotSteady once the hand moves.
        Recording.Session(1000, t => (0.001 * Math.Pow(Math.Max(t - 500, 0), 2), 0, 1000))
            .Play(sm => sm.AddListener(steady));
        Assert.Equal(new[] { "steady 1 0.00", "not steady 1" }, events);

        events.Clear();
        // The still phase of 500 ms is shorter than the 600 ms DetectionDuration, so Steady cannot
        // fire, and the test expects no NotSteady either.
        using var shortWindow = new SteadyDetector { DetectionDuration = 600, MinimumStdDevForNotSteady = 10 };
        shortWindow.Steady += (s, e) => events.Add("steady");
        shortWindow.NotSteady += (s, e) => events.Add("not steady");
        Recording.Session(1000, t => (0.001 * Math.Pow(Math.Max(t - 500, 0), 2), 0, 1000))
            .Play(sm => sm.AddListener(shortWindow));
        Assert.Empty(events);
    }

    /// <summary>Strokes of 200 mm along X, one every 200 ms, with y wobbling by the given amount.</summary>
    private static Recording Waving(double wobble) =>
        Recording.Session(1100, t => (Math.Abs((t % 400) - 200), wobble * ((t / 100) % 2), 1000));

    /// <summary>
    /// x runs 200 → 0 → 200 mm every 400 ms, turning at 200, 400, 600, 800 and 1000 ms, and integer
    /// division makes y jump between 0 and the wobble every 100 ms. Row one expects exactly one
    /// wave. Row two asks for 300 mm strokes against strokes of 200 mm. Row three wobbles 100 mm
    /// against a MaxDeviation of 50.
    /// </summary>
    [Theory]
    [InlineData(0, 50, 1)]
    [InlineData(0, 300, 0)]
    [InlineData(100, 50, 0)]
    public void WaveNeedsFlipCountStrokesOfMinLengthWithinMaxDeviation(double wobble, int minLength, int expected)
    {
        int waves = 0;
        using var wave = new WaveDetector { FlipCount = 4, MinLength = minLength, MaxDeviation = 50 };
        wave.Wave += (s, e) => waves++;
        Waving(wobble).Play(sm => sm.AddListener(wave));
        Assert.Equal(expected, waves);
    }

    /// <summary>A circle of the given radius around (0, 0), one turn a second, from 0 ms until turnsMs.</summary>
    private static Recording Circling(double radius, int turnsMs, int ms) => Recording.Session(ms, t =>
    {
        double a = 2 * Math.PI * Math.Min(t, turnsMs) / 1000.0;
        return t <= turnsMs ? (radius * Math.Cos(a), radius * Math.Sin(a), 1000) : (0, 0, 1000);
    });

    [Fact]
    public void CircleFiresWhileTheHandCirclesThenNoCircleForBadPointsOrNoInput()
    {
        var circles = new List<CircleEventArgs>();
        var noCircles = new List<NoCircleReason>();
        using var circle = new CircleDetector();
        circle.OnCircle += (s, e) => circles.Add(e);
        circle.OnNoCircle += (s, e) => noCircles.Add(e.Reason);

        // The hand circles at radius 150 for 1.5 turns, then jumps to the centre and stays there
        // until 2500 ms. That jump is expected to produce exactly one BadPoints report.
        Circling(150, 1500, 2500).Play(sm => sm.AddListener(circle));
        Assert.Equal(new[] { NoCircleReason.BadPoints }, noCircles);
        Assert.InRange(circles[0].FoundCircle.Radius, 149, 151);
        // The first OnCircle already measures the radius within 1 mm and the last counts about 1.5
        // turns. Confidence is expected to be false on the first event and true on the last.
        Assert.InRange(circles[^1].Circles, 1.4f, 1.6f);
        Assert.False(circles[0].Confidence);
        Assert.True(circles[^1].Confidence);

        noCircles.Clear();
        using var next = new CircleDetector();
        next.OnNoCircle += (s, e) => noCircles.Add(e.Reason);
        // One full turn is played with the session still open. Ending the session explicitly is
        // expected to report NoInput.
        var sessionManager = Circling(150, 1000, 1000).Play(sm => sm.AddListener(next));
        sessionManager.EndSession();
        Assert.Equal(new[] { NoCircleReason.NoInput }, noCircles);
    }

    [Fact]
    public void CircleOutOfTheRadiusRangeDoesNotFire()
    {
        int circles = 0;
        using var circle = new CircleDetector { MaxRadius = 100 };
        circle.OnCircle += (s, e) => circles++;
        // The 150 mm circle is larger than MaxRadius 100, so it never counts.
        Circling(150, 1500, 1500).Play(sm => sm.AddListener(circle));
        Assert.Equal(0, circles);
    }

    [Fact]
    public void ResetForgetsTheHistory()
    {
        var events = new List<string>();
        using var push = new PushDetector();
        using var wave = new WaveDetector();
        push.Push += (s, e) => events.Add("push");
        // Calling Reset on every OnUpdate keeps the history empty. The push motion, which fires
        // Push with a default detector in the first test, and the waving path therefore produce
        // nothing.
        push.OnUpdate += (s, e) => push.Reset();
        wave.Wave += (s, e) => events.Add("wave");
        wave.OnUpdate += (s, e) => wave.Reset();
        PushMotion().Play(sm => sm.AddListener(push));
        Waving(0).Play(sm => sm.AddListener(wave));
        Assert.Empty(events);
    }
}
