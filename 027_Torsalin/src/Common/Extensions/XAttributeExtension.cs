/*
 * Reads XML attribute values with defaults for a missing or empty attribute, parsing a fixed set
 * of types. The string and no-default overloads forward to the generic SafeValue<T>, which handles
 * every case; SafeGuid gives a nullable Guid instead of a default.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Torsalin.Common.Extensions
{
    public static class XAttributeExtension
    {
        // ===================================================================
        // for string

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String SafeValue(this XAttribute attr)
        {
            return SafeValue(attr, (String)null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String SafeValue(this XAttribute attr, String DefaultValue)
        {
            return SafeValue<String>(attr, DefaultValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T SafeValue<T>(this XAttribute attr)
        {
            return SafeValue<T>(attr, default(T));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T SafeValue<T>(this XAttribute attr, T DefaultValue)
        {
            // A missing or empty attribute returns DefaultValue, so SafeValue<int>(null, 5) gives
            // 5; a boxed value-type default is never null.
            if(((attr == null) || (String.IsNullOrEmpty(attr.Value))) &&
                (DefaultValue != null)) return DefaultValue;
            if((attr == null) || (String.IsNullOrEmpty(attr.Value))) return default(T);
            // These five types and enums are parsed, and a malformed value throws. Parsing uses the
            // current culture for Double and DateTime.
            if(typeof(T) == typeof(Boolean)) return (T)(Object)Boolean.Parse(attr.Value);
            if(typeof(T) == typeof(Int32)) return (T)(Object)Int32.Parse(attr.Value);
            if(typeof(T) == typeof(Double)) return (T)(Object)Double.Parse(attr.Value);
            if(typeof(T) == typeof(DateTime)) return (T)(Object)DateTime.Parse(attr.Value);
            if(typeof(T) == typeof(Guid)) return (T)(Object)Guid.Parse(attr.Value);

            // An enum is parsed by member name or number.
            if(typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), attr.Value);

            // Any other T gets the raw string through a cast, which throws InvalidCastException
            // unless T accepts a string.
            return (T)(Object)attr.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Nullable<Guid> SafeGuid(this XAttribute attr)
        {
            // Missing or empty gives null; otherwise Guid.Parse is used, so malformed text throws
            // FormatException.
            return ((attr == null) || String.IsNullOrEmpty(attr.Value)) ? null : (Guid?)Guid.Parse(attr.Value);
        }
    }
}
