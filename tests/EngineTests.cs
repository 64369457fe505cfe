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
        Assert.Equal(Enum.GetNames(typeof(ChannelName)).Take(25), received.Channels.Select(c => c.ToString()));
        Assert.Equal(128u, received.SamplingRate);
    }
}
