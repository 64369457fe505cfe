/*
 * Runs the built programs from the test directory under mono with redirected input and output,
 * feeds them keys or closes stdin, and checks printed text, exit codes and written files.
 * EmoLogger reads keys from a terminal, so it runs inside script, which gives it a 100 by 30
 * pseudo-terminal with TERM set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// Runs the three programs under Mono, as their users start them.
/// </summary>
public class ProgramTests
{
    private static Process Start(string file, string arguments)
    {
        return Process.Start(new ProcessStartInfo(file, arguments)
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
        });
    }

    private static Process StartEmoLoggerOnATerminal(string file)
    {
        // -q quiets script, -f flushes its output, -e returns the child's exit code and -c runs
        // the command; the typescript goes to /dev/null, and exec lets mono's exit code pass
        // straight through.
        return Start("script", "-qfec \"stty cols 100 rows 30; TERM=xterm exec mono EmoLogger.exe tester right "
            + file + "\" /dev/null");
    }

    private static void WaitForScreen(Process process, string text)
    {
        var shown = new ManualResetEventSlim();
        // Data is null once the stream ends, so it must be checked before Contains.
        process.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.Contains(text)) shown.Set(); };
        process.BeginOutputReadLine();
        Assert.True(shown.Wait(20000));
    }

    private static string Output(Process process)
    {
        // Closing stdin gives the program end of input before its output is read to the end.
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(20000));
        return output;
    }

    [Fact]
    public void EEGEngineReadsTheChannelDataBothWays()
    {
        Assert.Equal("Data: System.Double[]\nData: 4000\n", Output(Start("mono", "EEGEngine.exe")));
    }

    [Fact]
    public void CSVImporterTestProjectPrintsEachRowsFields()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "a,b\nc,,d\n");
        // Each field prints followed by " -- ", and the empty field in "c,,d" still prints.
        Assert.Equal("a -- b -- \nc --  -- d -- \n", Output(Start("mono", "CSVImporterTestProject.exe " + file)));
    }

    [Fact]
    public void EmoLoggerPrintsUsageOnAWrongArgumentCount()
    {
        var process = Start("mono", "EmoLogger.exe tester right");
        // Two arguments instead of three print the usage and exit with 1.
        Assert.Equal("usage: EmoLogger.exe <user> <thought> <filename>\n", Output(process));
        Assert.Equal(1, process.ExitCode);
    }

    [Fact]
    public void EmoLoggerAppendsOneTrialToAnExistingLog()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "Timestamp,Channel,Data,User,Label\n");
        var process = StartEmoLoggerOnATerminal(file);
        WaitForScreen(process, "Press <space>");
        process.StandardInput.Write(" ");
        process.StandardInput.Flush();
        // Space starts a trial; poll for up to 30 s until the log grows past 100 bytes.
        for (var waited = 0; new FileInfo(file).Length < 100 && waited < 30000; waited += 100)
        {
            Thread.Sleep(100);
        }
        // Escape, then Enter after a pause, ends the program.
        process.StandardInput.Write("\x1b");
        process.StandardInput.Flush();
        Thread.Sleep(500);
        process.StandardInput.Write("\r");
        process.StandardInput.Flush();
        Assert.True(process.WaitForExit(20000));

        var rows = File.ReadAllLines(file).Select(line => line.Split(',')).ToList();
        Assert.Equal("Timestamp", rows[0][0]);
        Assert.Equal(Enum.GetNames(typeof(EEG.Data.ChannelName)).Take(25), rows.Skip(1).Select(row => row[1]));
        // There is one row per channel, each ending with the user and R for the right thought.
        Assert.All(rows.Skip(1), row => Assert.Equal(new[] { "tester", "R" }, row.Skip(3)));
    }

    [Fact]
    public void EmoLoggerShowsAnErrorUntilEnterAndExitsWithOne()
    {
        var process = StartEmoLoggerOnATerminal("/nonexistent/log.csv");
        WaitForScreen(process, "I/O error: EmoLogger: ");
        // The error stays on screen and the process keeps running until Enter arrives.
        Assert.False(process.WaitForExit(1000));
        process.StandardInput.Write("\r");
        process.StandardInput.Flush();
        Assert.True(process.WaitForExit(20000));
        Assert.Equal(1, process.ExitCode);
    }
}
