/*
 * An EEGEventArgs that also carries a string label, which stays settable after construction,
 * unlike the base class's read-only properties.
 */
using System.Collections.Generic;

namespace EEG.Data
{
    public class LabelledEEGEventArgs : EEGEventArgs
    {
        public string Label
        {
            get;
            set;
        }

        public LabelledEEGEventArgs(ICollection<Channel> data, int userId, uint samplingRate, string label) :
            base(data, userId, samplingRate)
        {
            this.Label = label;
        }
    }
}
