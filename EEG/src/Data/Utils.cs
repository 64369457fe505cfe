/*
 * Classifies channels by name for filtering, as ToDataMatrix does.
 */
namespace EEG.Data
{
    public static class Utils
    {
        /// <summary>
        /// A null channel throws NullReferenceException when Name is read.
        /// </summary>
        public static bool IsEEGChannel(this Channel DataChannel)
        {
            // Counts the fourteen scalp electrode names and also Unknown as EEG; counters,
            // gyroscope, timestamps, markers and the other fields are not.
            switch (DataChannel.Name)
            {
                case ChannelName.AF3:
                case ChannelName.F7:
                case ChannelName.F3:
                case ChannelName.FC5:
                case ChannelName.T7:
                case ChannelName.P7:
                case ChannelName.O1:
                case ChannelName.O2:
                case ChannelName.P8:
                case ChannelName.T8:
                case ChannelName.FC6:
                case ChannelName.F4:
                case ChannelName.F8:
                case ChannelName.AF4:
                case ChannelName.Unknown:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTimestamp(this Channel DataChannel)
        {
            // Only TIMESTAMP matches; ES_TIMESTAMP does not.
            return DataChannel.Name == ChannelName.TIMESTAMP;
        }
    }
}
