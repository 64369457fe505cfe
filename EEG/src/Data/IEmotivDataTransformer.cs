/*
 * Lets EmoEngine convert raw SDK channel data into Channel objects.
 */
using System.Collections.Generic;

namespace EEG.Data
{
    interface IEmotivDataTransformer
    {
        ICollection<Channel> Transform(Dictionary<Emotiv.EdkDll.EE_DataChannel_t, double[]> data);
    }
}
