/*
 * Adds a settable string label to a DataArray of items.
 */
using System;

namespace EEG.Data.Containers
{
    public class Trial<T> : DataArray<T>
    {
        public String Label
        {
            get;
            set;
        }

        public Trial() : base()
        {
        }
    }
}
