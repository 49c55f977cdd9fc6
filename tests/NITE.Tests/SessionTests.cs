/*
 * Exercises SessionManager: starting a session on the focus gesture and ending it after the hands
 * are gone, quick refocus by gesture, and adding and removing gestures by ID. It also covers
 * forcing a session and points directly and dropping a still primary point. Some tests step the
 * context and manager in their own loop to check state after each frame. The others use Play and
 * check the events collected from the manager and a PointControl.
 */
using NITE;
using OpenNI;
using Xunit;

namespace NITE.Tests;

public class SessionTests
{
    [Fact]
    public void SessionStartsOnFocusGestureAndEndsAfterHandIsGone()
    {
        // Frames: progress at 0 ms, the Click at 100 ms, the hand at 200 ms, then only empty
        // frames at 300, 5300 and 5400 ms.
        var context = new Recording()
            .Hand(0, 1, 0, 0, 1000).Progress(0, "Click", 0, 0, 1000, 0.5)
            .Hand(100, 1, 10, 0, 1000).Gesture(100, "Click", 10, 0, 1000)
            .Hand(200, 1, 20, 0, 1000)
            .Empty(300).Empty(5300).Empty(5400)
            .Open();
        using var sessionManager = new SessionManager(context, "Click");
        var events = new List<string>();
        sessionManager.SessionFocusProgress += (s, e) => events.Add($"progress {e.GestureName} {e.Progress} {e.Position.X}");
        sessionManager.SessionStart += (s, e) =>
            events.Add($"start {e.Position.X} {sessionManager.IsInSession()} {sessionManager.FocusPoint.X}");
        sessionManager.SessionEnd += (s, e) => events.Add("end");

        while (context.WaitAndUpdateAll())
        {
            sessionManager.Update(context);
            events.Add($"in session: {sessionManager.IsInSession()}");
        }

        // A progress report alone does not start the session. The session outlasts the empty frame
        // at 5300 ms and ends at 5400 ms, 5200 ms after the hand was last seen.
        Assert.Equal(new[]
        {
            "progress Click 0.5 0", "in session: False",
            "start 10 True 10", "in session: True", "in session: True", "in session: True", "in session: True",
            "end", "in session: False",
        }, events);
    }

