using DesignPatterns.Observer;

using EEG.Data;

using System;

namespace EEG.Engine
{
    /// <summary>
    /// An EEG Engine must encapsulate all the functionality required for
    /// the introduction of new EEG capture device. This interface prescribes 
    /// a standard for all such engines.
    /// </summary>
    public interface IEngine : ISubscribable<EEGEventArgs>, IDisposable
    {
        string Name { get; }

        string Version { get; }

        void Connect();

        void Connect(string address, ushort port);

        /// <summary>
        /// Number of users the SDK has reported as joined and not yet removed.
        /// </summary>
        int UserCount { get; }

        void Start();

        void Stop();

        /// <summary>
        /// Engines report startable and stoppable state so callers can guard Start and Stop;
        /// EmoEngine takes both from IsPolling.
        /// </summary>
        bool IsStartable { get; }

        bool IsStoppable { get; }
    }
}
