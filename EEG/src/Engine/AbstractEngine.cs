/*
 * Supplies the shared engine plumbing: a subscriber list fed through Notify, and a poller built
 * from the polling interval and the subclass's PollingAbstraction that runs once StartDataPolling
 * is called. Subclasses implement connection, start and stop, and decide when to start and stop
 * the poller and what to publish.
 */
using DesignPatterns.Observer;
using DesignPatterns;

using EEG.Data;

using System;
using System.Collections.Generic;
using System.Linq;

namespace EEG.Engine
{
    ///<summary>
    /// Defines an abstract EEG engine. It encapsulates core
    /// functionality that should normally be supported by all engines.
    ///</summary>
    public abstract class AbstractEngine : IEngine
    {
        #region Fields

        /// <summary>
        /// Holds the subscriber handlers; Subscribe and Cancel add and remove them, and Notify
        /// passes each event to them.
        /// </summary>
        protected Notifier<EEGEventArgs> Notifier = new Notifier<EEGEventArgs>();
        private DataPoller DataPoller;

        #endregion

        #region Properties
        public string Name
        {
            get;
            private set;
        }

        public string Version
        {
            get;
            private set;
        }
        #endregion

        #region Methods

        protected AbstractEngine(int pollingInterval, string name, string version)
        {
            Name = name;
            Version = version;
            // The poller is built here but not started; the delegate targets the most derived
            // PollingAbstraction override.
            DataPoller = new DataPoller(pollingInterval, PollingAbstraction);
        }

        /// <summary>
        /// Defaults to a polling interval of 10 with a placeholder name and version.
        /// </summary>
        public AbstractEngine() : this(10, "Unnamed engine", "1.0")
        {}

        // Base class notification method can be called from derived classes.
        protected virtual void Notify(EEGEventArgs data)
        {
            this.Notifier.Notify(data);
        }
        #endregion

        #region Publisher implementation

        public void Subscribe(Action<EEGEventArgs> eventHandler)
        {
            this.Notifier.Add(eventHandler);
        }

        public void Subscribe(ISubscriber<EEGEventArgs> client)
        {
            // Adapts the subscriber by registering its Update method as a plain handler.
            this.Subscribe(client.Update);
        }

        public void Cancel(Action<EEGEventArgs> eventHandler)
        {
            this.Notifier.Remove(eventHandler);
        }

        #endregion

        #region IEngine implementation
        public abstract void Connect();

        public abstract void Connect(string address, ushort port);

        public abstract int UserCount { get; }

        public abstract void Start();

        public abstract void Stop();

        protected void StartDataPolling()
        {
            this.DataPoller.Start();
        }

        protected void StopDataPolling()
        {
            this.DataPoller.Stop();
        }

        /// <summary>
        /// Reflects the poller's own state, so it only turns true after StartDataPolling.
        /// </summary>
        public virtual bool IsPolling
        {
            get
            {
                return this.DataPoller.IsPolling;
            }
        }

        public abstract bool IsStartable { get; }

        public abstract bool IsStoppable { get; }
        #endregion IEngine implementation

        #region IDisposable implementation

        public abstract void Dispose();

        #endregion

        #region Abstractions

        /// <summary>
        /// Runs on each poller tick; EmoEngine's version reads the users' data and queues events.
        /// </summary>
        protected abstract void PollingAbstraction();
        #endregion
    }
}
