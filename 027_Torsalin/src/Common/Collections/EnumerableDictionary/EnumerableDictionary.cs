/*
 * A dictionary whose typed enumeration does not yield key/value pairs. For each entry it yields a
 * copy of the stored value, with the entry's key written into a property named at construction.
 * Every constructor only forwards to the matching Dictionary constructor and stores that property
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Collections.EnumerableDictionary {

   [Serializable]
   public class EnumerableDictionary<TKey, TVal, TEnumVal> : Dictionary<TKey, TVal>, IEnumerableDictionary<TKey, TVal, TEnumVal>
      where TVal : ICopiable<TEnumVal>
      where TEnumVal : IKeySettable {
      /// <summary>
      /// Name of the public property that receives the entry's key on each yielded item. It is
      /// looked up by reflection on every item's runtime type.
      /// </summary>
      private readonly string keyName;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName, int capacity)
         : base(capacity)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName, IEqualityComparer<TKey> comparer)
         : base(comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName, int capacity, IEqualityComparer<TKey> comparer)
         : base(capacity, comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName, IDictionary<TKey, TVal> dictionary)
         : base(dictionary)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionary(string keyName, IDictionary<TKey, TVal> dictionary, IEqualityComparer<TKey> comparer)
         : base(dictionary, comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public new IEnumerator<TEnumVal> GetEnumerator()
      {
         // The cast makes foreach use Dictionary's own pair enumerator; without it foreach would
         // bind to this hiding GetEnumerator and recurse. Through a Dictionary-typed reference,
         // callers still get pairs.
         foreach (var pair in (Dictionary<TKey, TVal>)this)
         {
            // The key is written into the object Copy returns, not into the stored TVal.
            var value = pair.Value.Copy();

            // GetProperty returns null when no public instance property has that name, and the
            // call then throws NullReferenceException. The key is passed as object, so the
            // property's type must accept a TKey.
            value.GetType().GetProperty(keyName).SetValue(value, pair.Key, null);

            yield return value;
         }
      }
   }

}
