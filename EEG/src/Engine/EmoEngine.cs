/*
 * Adapts the Emotiv SDK engine to the AbstractEngine model. Construction subscribes to the SDK's
 * user added and removed events and starts a background thread that drains EventQueue into the
 * subscribers. Connect starts a second poller that keeps calling the SDK's ProcessEvents. Start
 * enables acquisition for every known user and starts the data poller, whose PollingAbstraction
 * reads each user's samples under the ConnectedUsers lock and queues an EEGEventArgs. Stop,
 * Disconnect and Dispose undo these steps in roughly reverse order.
 */
using System;
using System.Threading;
using Emotiv;

using EEG.Data;

using System.Collections.Generic;
using System.Collections.Concurrent;

using DesignPatterns;

namespace EEG.Engine
{
    /// <summary>
    /// Represents the Emotiv EEG Engine.
    /// </summary>
    public class EmoEngine : AbstractEngine
    {
        #region protected fields
        /// <summary>
        /// Taken from the SDK's static Instance property in Initialize.
        /// </summary>
        protected Emotiv.EmoEngine engine;

        /// <summary>
        /// Ids reported by UserAdded; the set also serves as the lock for every enumeration and
        /// change of it.
        /// </summary>
        protected ICollection<uint> ConnectedUsers = new HashSet<uint>();
        /// <summary>
        /// Unbounded FIFO handoff from the polling thread to EventProcessor; once CompleteAdding
        /// has run, Add throws, and Take throws when the queue is empty.
        /// </summary>
        protected BlockingCollection<EEGEventArgs> EventQueue = new BlockingCollection<EEGEventArgs>();

        private DataPoller EngineEventPoller;
        protected Thread EventProcessor;
        protected bool _isPolling;
        #endregion

        private IEmotivDataTransformer DataTransformer = new EmotivDataTransformer();

