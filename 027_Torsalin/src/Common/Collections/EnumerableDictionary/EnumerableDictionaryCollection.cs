/*
 * A dictionary that maps each key to a sequence of items. Its typed enumeration flattens all
 * sequences into one stream and stamps each item with its owning key through the property named at
 * construction. Constructors only forward to Dictionary and store that name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Collections.EnumerableDictionary {

   [Serializable]
   public class EnumerableDictionaryCollection<TKey, TEnum, TEnumVal> :
      Dictionary<TKey, TEnum>, IEnumerableDictionaryCollection<TKey, TEnum, TEnumVal>
      where TEnum : IEnumerable<TEnumVal>
      where TEnumVal : IKeySettable {
      /// <summary>
      /// Property name written on every yielded item. It is resolved by reflection per item, so
      /// items of different runtime types may each carry it.
      /// </summary>
      private readonly string keyName;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName, int capacity)
         : base(capacity)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName, IEqualityComparer<TKey> comparer)
         : base(comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName, int capacity, IEqualityComparer<TKey> comparer)
         : base(capacity, comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName, IDictionary<TKey, TEnum> dictionary)
         : base(dictionary)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public EnumerableDictionaryCollection(string keyName, IDictionary<TKey, TEnum> dictionary, IEqualityComparer<TKey> comparer)
         : base(dictionary, comparer)
      { this.keyName = keyName; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public new IEnumerator<TEnumVal> GetEnumerator()
      {
         // Casting to Dictionary picks the base pair enumerator; foreach on this type would bind
         // to the hiding method and recurse.
         foreach (var pair in (Dictionary<TKey, TEnum>)this)
         {
            // Items come from each value's own enumerator, one key after another. A null value
            // makes this foreach throw.
            foreach (var value in pair.Value)
            {
               // No copy is taken, so for reference-type items the key is written into the objects
               // the dictionary holds. An item listed under two keys ends up with the key
               // enumerated last. The write happens lazily, only as the caller advances.
               value.GetType().GetProperty(keyName).SetValue(value, pair.Key, null);

               yield return value;
            }
         }
      }
   }

}
