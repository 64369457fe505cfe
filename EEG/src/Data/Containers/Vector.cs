/*
 * Adds a settable numeric timestamp to a DataArray of values.
 */
namespace EEG.Data.Containers
{
    public class Vector<T> : DataArray<T>
    {
        public double Timestamp
        {
            get;
            set;
        }

        public Vector() : base()
        {
        }
    }
}
