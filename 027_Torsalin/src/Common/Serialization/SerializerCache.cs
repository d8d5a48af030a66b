/*
 * Caches XmlSerializer and DataContractSerializer instances so each type, or each type plus extra
 * types, is built once. Plain XmlSerializer and DataContractSerializer instances share one
 * Hashtable keyed by Type and are told apart by an as-cast. XmlSerializer instances with extra
 * types live in a separate dictionary keyed by a string of assembly-qualified names.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Json;

namespace Torsalin.Common.Serialization
{
    /// <summary>
    /// 缓存。
    /// </summary>
    public static class SerializerCache
    {
        private static Hashtable hash = new Hashtable();

        /// <summary>
        /// 获得序列化容器。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlSerializer GetSerializer(Type type)
        {
            // The as-cast returns null when this type's entry is a DataContractSerializer. In that
            // case a new XmlSerializer replaces it in the shared table.
            var serializer = hash[type] as XmlSerializer;
            if (serializer == null)
            {
                serializer = new XmlSerializer(type);

                hash[type] = serializer;
            }
            return serializer;
        }


        private static readonly Dictionary<String, XmlSerializer> extraTypesSerializers = new Dictionary<String, XmlSerializer>();

        /// <summary>
        /// 获得序列化容器（附属类型）。
        /// </summary>
        public static XmlSerializer GetSerializer(Type type, Type[] extraTypes)
        {
            var keyBuilder = new StringBuilder(type.AssemblyQualifiedName);
            if (extraTypes != null)
            {
                foreach (var extraType in extraTypes)
                {
                    // The key is the type name followed by '|' and each extra type's name, with an
                    // empty slot for null, so order matters. For example, extra types [A, null]
                    // give "T|A|".
                    keyBuilder.Append('|').Append(extraType == null ? String.Empty : extraType.AssemblyQualifiedName);
                }
            }
            var key = keyBuilder.ToString();
            // The lock covers both the lookup and the insert, so two threads asking for the same
            // key cannot both Add it.
            lock (extraTypesSerializers)
            {
                XmlSerializer serializer;
                if (!extraTypesSerializers.TryGetValue(key, out serializer))
                {
                    serializer = new XmlSerializer(type, extraTypes);
                    extraTypesSerializers.Add(key, serializer);
                }
                return serializer;
            }
        }

        /// <summary>
        /// 获得序列化容器。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataContractSerializer GetDataContractSerializer(Type type, IEnumerable<Type> knownTypes = null)
        {
            // Only serializers built without knownTypes are cached. With knownTypes, a new one is
            // made on every call.
            var serializer = knownTypes == null ? hash[type] as DataContractSerializer : null;
            if (serializer == null)
            {
                serializer = new DataContractSerializer(type, knownTypes);
                if (knownTypes == null)
                    hash[type] = serializer;
            }
            return serializer;
        }
    }
}
