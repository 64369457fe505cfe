/*
 * A Channel holding one value; its Data, hidden with new, returns that double, while a
 * Channel-typed reference still sees a one-element collection.
 */
using MathNet.Numerics.LinearAlgebra.Double;

using System.Linq;

namespace EEG.Data
{
    public class StandardizedDataChannel : Channel
    {
        public new double Data
        {
            get
            {
                return base.Data.First();
            }
        }

        public StandardizedDataChannel(ChannelName name, double value) : base(name, new double[] { value })
        { }
    }
}
