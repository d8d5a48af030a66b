namespace Torsalin.Common.Collections.EnumerableDictionary
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Read-only lookup where each key gives a sequence of values that accept their key through
    /// IKeySettable.
    /// </summary>
    public interface IEnumerableDictionaryCollection<in TKey, out TEnum, out TEnumVal> : IEnumerable<TEnumVal>, IEnumerable where TEnum : IEnumerable<TEnumVal> where TEnumVal : IKeySettable
    {
        TEnum this[TKey key] { get; }
    }

    /// <summary>
    /// Like the collection form, but each key gives one value that can produce a copy of itself.
    /// </summary>
    public interface IEnumerableDictionary<in TKey, out TVal, out TEnumVal> : IEnumerable<TEnumVal>, IEnumerable where TVal : ICopiable<TEnumVal> where TEnumVal : IKeySettable
    {
        TVal this[TKey key] { get; }
    }

    public interface IKeySettable
    {
        /// <summary>
        /// Lets a container stamp its key and the key's name onto the value it yields.
        /// </summary>
        void SetKey(object key, string keyName);
    }

    public interface ICopiable<out T>
    {
        T Copy();
    }

}
