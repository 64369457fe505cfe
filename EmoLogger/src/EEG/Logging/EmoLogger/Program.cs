using EEG.Data;
using Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace EEG.Logging.EmoLogger
{
    class Program
    {
        /// <summary>
        /// The username of whom is currently being logged
        /// </summary>
        private static string user;

        /// <summary>
        /// The label of what it is the subject is thinking of at the moment
        /// </summary>
        private static string label;

        /// <summary>
        /// A queue of events received from the engine subscription.
        /// </summary>
        private static Queue<EEGEventArgs> eventQueue = new Queue<EEGEventArgs>();

        /// <summary>
        /// The mutex guards the access to the event queue that is shared between the engine callback, Run and WriteData.
        ///
        /// The mutex is created owned by the main thread, and it is released when the user
        /// presses space for starting/resuming the data logging. This allows Run to record the data.
        /// </summary>
        private static Mutex rwlock = new Mutex(true);
        /// <summary>
        /// Created once here. Main makes a new Thread when this one is no longer alive, because a
        /// Thread object cannot be started twice.
        /// </summary>
        private static Thread thlogger = new Thread(Run);
        private static CSVLogger logger = new CSVLogger();

        /// <summary>
        /// This is the logging thread's body. Each iteration is one trial: the queue is cleared,
        /// the cues are shown on the console with pauses in between, and the collected events are written.
        /// After 100 trials the log is flushed and the program exits.
        /// </summary>
        /// <exception cref="ThreadInterruptedException">Caught when someone interrupts the thread 'thlogger'.</exception>
        private static void Run()
        {
            // Trial counter, starting at 0. It is checked before the increment, so exactly 100
            // trials are written before the program exits from this worker thread.
            int i = 0;
            string command = "";		
            try
            {
                do
                {
                    if (i == 100)
                    {
                        command = " Trials Done";
                        CenterCommand(i.ToString(), command);
                        Console.SetCursorPosition(0, 0);
                        logger.Flush();
                        Environment.Exit(1);
                    }
                    i++;
                    // Events that arrived between trials are dropped, so each trial's rows hold
                    // only what came in during this trial's cue cycle.
                    rwlock.WaitOne();
                    eventQueue.Clear();
                    rwlock.ReleaseMutex();

                    Console.Clear();
                    LogCount(i);
                    // One trial lasts about 333 + 1667 + 1250 + 2750 + 2000 = 8000 ms, not
                    // counting console and write time.
                    Console.Beep(880, 333);
                    command = "X";
                    CenterCommand(command, "");
                    Thread.Sleep(1667);

                    Console.Clear();
                    LogCount(i);
                    // On the first trial the label is rewritten to "R" or "L". Later trials still
                    // match it through the "r" and "l" cases, so the cue stays the same. Any other
                    // label shows "START!" and is logged unchanged.
                    if (label.ToLower() == "r" || label.ToLower() == "right" || label.ToLower() == "h" || label.ToLower() == "højre")
                    {
                        command = "Right!";
                        label = "R";
                    }
                    else if (label.ToLower() == "l" || label.ToLower() == "left" || label.ToLower() == "v" || label.ToLower() == "venstre")
                    {
                        command = "Left!";
                        label = "L";
                    }
                    else
                    {
                        command = "START!";
                    }
                    CenterCommand(command, "");
                    Thread.Sleep(1250);

                    Console.Clear();
                    LogCount(i);
                    command = "X";
                    CenterCommand(command, "");
                    Thread.Sleep(2750);

                    Console.Clear();
                    LogCount(i);
                    Thread.Sleep(2000);

                    // Wait for mutex so events won't mutate the queue while writing data to the logger
                    rwlock.WaitOne();
                    List<EEGEventArgs> eventargs = new List<EEGEventArgs>(eventQueue);
                    WriteData(eventargs);
                    rwlock.ReleaseMutex();

                } while (true);
            }
            catch (ThreadInterruptedException)
            {
                // Somebody (the main thread) wants us to stop.
            }
        }

        /// <summary>
        /// WriteData writes one row per channel to the .csv file, holding the samples of all events
        /// together with the timestamp, user and label.
        /// </summary>
        /// <param name="eventargs">List parameter of type EEGEventargs. In this List, we can get all the channels inside the eventArg.</param>
        private static void WriteData(List<EEGEventArgs> eventargs)
        {
            // An empty trial writes no rows at all.
            if (eventargs.Count == 0)
            {
                return;
            }
            StringBuilder linebuilder = new StringBuilder();

            // The channel count and names come from the first event, and every later event is
            // indexed by the same position. Each event must therefore carry at least this many
            // channels in the same order.
            Int32 channelCount = eventargs[0].Channels.Count;
            Int32 eventCount = eventargs.Count;

            for (Int32 channel = 0; channel < channelCount; channel++)
            {
                for (Int32 index = 0; index < eventCount; index++)
                {
                    var chObj = eventargs[index].Channels.ElementAt(channel);
                    // Samples are joined with spaces so a whole channel fits in one CSV cell. For
                    // example, events with data [1,2] and [3] give "1 2 3".
                    linebuilder.Append(String.Join(" ", chObj.Data));

                    if (index + 1 < eventCount)
                    {
                        linebuilder.Append(" "); // There is more data coming
                    }
                }

                logger.Log(
                    string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now),
                    eventargs[0].Channels.ElementAt(channel).Name.ToString(),
                    linebuilder.ToString(),
                    user,
                    label
                    );

                linebuilder.Clear();
            }
        }

        /// <summary>
        /// This method prints something in the center of the console.
        /// Mainly called from the thread 'thLogger' when the logging is ongoing.
        /// </summary>
        /// <param name="command">String variable representing the code that it is going to be printed.</param>
        /// <param name="variable">String variable that might add up to the command.</param>
        private static void CenterCommand(string command, string variable)
        {
            // The text is centred horizontally, one row above the middle. With a width of 100 and
            // 10 characters of text it starts at column 45.
            Console.SetCursorPosition((Console.WindowWidth - (command.Length + variable.Length)) / 2, Console.WindowHeight / 2 - 1);
            if (variable == "")
                Console.WriteLine(command);
            else
                Console.WriteLine(command + variable);
        }

        /// <summary>
        /// This method prints the number of log(s) in the right corner in the console window.
        /// </summary>
        /// <param name="logNumber">Integer variable representing the number of logs.</param>
        private static void LogCount(int logNumber)
        {
            // The count is right-aligned on the top row. With a width of 120 and count 7 it is
            // written at column 119.
            Console.SetCursorPosition(Console.WindowWidth - logNumber.ToString().Length,
                                      Console.WindowTop);
            Console.WriteLine(logNumber);
        }

        /// <summary>
        /// Sets up the console, opens the log file, creates and connects the engine and
        /// handles the keys for starting, pausing and shutting down the data logging.
        /// </summary>
        /// <param name="args">Commandline arguments: the user, the thought (label) and the file to write to.</param>
        static void Main(string[] args)
        {
            // All three arguments are required; any other count prints usage and exits.
            if (args.Length != 3)
            {
                Console.WriteLine("usage: EmoLogger.exe <user> <thought> <filename>");
                Environment.Exit(1);
            }

            Console.Title = "EmoLogger";
            Console.CursorVisible = false;
            // Buffer and window sizes match, so CenterCommand and LogCount positions stay on
            // screen without scrolling.
            Console.SetWindowSize(Console.LargestWindowWidth - 2, Console.LargestWindowHeight - 2); // full console
            try
            {
                Console.BufferWidth = Console.LargestWindowWidth - 2; // remove potential scrollbars
                Console.BufferHeight = Console.LargestWindowHeight - 2; // remove potential scrollbars
            }
            catch (NotSupportedException) { } // a console that can't size its buffer keeps its own

            // The en-US culture gives threads that use the default culture "." as the decimal
            // separator, so numbers do not clash with the comma delimiter.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");

            user = args[0];
            label = args[1];
            string filepath = args[2];
            int startDelay = 2; 

            String command = "";

            EEG.Engine.IEngine engine = EEG.Engine.Factory.Instance.CreateEmoEngine();
            try
            {
                bool createHeader = true;
                FileMode fileMode = FileMode.OpenOrCreate;
                // An existing file is appended to without a second header. Only a new file gets
                // the header row.
                if (File.Exists(filepath))
                {
                    createHeader = false;
                    fileMode = FileMode.Append;
                }

                logger.Open(filepath, fileMode, Encoding.UTF8);
                if (createHeader)
                {
                    logger.Log("Timestamp", "Channel", "Data", "User", "Label");
                }

                engine.Subscribe(e =>
                {
                    // The callback waits for the mutex. While the main thread owns it, for example
                    // before the first start or while paused, the callback blocks instead of
                    // adding to the queue.
                    rwlock.WaitOne();
                    eventQueue.Enqueue(e);
                    rwlock.ReleaseMutex();
                });

                engine.Connect();

                bool running = true;
                bool paused = true;
                Console.Clear();
                command = "Press <space> to begin data logging...";
                CenterCommand(command, "");
                while (running)
                {
                    var key = Console.ReadKey(true);
                    switch (key.Key)
                    {
                        case ConsoleKey.Escape:
                            Console.Clear();
                            command = " shutting down";
                            CenterCommand(Console.Title, command);
                            Console.Read();     //read stdin to make sure it keeps window open
                            // The mutex is taken so the logger thread is not stopped in the middle
                            // of writing a trial.
                            rwlock.WaitOne();
                            if (thlogger.IsAlive)
                            {
                                thlogger.Abort();
                            }
                            engine.Stop();
                            running = false;
                            break;
                        case ConsoleKey.Spacebar:
                            if (paused)
                            {
                                // Gives a 600 ms lead time before the first trial begins.
                                Thread.Sleep(300 * startDelay);

                                if (!thlogger.IsAlive)
                                    thlogger = new Thread(Run);
                                // Run's first WaitOne blocks until the ReleaseMutex just below. A
                                // mutex can only be released by its owner, which is the main
                                // thread here.
                                thlogger.Start();
                                rwlock.ReleaseMutex();
                                engine.Start();
                            }
                            else
                            {
                                // The mutex is taken back on pause, so the next resume's
                                // ReleaseMutex is balanced, and the logger is not interrupted in
                                // the middle of a write.
                                rwlock.WaitOne();
                                if (thlogger.IsAlive)
                                {
                                    thlogger.Abort();
                                }
                                logger.Flush();
                                engine.Stop();
                                Console.Clear();
                                command = "Press <space> to resume data logging...";
                                CenterCommand(command, "");
                            }
                            // paused is true when the next space press starts or resumes logging,
                            // and false when it pauses.
                            paused = !paused;
                            break;
                        default:
                            Console.Clear();
                            command = "Unbound key: ";
                            CenterCommand(command, key.Key.ToString()); //write unbound error when pressed
                            break;
                    }
                }
            }
            catch (IOException exception)
            {
                Console.Clear();
                command = "I/O error: EmoLogger: ";
                CenterCommand(command, exception.Message);
                Environment.ExitCode = 1;
                Console.Read();     //keep the error on screen until Enter, before the finally clears it
            }
            catch (Exception exception)
            {
                Console.Clear();
                command = "error: EmoLogger: ";
                CenterCommand(command, exception.Message);
                Environment.ExitCode = 1;
                Console.Read();     //keep the error on screen until Enter, before the finally clears it
            }
            finally
            {
                //dispose engine and close the log
                Console.Clear();
                engine.Dispose();
                // Closing flushes whatever the StreamWriter still buffers.
                logger.Close();
                command = "Bye!";
            }
        }
    }
}
