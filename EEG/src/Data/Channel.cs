using System;
using System.Collections.Generic;

namespace EEG.Data
{
    /// <summary>
    /// Defines an EEG data channel.
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// Gets the name of the EEG data channel.
        /// </summary>
        public virtual ChannelName Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data associated with the channel.
        /// </summary>
        public virtual IReadOnlyCollection<double> Data
        {
            get;
            private set;
        }

        /// <summary>
        /// The array is kept as given, so later changes to it show through Data; a null array gives
        /// a null Data.
        /// </summary>
        public Channel(ChannelName name, double[] data)
        {
            this.Name = name;
            this.Data = data;
        }

        /// <summary>
        /// Constructor for subclasses.
        /// </summary>
        /// <param name="name">The channel name.</param>
        protected Channel(ChannelName name) : this(name, null)
        {
        }

        /// <summary>
        /// Yields null for a name that is not defined in ChannelName.
        /// </summary>
        public override string ToString()
        {
            return Enum.GetName(typeof(ChannelName), this.Name);
        }
    }
}
