/*
 * Wraps a List<T> as a growable, indexable sequence that Trial and Vector extend with a label or a
 * timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EEG.Data.Containers
{
    
    public class DataArray<T> : IEnumerable<T>
    {

        private List<T> internalCollection;

        public DataArray()
        {
            internalCollection = new List<T>();
        }

        /// <summary>
        /// Appends and returns this same instance, so calls can be chained: new
        /// DataArray&lt;int&gt;().Add(1).Add(2) has Length 2.
        /// </summary>
        public virtual DataArray<T> Add(T item)
        {
            internalCollection.Add(item);
            return this;
        }

        public virtual DataArray <T> Add(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
            return this;
        }

        /// <summary>
        /// Goes through LINQ ElementAt, so an index outside 0..Length-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual T ElementAt(int index)
        {
            return internalCollection.ElementAt(index);
        }

        public virtual T this[int index]
        {
            get
            {
                return ElementAt(index);
            }
            // The setter only replaces an existing element and cannot append, so the index must
            // already be below Length.
            set
            {
                internalCollection[index] = value;
            }
        }

        public virtual int Length
        {
            get
            {
                return internalCollection.Count();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return internalCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
