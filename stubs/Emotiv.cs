// Stand-in for the Emotiv SDK: its headset can't be had here. It holds only the members that
// the EEG library calls and simulates one headset with one user; the real SDK's assembly
// replaces it for a real headset.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Emotiv
{
    public class EmoEngineEventArgs : EventArgs
    {
        public uint userId;

        public EmoEngineEventArgs(uint userId)
        {
            this.userId = userId;
        }
    }

    public static class EdkDll
    {
        /// <summary>
        /// One value for each EEG.Data.ChannelName before Unknown, in the same order.
        /// </summary>
        public enum EE_DataChannel_t
        {
            COUNTER = 0, INTERPOLATED, RAW_CQ, AF3, F7, F3, FC5, T7, P7, O1, O2, P8, T8, FC6, F4, F8, AF4,
            GYROX, GYROY, TIMESTAMP, ES_TIMESTAMP, FUNC_ID, FUNC_VALUE, MARKER, SYNC_SIGNAL
        }
    }

    public class EmoEngine
    {
        public delegate void UserAddedEventHandler(object sender, EmoEngineEventArgs e);
        public delegate void UserRemovedEventHandler(object sender, EmoEngineEventArgs e);

        public event UserAddedEventHandler UserAdded;
        public event UserRemovedEventHandler UserRemoved;

        public static readonly EmoEngine Instance = new EmoEngine();

        private const uint User = 0;
        private const uint SamplingRate = 128;

        private readonly object sync = new object();
        private bool connected;
        private bool userAdded;
        private float bufferSizeInSec = 1f;
        // Counts the time and samples since acquisition was enabled; null while it is off.
        private Stopwatch acquisition;
        private long samplesSent;

        private EmoEngine()
        {
        }

        public void Connect()
        {
            lock (sync) connected = true;
        }

        public void RemoteConnect(string address, ushort port)
        {
            Connect();
        }

        public void Disconnect()
        {
            bool removed;
            lock (sync)
            {
                removed = userAdded;
                connected = userAdded = false;
                acquisition = null;
            }
            if (removed && UserRemoved != null)
                UserRemoved(this, new EmoEngineEventArgs(User));
        }

        public void EE_DataSetBufferSizeInSec(float bufferSizeInSec)
        {
            lock (sync) this.bufferSizeInSec = bufferSizeInSec;
        }

        /// <summary>
        /// Raises UserAdded for the headset's user on the first call after a connect.
        /// </summary>
        public void ProcessEvents(int maxTimeMilliseconds)
        {
            lock (sync)
            {
                if (!connected || userAdded)
                    return;
                userAdded = true;
            }
            if (UserAdded != null)
                UserAdded(this, new EmoEngineEventArgs(User));
        }

        public void DataAcquisitionEnable(uint userId, bool enable)
        {
            lock (sync)
            {
                acquisition = enable && userId == User && userAdded ? Stopwatch.StartNew() : null;
                samplesSent = 0;
            }
        }

        /// <summary>
        /// Returns the samples due since the last call, at most the buffer's size of them, or null
        /// when none are due.
        /// </summary>
        public Dictionary<EdkDll.EE_DataChannel_t, double[]> GetData(uint userId)
        {
            lock (sync)
            {
                if (userId != User || acquisition == null)
                    return null;
                long due = (long)(acquisition.Elapsed.TotalSeconds * SamplingRate);
                samplesSent = Math.Max(samplesSent, due - (long)(bufferSizeInSec * SamplingRate));
                if (due == samplesSent)
                    return null;

                var data = new Dictionary<EdkDll.EE_DataChannel_t, double[]>();
                foreach (EdkDll.EE_DataChannel_t channel in Enum.GetValues(typeof(EdkDll.EE_DataChannel_t)))
                {
                    var samples = new double[due - samplesSent];
                    for (int i = 0; i < samples.Length; i++)
                    {
                        long sample = samplesSent + i;
                        samples[i] = channel == EdkDll.EE_DataChannel_t.COUNTER
                            ? sample
                            : 4200 + 50 * Math.Sin(2 * Math.PI * 10 * sample / SamplingRate + (int)channel);
                    }
                    data[channel] = samples;
                }
                samplesSent = due;
                return data;
            }
        }

        public uint DataGetSamplingRate(uint userId)
        {
            return SamplingRate;
        }
    }
}
