/*
 * Checks how messages move through Broadcaster and FlowRouter, how the router activates and
 * deactivates its listener, and that native calls on a disposed control throw. Events are logged
 * to a list or counted. Orders and counts are compared after the listeners are set or after a
 * seven-frame session is played.
 */
using NITE;
using Xunit;

namespace NITE.Tests;

public class MessageFlowTests
{
    [Fact]
    public void FlowRouterSwitchesActiveListener()
    {
        using var router = new FlowRouter();
        using var first = new PointControl();
        using var second = new PointControl();
        var events = new List<string>();
        first.OnActivate += (s, e) => events.Add("first on");
        first.OnDeactivate += (s, e) => events.Add("first off");
        second.OnActivate += (s, e) => events.Add("second on");
        second.OnDeactivate += (s, e) => events.Add("second off");

        router.ActiveListener = first;
        router.ActiveListener = second;

        // Replacing the active listener deactivates the old one before activating the new one.
        Assert.Equal(new[] { "first on", "first off", "second on" }, events);
        // The getter returns a wrapper over the same native object, so the comparison goes through
        // InternalObject.
        Assert.Equal(second.InternalObject, router.ActiveListener.InternalObject);
        // Disposing that wrapper neither deactivates the second control nor lets its own handler
        // run. Clearing the router later logs "second off" but never "wrapper off".
        using (var wrapper = router.ActiveListener)
        {
            wrapper.OnDeactivate += (s, e) => events.Add("wrapper off");
        }
        router.ActiveListener = null;
        Assert.Null(router.ActiveListener);
        Assert.Equal(new[] { "first on", "first off", "second on", "second off" }, events);
    }

    [Fact]
    public void RejectedNativeCallThrows()
    {
        var control = new PointControl();
        control.Dispose();
        // InvalidOperationException is the type WrapperUtils.ThrowOnError raises for a nonzero
        // status.
        Assert.Throws<InvalidOperationException>(() => control.PrimaryID);
        using var router = new FlowRouter();
        Assert.Throws<InvalidOperationException>(() => router.ActiveListener = control);
    }

    [Fact]
    public void BroadcasterPassesToAllListenersAndFlowRouterOnlyToActive()
    {
        using var broadcaster = new Broadcaster();
        using var router = new FlowRouter();
        using var filter = new PointFilter();
        using var active = new PointControl();
        using var idle = new PointControl();
        using var behindFilter = new PointControl();
        broadcaster.AddListener(router);
        broadcaster.AddListener(filter);
        filter.AddListener(behindFilter);
        router.ActiveListener = idle;
        router.ActiveListener = active;
        var seen = new List<string>();
        active.PointUpdate += (s, e) => seen.Add("active");
        idle.PointUpdate += (s, e) => seen.Add("idle");
        behindFilter.PointUpdate += (s, e) => seen.Add("filter");

        // Session(200) gives seven frames, and the first one creates the point. The six updates
        // that follow reach the active control and the control behind the filter, but never the
        // replaced one.
        Recording.Session(200, t => (t, 0, 1000)).Play(sm => sm.AddListener(broadcaster));

        Assert.Equal(6, seen.Count(x => x == "active"));
        Assert.Equal(6, seen.Count(x => x == "filter"));
        Assert.DoesNotContain("idle", seen);
    }

    [Fact]
    public void GenerateAndUpdateMessagePassOnAMessageUntilRemoved()
    {
        using var source = new Broadcaster();
        using var relay = new Broadcaster();
        using var viaGenerate = new PointControl();
        using var viaUpdate = new PointControl();
        relay.AddListener(viaGenerate);
        int messages = 0, generated = 0, updated = 0;
        viaGenerate.PointUpdate += (s, e) => generated++;
        viaUpdate.PointUpdate += (s, e) => updated++;
        source.OnUpdate += (s, e) =>
        {
            relay.Generate(e.Message);
            viaUpdate.UpdateMessage(e.Message);
            if (++messages == 4)
            {
                relay.RemoveListener(viaGenerate);
            }
        };

        Recording.Session(200, t => (t, 0, 1000)).Play(sm => sm.AddListener(source));

        // The source sees one message per frame, seven in all, and the first message creates the
        // point. viaUpdate gets updates from messages 2 to 7. viaGenerate gets them from messages
        // 2 to 4, since it is removed only after the fourth message has been passed on.
        Assert.Equal(7, messages);
        Assert.Equal(3, generated);
        Assert.Equal(6, updated);
    }
}