    [Theory]
    [InlineData(110, true)]
    [InlineData(600, false)]
    public void QuickRefocusInsideTheAreaKeepsTheSession(float refocusX, bool kept)
    {
        var events = new List<string>();
        // After the Click, hand 1 is no longer seen from 200 ms. At 1000 ms hand 2 makes a
        // RaiseHand either at x 110, next to hand 1's last x 100, or at x 600, far from it. Near,
        // the session is kept and hand 2 is created without a new start; far, no point is created
        // and the session ends by the frame at 6000 ms.
        new Recording()
            .Hand(0, 1, 0, 0, 1000).Gesture(0, "Click", 0, 0, 1000)
            .Hand(100, 1, 100, 0, 1000)
            .Empty(200)
            .Hand(1000, 2, refocusX, 0, 1000).Gesture(1000, "RaiseHand", refocusX, 0, 1000)
            .Hand(1100, 2, refocusX, 0, 1000)
            .Hand(6000, 2, refocusX, 0, 1000)
            .Play(sm =>
            {
                var control = new PointControl();
                control.PointCreate += (s, e) => events.Add($"create {e.Hand.ID}");
                sm.AddListener(control);
                sm.SessionStart += (s, e) => events.Add("start");
                sm.SessionEnd += (s, e) => events.Add("end");
            });

        Assert.Equal(kept ? new[] { "start", "create 1", "create 2" } : new[] { "start", "create 1", "end" }, events);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuickRefocusAreaCanBeSetOrForced(bool forced)
    {
        var events = new List<string>();
        var recording = new Recording().Hand(0, 1, 0, 0, 1000).Gesture(0, "Click", 0, 0, 1000);
        if (forced)
        {
            recording.Hand(100, 1, 0, 0, 1000);
        }
        else
        {
            recording.Empty(100);
        }
        recording.Hand(200, 2, 900, 0, 1000).Gesture(200, "RaiseHand", 900, 0, 1000).Hand(300, 2, 900, 0, 1000);
        // The refocus box spans x 800 to 1000, so hand 2 at x 900 lies inside it while hand 1 at x
        // 0 does not.
        var area = new BoundingBox3D(new Point3D(800, -100, 900), new Point3D(1000, 100, 1100));
        recording.Play(sm =>
        {
            var control = new PointControl();
            control.PointCreate += (s, e) => events.Add($"create {e.Hand.ID}");
            control.PointDestroy += (s, e) => events.Add($"destroy {e.ID}");
            if (forced)
            {
                control.PrimaryPointCreate += (s, e) =>
                {
                    if (e.Hand.ID == 1)
                    {
                        // In the forced case hand 1 is still visible at 100 ms, so the refocus is
                        // started as soon as hand 1 becomes primary. Both cases are expected to
                        // destroy 1 and then create 2.
                        sm.ForceQuickRefocus(area, 1000);
                    }
                };
            }
            else
            {
                // Without forcing, hand 1 vanishes at 100 ms, and the box set here decides where
                // the refocus gesture is accepted.
                sm.SetQuickRefocusArea(area);
            }
            sm.AddListener(control);
        });

        Assert.Equal(new[] { "create 1", "destroy 1", "create 2" }, events);
    }

    [Fact]
    public void GesturesAreAddedAndRemovedById()
    {
        var recording = new Recording()
            .Hand(0, 1, 0, 0, 1000).Gesture(0, "Wave", 0, 0, 1000)
            .Hand(100, 1, 0, 0, 1000).Gesture(100, "Push", 0, 0, 1000);
        var context = recording.Open();
        using var sessionManager = new SessionManager(context, "Click", "RaiseHand");
        var starts = new List<float>();
        sessionManager.SessionStart += (s, e) => starts.Add(e.Position.X);
        int wave = sessionManager.AddGesture(new GestureGenerator(context), "Wave");
        int push = sessionManager.AddGesture(context, "Push");
        int refocus = sessionManager.AddQuickRefocus(context, "Wave");
        int refocusByGenerator = sessionManager.AddQuickRefocus(new GestureGenerator(context), "Push");
        // Generators and contexts can both register gestures, and the four registrations are
        // expected to get four distinct IDs.
        Assert.Equal(4, new[] { wave, push, refocus, refocusByGenerator }.Distinct().Count());

        sessionManager.RemoveGesture(wave);
        sessionManager.RemoveQuickRefocus(refocus);
        // Each ID can be removed once, and only through the method matching how it was added.
        // Removing it again, or through the other method, throws.
        Assert.Throws<InvalidOperationException>(() => sessionManager.RemoveGesture(wave));
        Assert.Throws<InvalidOperationException>(() => sessionManager.RemoveGesture(refocusByGenerator));
        Assert.Throws<InvalidOperationException>(() => sessionManager.RemoveQuickRefocus(push));
        while (context.WaitAndUpdateAll())
        {
            sessionManager.Update(context);
        }

        // With both Wave registrations removed, exactly one session start is expected, from the
        // Push at 100 ms.
        Assert.Single(starts);
        Assert.True(sessionManager.IsInSession());
    }

    [Fact]
    public void ForcedSessionTracksAndLosesPointsUntilEnded()
    {
        var context = new Recording()
            .Hand(0, 1, 0, 0, 1000).Hand(0, 2, 500, 0, 1000)
            .Hand(100, 1, 0, 0, 1000).Hand(100, 2, 500, 0, 1000)
            .Hand(200, 1, 0, 0, 1000).Hand(200, 2, 500, 0, 1000)
            .Open();
        using var sessionManager = new SessionManager(context, "Click", "RaiseHand");
        using var control = new PointControl();
        var events = new List<string>();
        sessionManager.SessionStart += (s, e) => events.Add($"start {e.Position.X}");
        sessionManager.SessionEnd += (s, e) => events.Add("end");
        control.PointCreate += (s, e) => events.Add($"create {e.Hand.ID}");
        control.PointDestroy += (s, e) => events.Add($"destroy {e.ID}");
        sessionManager.AddListener(control);

        context.WaitAndUpdateAll();
        sessionManager.Update(context);
        // The recording has no focus gesture, so the session is forced at x 450 after the first
        // frame, and a second point is tracked at x 0 directly.
        sessionManager.ForceSession(new Point3D(450, 0, 1000));
        sessionManager.TrackPoint(new Point3D(0, 0, 1000));
        context.WaitAndUpdateAll();
        sessionManager.Update(context);
        // Hand 2 at x 500, close to the forced position, is created first and is the primary.
        Assert.Equal(2, control.PrimaryID);
        sessionManager.LosePoint(1);
        context.WaitAndUpdateAll();
        sessionManager.Update(context);
        sessionManager.LosePoints();
        sessionManager.EndSession();

        // Hand 1 is still in the 200 ms frame, yet after LosePoint it is not created again. "end"
        // is logged before "destroy 2" even though LosePoints is called before EndSession.
        Assert.Equal(new[] { "start 450", "create 2", "create 1", "destroy 1", "end", "destroy 2" }, events);
        Assert.False(sessionManager.IsInSession());
    }

    [Fact]
    public void PrimaryStaticDropsAStillPrimaryPoint()
    {
        var destroyed = new List<int>();
        // The hand moves 1 mm per ms until 500 ms, then jitters between x 500 and 501 until the
        // last frame at 2970 ms.
        var recording = Recording.Session(3000, t => (t < 500 ? t : 500 + (t % 2), 0, 1000));
        recording.Play(sm =>
        {
            sm.PrimaryStaticTimeout = 1.5f;
            // With a 1.5 timeout and a box of 20 on each axis, the 1 mm jitter counts as still,
            // and primary point 1 is expected to be destroyed once.
            sm.PrimaryStaticLengths = new Point3D(20, 20, 20);
            sm.StartPrimaryStatic();
            var control = new PointControl();
            control.PointDestroy += (s, e) => destroyed.Add(e.ID);
            sm.AddListener(control);
        });
        Assert.Equal(new[] { 1 }, destroyed);

        destroyed.Clear();
        recording.Play(sm =>
        {
            sm.StartPrimaryStatic();
            // Stopping right after starting turns the check off, so the same path destroys
            // nothing.
            sm.StopPrimaryStatic();
            var control = new PointControl();
            control.PointDestroy += (s, e) => destroyed.Add(e.ID);
            sm.AddListener(control);
        });
        Assert.Empty(destroyed);
    }
}
