/*
 * Unit tests for CSV logging and import, the trial containers, pipe-and-filter composition, the
 * observer notifier and the interval poller. Each builds its input in memory or in a temp file and
 * checks exact results, including the plain Exception messages thrown when no file is open.
 */
using DesignPatterns;
using DesignPatterns.Observer;
using DesignPatterns.PipesAndFilters;
using EEG.Data;
using EEG.Data.Containers;
using Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Utils;
using Xunit;

public class CSVLoggerTests
{
    [Fact]
    public void LogNeedsAnOpenFileAndAppendsAfterTheEarlierRows()
    {
        var logger = new CSVLogger();
        Assert.Equal("No file is opened.", Assert.Throws<Exception>(() => logger.Log("a")).Message);

        var file = Path.GetTempFileName();
        // The file already holds a row, so Append mode must put the new rows after it;
        // UTF8Encoding(false) writes no byte order mark.
        File.WriteAllText(file, "a,b\n");
        logger.Open(file, FileMode.Append, new UTF8Encoding(false));
        logger.Log("c", "d");
        logger.Close();
        Assert.Equal(new[] { "a,b", "c,d" }, File.ReadAllLines(file));
    }
}

public class CSVImporterTests
{
    [Fact]
    public void ReadLineNeedsAnOpenFile()
    {
        Assert.Equal("No file opened.", Assert.Throws<Exception>(() => new CSVImporter().ReadLine()).Message);
    }

    [Fact]
    public void ReadAllReturnsTheRowsLeftSplitOnTheDelimiter()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "a;b,c\nd;e\nf\n");
        var importer = new CSVImporter { Delimiter = ';' };
        importer.OpenFile(file);
        // With ';' as the delimiter, "a;b,c" splits into a and b,c, and each field prints after a
        // space.
        Assert.Equal(" a b,c", importer.ReadLine().ToString());
        var rows = importer.ReadAll();
        // ReadAll returns only the rows after the one already read.
        Assert.Equal(new[] { " d e", " f" }, rows.ConvertAll(row => row.ToString()));
    }
}

public class ContainersTests
{
    [Fact]
    public void ToDataMatrixKeepsTheEEGChannelsCutToTheShortest()
    {
        var trial = new Trial<Channel>();
        trial.Add(new Channel(ChannelName.COUNTER, new double[] { 0 }))
            .Add(new Channel(ChannelName.AF3, new double[] { 1, 2, 3 }))
            .Add(new Channel(ChannelName.TIMESTAMP, new double[] { 9, 9, 9 }))
            .Add(new Channel(ChannelName.F7, new double[] { 4, 5 }))
            .Add(new Channel(ChannelName.Unknown, new double[] { 6, 7, 8 }));
        var matrix = trial.ToDataMatrix();
        // COUNTER and TIMESTAMP are dropped; AF3, F7 and Unknown stay in order, each cut to F7's
        // length 2. COUNTER's single sample doesn't count toward the shortest, or every row would
        // hold one value.
        Assert.Equal(new[] { new double[] { 1, 2 }, new double[] { 4, 5 }, new double[] { 6, 7 } }, matrix.ToRowArrays());
    }
}

public class DesignPatternsTests
{
    private class Step : IFilter<string, string>
    {
        private readonly string name;
        private readonly List<string> calls;

        public Step(string name, List<string> calls)
        {
            this.name = name;
            this.calls = calls;
        }

        public string Invoke(string data)
        {
            calls.Add(name);
            return data + name;
        }
    }

    [Fact]
    public void JoinRunsTheSourceFirstAndAPipeNeedsBothEnds()
    {
        var calls = new List<string>();
        // ">" becomes ">a" then ">ab", so the source filter runs before the sink.
        Assert.Equal(">ab", new Step("a", calls).Join(new Step("b", calls)).Invoke(">"));
        Assert.Equal(new[] { "a", "b" }, calls);
        Assert.Throws<Exception>(() => new Pipe<string, string, string>(new Step("a", calls), null).Invoke(">"));
    }

    [Fact]
    public void DataPollerRefusesANegativeIntervalAndPollsOnlyWhileStarted()
    {
        Assert.Throws<ArgumentException>(() => new DataPoller(-1, () => { }));
        var polls = 0;
        // Interlocked is used because the callback can run while the test thread reads polls.
        var poller = new DataPoller(1, () => Interlocked.Increment(ref polls));
        Thread.Sleep(50);
        // Even with a 1 ms interval, no poll happens before Start.
        Assert.Equal(0, polls);
        poller.Start();
        Assert.True(SpinWait.SpinUntil(() => polls > 0, 5000));
        Assert.True(poller.IsPolling);
        poller.Stop();
        var stopped = polls;
        Thread.Sleep(50);
        // No poll lands in the 50 ms after Stop.
        Assert.Equal(stopped, polls);
        Assert.False(poller.IsPolling);
    }

    [Fact]
    public void NotifierGoesOnWhenASubscriberThrowsOrCancelsItself()
    {
        var notifier = new Notifier<int>();
        var received = new List<int>();
        Action<int> once = null;
        once = data => notifier.Remove(once);
        notifier.Add(data => { throw new InvalidOperationException(); });
        notifier.Add(once);
        notifier.Add(received.Add);
        notifier.Notify(7);
        notifier.Notify(8);
        // The throwing subscriber and the one removing itself mid-notify stop neither the later
        // subscriber nor the second Notify.
        Assert.Equal(new[] { 7, 8 }, received);
    }
}
