/*
 * Turns an SDK channel-to-samples map into one Channel per entry.
 */
using System.Collections.Generic;

namespace EEG.Data
{
    internal class EmotivDataTransformer : IEmotivDataTransformer
    {
        public ICollection<Channel> Transform(Dictionary<Emotiv.EdkDll.EE_DataChannel_t, double[]> data)
        {
            ICollection<Channel> channels = new List<Channel>();

            foreach (var channel in data)
            {
                // The cast keeps the numeric value, so it depends on ChannelName following the
                // SDK's channel order.
                ChannelName channelName = (ChannelName)channel.Key;
                channels.Add(new Channel(channelName, channel.Value));
            }

            return channels;
        }
    }
}