        #region IEngine overrides
        public override void Connect()
        {
            try
            {
                this.engine.Connect();
                // To retrieve raw EEG on multiple devices, a value of 1 second
                // must be used for for DataSetBufferSizeInSec.
                this.engine.EE_DataSetBufferSizeInSec(1f);
                this.PostConnectionSetup();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void Connect(string address, ushort port)
        {
            try
            {
                this.engine.RemoteConnect(address, port);
                this.PostConnectionSetup();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void PostConnectionSetup()
        {
            this.EngineEventPoller =
                new DataPoller(10, () => { engine.ProcessEvents(10000); });

            this.EngineEventPoller.Start();
            // Reached only after the SDK connect and the poller start succeed, so a failure in
            // either leaves IsConnected false.
            this.IsConnected = true;
        }

        public void Disconnect()
        {
            // Throws if Connect never completed; otherwise it stops the SDK event poller before
            // disconnecting the SDK.
            if (!IsConnected) throw new Exception("No backend is connected.");

            this.EngineEventPoller.Stop();
            engine.Disconnect();
            IsConnected = false;
        }

        public override int UserCount
        {
            get
            {
                return this.ConnectedUsers.Count;
            }
        }

        public override void Start()
        {
            // The lock covers the enable loop and StartDataPolling, so a user added meanwhile is
            // either enabled here or sees IsPolling true and is enabled in OnEngineUserAdded.
            lock (this.ConnectedUsers)
            {
                foreach (uint userID in this.ConnectedUsers)
                {
                    this.EnableDataAcquisition(userID);
                }
                this.StartDataPolling();
            }
            // _isPolling is set here, but IsPolling reads the poller's own state.
            _isPolling = true;
        }

        public override void Stop()
        {
            // Stops the data poller, if it is running, before turning off acquisition for each
            // known user.
            if (this.IsPolling)
                this.StopDataPolling();

            lock (this.ConnectedUsers)
            {
                foreach (uint userID in this.ConnectedUsers)
                {
                    this.DisableDataAcquisition(userID);
                }
            }
        }

        public override bool IsStartable
        {
            get
            {
                return !this.IsPolling;
            }
        }

        public override bool IsStoppable
        {
            get
            {
                // Always the opposite of IsStartable, so it is true exactly while the data poller
                // runs.
                return !this.IsStartable;
            }
        }
        #endregion IEngine overrides

        #region IDisposable implementation

        /// <summary>
        /// Only the disposing path does work, and the finalizer passes false, so finalization
        /// releases nothing. Acquisition is stopped before the SDK is disconnected, and the SDK
        /// handlers are detached after that.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.IsStoppable)
                {
                    this.Stop();
                }

                if (this.IsConnected)
                {
                    this.Disconnect();
                }

                this.engine.UserAdded -= new Emotiv.EmoEngine.UserAddedEventHandler(OnEngineUserAdded);
                this.engine.UserRemoved -= new Emotiv.EmoEngine.UserRemovedEventHandler(OnEngineUserRemoved);
                // Take throws once the queue is empty, which ends the EventProcessor thread.
                this.EventQueue.CompleteAdding();
            }
        }

        public override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable implementation

        #region EmoEngine overrides
        protected EmoEngine(string name, string version) : base(10, name, version)
        {
            // Initialize must run first so the SDK engine is set; the event processor thread
            // starts at once and blocks on the empty queue.
            this.Initialize();
            this.InitializeEventProcessor();
        }

        public EmoEngine() : this("EmoEngine Wrapper", "1.0")
        {
        }

        ~EmoEngine()
        {
            Dispose(false);
        }

        /// <summary>
        /// False until PostConnectionSetup finishes; Disconnect sets it back to false.
        /// </summary>
        protected virtual bool IsConnected
        {
            get;
            set;
        }

        private void Initialize()
        {
            try
            {
                this.engine = Emotiv.EmoEngine.Instance;
                this.engine.UserAdded += new Emotiv.EmoEngine.UserAddedEventHandler(OnEngineUserAdded);
                this.engine.UserRemoved += new Emotiv.EmoEngine.UserRemovedEventHandler(OnEngineUserRemoved);
            }
            catch (Exception ex)
            {
                throw new Exception("Exception while initializing", ex);
            }
        }

        protected virtual void InitializeEventProcessor()
        {
            // A background thread, so it does not keep the process alive; it runs ProcessEvents
            // until the queue is completed.
            this.EventProcessor = new Thread(this.ProcessEvents);
            this.EventProcessor.IsBackground = true;
            this.EventProcessor.Start();
        }

        protected virtual void OnEngineUserAdded(object sender, EmoEngineEventArgs e)
        {
            lock (this.ConnectedUsers)
            {
                // HashSet.Add ignores an id already present.
                this.ConnectedUsers.Add(e.userId);
            }
            // Checked outside the lock, so this can race with Stop.
            if (this.IsPolling)
                this.EnableDataAcquisition(e.userId);
        }

        protected virtual void OnEngineUserRemoved(object sender, EmoEngineEventArgs e)
        {
            lock (this.ConnectedUsers)
            {
                this.ConnectedUsers.Remove(e.userId);
            }
            if (this.IsPolling)
                this.DisableDataAcquisition(e.userId);
        }

        /// <summary>
        /// SDK failures are wrapped here and again by the enable and disable helpers, so the
        /// original exception sits two InnerException levels down.
        /// </summary>
        protected virtual void DataAcquisition(uint user, bool enable)
        {
            try
            {
                this.engine.DataAcquisitionEnable(user, enable);
            }
            catch (Exception ex)
            {
                throw new Exception("Data acquisition exception", ex);
            }
        }

        private void EnableDataAcquisition(uint userId)
        {
            try
            {
                this.DataAcquisition(userId, true);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot not enable data acuisition for user " + userId, ex);
            }
        }

        private void DisableDataAcquisition(uint userId)
        {
            try
            {
                this.DataAcquisition(userId, false);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot not disable data acuisition for user " + userId, ex);
            }
        }

        protected override void PollingAbstraction()
        {
            // Polls for EEG data of every connected user once per polling interval.

            try
            {
                // The lock stops user add and remove from changing the set mid-loop; the handlers
                // on other threads wait while the SDK reads run.
                lock (this.ConnectedUsers)
                {
                    foreach (uint userID in this.ConnectedUsers)
                    {
                        // An exception from any SDK call here is swallowed by the outer catch and
                        // skips the remaining users until the next tick.
                        var data = this.engine.GetData(userID);

                        // A user whose data comes back null gets no event this tick.
                        if (data == null)
                        {
                            continue;
                        }

                        uint samplingRate = this.engine.DataGetSamplingRate(userID);

                        var channels = this.DataTransformer.Transform(data);

                        // The id is cast to int, so an id above int.MaxValue would wrap to a
                        // negative number.
                        var eventargs = new EEGEventArgs(channels,
                          (int)userID,
                          samplingRate);

                        // Only enqueued here; subscribers run later on EventProcessor, outside the
                        // lock.
                        this.EventQueue.Add(eventargs);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected virtual void ProcessEvents()
        {
            try
            {
                while (true)
                {
                    // Any exception a subscriber throws also leaves this loop, which ends delivery
                    // of all later events.
                    EEGEventArgs eventargs = this.EventQueue.Take();
                    this.Notifier.Notify(eventargs);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion EmoEngine overrides
    }
}
