/*
 * Turns a trial of channels into a channel-by-sample matrix that holds only its EEG channels.
 */
using MathNet.Numerics.LinearAlgebra.Double;

using System;
using System.Linq;

namespace EEG.Data.Containers
{
    public static class Utils
    {
        public static DenseMatrix ToDataMatrix(this Trial<Channel> trial)
        {
            var EEGChannels = trial.Where(c => c.IsEEGChannel());
            var channels = EEGChannels.Count();
            // Uses the shortest EEG channel's length, so longer ones are cut: channels of 128 and
            // 120 samples give 120 columns, and with no EEG channels Min throws
            // InvalidOperationException.
            var samples = EEGChannels.Min(c => c.Data.Count);

            var matrix = new DenseMatrix(channels, samples);
            var rowToSet = new double[samples];

            for (int channelIndex = 0; channelIndex < channels; channelIndex++)
            {
                for (int sampleIndex = 0; sampleIndex < samples; sampleIndex++)
                {
                    rowToSet[sampleIndex] = EEGChannels.ElementAt(channelIndex).Data.ElementAt(sampleIndex);
                }
                matrix.SetRow(channelIndex, rowToSet);
            }
            return matrix;
        }        
    }
}
