/*
 * Converts objects to and from JSON text and UTF-8 bytes with Json.NET. The byte methods wrap the
 * string methods and encode through ByteHelper.UTF8Encoding, and ObjectToString delegates to
 * ObjectToString2. Writing leaves out null members and, by default, embeds type names. Every
 * reader uses TypeNameHandling.None, plus optional converters such as a fixed date format. A
 * nested cache keeps one DataContractJsonSerializer per type.
 */
using System;
using System.IO;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Collections;

namespace Torsalin.Common.Serialization
{
    /// <summary>
    /// JSON 辅助类。
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// 二进制数据反序列化成对象类型。
        /// </summary>
        /// <typeparam name="T">反序列化的对象类型。</typeparam>
        /// <param name="data">二进制数组。</param>
        /// <returns>返回对象类型。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ByteArrayToObject<T>(Byte[] data)
        {
            // The bytes are decoded as UTF-8, so the data must use the same encoding that
            // ObjectToByteArray produces.
            return StringToObject<T>(ByteHelper.UTF8Encoding.GetString(data));
        }

        /// <summary>
        /// 对象序列化成二进制数据。
        /// </summary>
        /// <typeparam name="T">对象类型。</typeparam>
        /// <param name="request">对象类型。</param>
        /// <returns>二进制数据。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte[] ObjectToByteArray<T>(T request)
        {
            return ByteHelper.UTF8Encoding.GetBytes(ObjectToString(request));
        }

        /// <summary>
        /// 对象序列化成 JSON 字符串。
        /// </summary>
        /// <param name="request">对象。</param>
        /// <param name="isIndented">序列化成 JSON 字符串是否格式化。</param>
        /// <returns>JsonString。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ObjectToString(Object request, Boolean isIndented = false)
        {
            // Passing true means callers of this method always get TypeNameHandling.All output;
            // plain JSON needs ObjectToString2 with false.
            return ObjectToString2(request, isIndented, true);
        }

        /// <summary>
        /// 对象序列化成 JSON 字符串。
        /// </summary>
        /// <param name="request">对象。</param>
        /// <param name="isIndented">序列化成 JSON 字符串是否格式化。</param>
        /// <returns>JsonString</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ObjectToString2(Object request, Boolean isIndented = false,bool isTypeNameHandling=true)
        {
            // Null properties are left out entirely instead of being written as null, so readers
            // see them as absent members.
            var jsonSerializer = new JsonSerializer { Formatting = (isIndented ? Formatting.Indented : Formatting.None), NullValueHandling = NullValueHandling.Ignore };
            // TypeNameHandling.All adds a $type property holding the .NET type name to objects and
            // collections.
            if(isTypeNameHandling) jsonSerializer.TypeNameHandling = TypeNameHandling.All;
            using (var stringWriter = new StringWriter())
            {
                // CloseOutput false keeps the StringWriter open after jsonWriter.Close.
                // AutoCompleteOnClose ends any unclosed arrays or objects, so the text is complete
                // before ToString reads it.
                using (var jsonWriter = new JsonTextWriter(stringWriter) { CloseOutput = false, AutoCompleteOnClose = true })
                {
                    jsonSerializer.Serialize(jsonWriter, request);
                    jsonWriter.Close();
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// JSON 字符串反序列化成对象类型。
        /// </summary>
        /// <typeparam name="T">反序列化的对象类型。</typeparam>
        /// <param name="json">JSON 字符串。</param>
        /// <returns>返回对象类型。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T StringToObject<T>(String json)
        {
            var jsonSerializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.None };
            using (var stringReader = new StringReader(json))
            {
                using (var jsonReader = new JsonTextReader(stringReader) { CloseInput = false })
                {
                    try
                    {
                        // On any exception, the JSON is parsed once more from the start with a new
                        // reader and a serializer with the same settings. If that also fails, its
                        // exception reaches the caller.
                        return jsonSerializer.Deserialize<T>(jsonReader);
                    }
                    catch
                    {
                        jsonSerializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.None };
                        using (var retryReader = new JsonTextReader(new StringReader(json)))
                        {
                            return jsonSerializer.Deserialize<T>(retryReader);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// JSON 字符串反序列化成对象类型。
        /// </summary>
        /// <typeparam name="T">反序列化的对象类型。</typeparam>
        /// <param name="json">JSON 字符串。</param>
        /// <param name="converters">可配置的序列化方式。</param>
        /// <returns>返回对象类型。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T StringToObjectWithConverters<T>(String json, params JsonConverter[] converters)
        {
            var jsonSerializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.None };
            foreach (var converter in converters)
            {
                // Converters are added in the order given. An empty params array leaves only the
                // default conversion.
                jsonSerializer.Converters.Add(converter);
            }
            using (var stringReader = new StringReader(json))
            {
                using (var jsonReader = new JsonTextReader(stringReader) { CloseInput = false })
                {
                    return jsonSerializer.Deserialize<T>(jsonReader);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T StringToObjectDateConverter<T>(String json)
        {
            // The converter reads date strings in the yyyy-MM-dd HH:mm:ss pattern, with 24-hour
            // hours, instead of Json.NET's default date handling.
            return StringToObjectWithConverters<T>(json, new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object StringToObject(String json, Type type)
        {
            var jsonSerializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.None };
            using (var stringReader = new StringReader(json))
            {
                using (var jsonReader = new JsonTextReader(stringReader) { CloseInput = false })
                {
                    // Non-generic form for callers that only know the target type at run time. It
                    // uses the same settings as StringToObject<T> but has no retry.
                    return jsonSerializer.Deserialize(jsonReader, type);
                }
            }
        }

        /// <summary>
        /// 缓存。
        /// </summary>
        internal static class SerializerCache
        {
            /// <summary>
            /// Maps each Type to its DataContractJsonSerializer. Entries are only added, never
            /// removed.
            /// </summary>
            private static Hashtable _hash = new Hashtable();

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static DataContractJsonSerializer GetSerializer(Type type)
            {
                // A missing key reads as null, so the first request for a type builds its
                // serializer and later requests reuse that instance.
                var serializer = (DataContractJsonSerializer)_hash[type];
                if (serializer == null)
                {
                    serializer = new DataContractJsonSerializer(type);

                    _hash[type] = serializer;
                }
                return serializer;
            }
        }
    }
}
