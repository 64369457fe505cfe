/*
 * Runs a caller-supplied action repeatedly on a background thread, sleeping PollingInterval
 * milliseconds before each call. Start builds a fresh thread through Initialize and sets the
 * active flag. The loop rechecks that flag on each pass, and Stop clears it and waits for the loop
 * to end. Exceptions thrown by the action are swallowed, so polling continues after a failure.
 */
using System;
using System.Threading;

namespace DesignPatterns
{
    public class DataPoller
    {
        private int _pollingInterval;
        private Thread workerThread;
        private Action PollingMechanism;
        private bool active;

        public virtual int PollingInterval
        {
            get { return _pollingInterval; }

            set
            {
                if (value >= 0)
                {
                    _pollingInterval = value;
                }
                else
                {
                    throw new ArgumentException("Polling interval must be non-negative.");
                }
            }
        }
        /// <summary>
        /// True only between Start and Stop, while the worker thread is still running.
        /// </summary>
        public virtual bool IsPolling { get { return (workerThread != null && workerThread.IsAlive && active); } }

        public DataPoller(int pollingInterval, Action pollingMechanism)
        {
            if (pollingMechanism == null)
                throw new ArgumentNullException("The null expression is not a valid polling mechanism.");

            this.PollingMechanism = pollingMechanism;
            // Goes through the property setter, so a negative interval throws here.
            this.PollingInterval = pollingInterval;
        }

        protected virtual void Initialize()
        {
            active = false;
            // A new thread is needed on every Start, because a finished Thread cannot be started
            // again.
            workerThread = new Thread(DataPolling);
            // A background thread does not keep the process alive on exit.
            workerThread.IsBackground = true;
        }

        #region Methods

        protected virtual void DataPolling()
        {
            while (active)
            {
                try
                {
                    Thread.Sleep(PollingInterval);

                    PollingMechanism();
                }
                catch (Exception)
                {
                }
            }
        }

        public virtual void Start()
        {
            if (!active)
            {
                Initialize();

                // Set before the thread starts; otherwise the loop could see false and exit at
                // once.
                active = true;

                workerThread.Start();
            }
        }

        public virtual void Stop()
        {
            if (active)
            {
                active = false;

                // Blocks until the current sleep and action finish, up to one interval plus the
                // action's runtime.
                workerThread.Join();
            }
        }

        #endregion
    }
}
