/*
 * Gives a read-only, indexable view over any ICollection<T>, as used for EEGEventArgs.Channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EEG.Data
{
    public class ImmutableList<T>: IReadOnlyList<T>
    {
        private ICollection<T> collection;

        public ImmutableList(ICollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // Keeps the reference rather than a copy, so the view follows any changes to the
            // wrapped collection.
            this.collection = collection;
        }

        public T this[int index]
        {
            get
            {
                // ElementAt indexes lists directly but walks other collections from the start, so
                // indexing a HashSet costs time linear in the index.
                return collection.ElementAt(index);
            }
        }

        public int Count
        {
            get
            {
                return collection.Count;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
