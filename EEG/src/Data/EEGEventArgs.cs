/*
 * Carries one batch of channel data for one user to engine subscribers, together with its sampling
 * rate and its local creation time.
 */
using System;
using System.Collections.Generic;

namespace EEG.Data
{
    public class EEGEventArgs : EventArgs
    {
        public virtual IReadOnlyCollection<Channel> Channels
        {
            get;
            private set;
        }

        public virtual int UserID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the time when the data was obtained.
        /// </summary>
        public virtual DateTime Timestamp
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the sampling rate of the data.
        /// </summary>
        public virtual uint SamplingRate
        {
            get;
            private set;
        }

        public EEGEventArgs(ICollection<Channel> data, int userId, uint samplingRate)
        {
            if (data == null)
            {
                throw new ArgumentNullException("Does not accept null-data.");
            }
            // Wraps the given collection without copying it, so later changes the caller makes to
            // it show through Channels.
            this.Channels = new ImmutableList<Channel>(data);
            this.UserID = userId;
            // Local clock at construction, so it marks when the event object was made rather than
            // when the device sampled.
            this.Timestamp = DateTime.Now;
            this.SamplingRate = samplingRate;
        }

        public override string ToString()
        {
            // Renders the timestamp as year/month/day hour:minute:second, followed by the channel
            // count.
            return string.Format(
                "{0:yyyy/MM/dd HH:mm:ss}, channels #{1}", 
                this.Timestamp, 
                this.Channels.Count
            );
        }
    }
}
