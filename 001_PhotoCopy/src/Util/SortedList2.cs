/*
 * Sorted list whose indexer first inserts DefaultValue(key) for a missing key. Reading an absent
 * key therefore adds and returns that value instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace PhotoCopy.Util;

public class SortedList2<TKey, TValue> : SortedList<TKey, TValue> where TKey : notnull
{
   /// <summary>
   /// Replaceable factory for absent keys; by default it returns default(TValue), such as null for
   /// reference types.
   /// </summary>
   public Func<TKey, TValue> DefaultValue = key => default!;

   public SortedList2() : base()
   {
   }
   public SortedList2(IComparer<TKey> comparer) : base(comparer)
   {
   }
   public SortedList2(IDictionary<TKey, TValue> dictionary) : base(dictionary)
   {
   }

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
      if(!ContainsKey(key))
         Add(key, DefaultValue(key));
   }
}
