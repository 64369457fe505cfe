/*
 * Drives the EEG engine from Factory.Instance end to end: subscribe handlers, connect, start, then
 * block with a timeout until a handler signals, since events arrive only after Start returns.
 */
using EEG.Data;
using EEG.Engine;
using System;
using System.Linq;
using System.Threading;
using Xunit;

public class EngineTests
{
    [Fact]
    public void EngineDeliversChannelsNamedAfterChannelName()
    {
        EEGEventArgs received = null;
        var arrived = new ManualResetEventSlim();
        var engine = Factory.Instance.CreateEmoEngine();
        engine.Subscribe(e => { received = e; arrived.Set(); });
        engine.Connect();
        engine.Start();
        Assert.True(arrived.Wait(5000));
        engine.Stop();
        engine.Dispose();
        Assert.False(engine.IsPolling);
        // The first 25 ChannelName names are those before Unknown, so the channels must arrive in
        // the enum's order.
        Assert.Equal(Enum.GetNames(typeof(ChannelName)).Take(25), received.Channels.Select(c => c.ToString()));
        Assert.Equal(128u, received.SamplingRate);
    }

    [Fact]
    public void UserCountCountsTheHeadsetsUserAndCancelStopsDelivery()
    {
        var kept = new CountdownEvent(2);
        var cancelledCalls = 0;
        var onceCalls = 0;
        Action<EEGEventArgs> cancelled = e => cancelledCalls++;
        using (var engine = Factory.Instance.CreateEmoEngine())
        {
            engine.Subscribe(cancelled);
            // The guard keeps later deliveries from calling Signal at zero, which throws.
            engine.Subscribe(e => { if (kept.CurrentCount > 0) kept.Signal(); });
            engine.Cancel(cancelled);
            // A handler that cancels itself while it is notified gets one event and stops no other.
            Action<EEGEventArgs> once = null;
            once = e => { onceCalls++; engine.Cancel(once); };
            engine.Subscribe(once);
            Assert.Equal(0, engine.UserCount);
            engine.Connect();
            // UserCount reaches 1 only once the engine handles the user-added event that follows
            // Connect, not during Connect itself.
            Assert.True(SpinWait.SpinUntil(() => engine.UserCount == 1, 5000));
            engine.Start();
            Assert.True(kept.Wait(5000));
        }
        Assert.Equal(0, cancelledCalls);
        // One call shows the self-cancel took effect; the kept handler's two signals show it
        // stopped no other handler.
        Assert.Equal(1, onceCalls);
    }
}
