/*
 * A sorted list whose indexer creates missing entries: reading or writing an absent key first adds
 * DefaultValue(key), which by default gives default(TValue).
 */
using System;

namespace Sofa.Util.Collections
{
    using System.Collections.Generic;

    public class SortedLazyList<TKey,TValue> : SortedList<TKey,TValue>
    {
        public Func<TKey, TValue> DefaultValue = _ => default!;

        public SortedLazyList() : base() { }
        public SortedLazyList(IComparer<TKey> comparer) : base(comparer) { }
        public SortedLazyList(IDictionary<TKey,TValue> dictionary) : base(dictionary) { }

        /// <summary>
        /// This hides the base indexer, so the lazy adding happens only through a
        /// SortedLazyList-typed reference, and a plain read can grow the list.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                AddIfNotAvailable(key);
                return base[key];
            }
            set
            {
                AddIfNotAvailable(key);
                base[key] = value;
            }
        }

        private void AddIfNotAvailable(TKey key)
        {
            if (!ContainsKey(key)) Add(key, DefaultValue(key));
        }
    }
}
