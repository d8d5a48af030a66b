using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Torsalin.Common
{
    /// <summary>
    /// Helpers of the client context: type and enum lookup by name, the local address and MAC.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Converts value to the type named by typeName; a name that resolves to no type, or a
        /// value already of that type, gives the value as it is.
        /// </summary>
        public static object ToType(string typeName, object value)
        {
            var type = String.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
            if (type == null || value == null || type.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, type);
        }

        /// <summary>
        /// Finds an enum type among the loaded assemblies by full or short name.
        /// </summary>
        public static Type EnumTypeByName(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.IsEnum && (t.FullName == name || t.Name == name));
        }

        public static object EnumMemberByName(Type enumType, string memberName)
        {
            return Enum.Parse(enumType, memberName);
        }

        /// <summary>
        /// The first IPv4 address of this host that is not loopback, else the loopback address.
        /// </summary>
        public static string GetLocalIp()
        {
            var address = Dns.GetHostAddresses(Dns.GetHostName())
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            return (address ?? IPAddress.Loopback).ToString();
        }

        public static string GetLocalMacAddress(NetworkInterface networkInterface)
        {
            return networkInterface.GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// Public property values of the user by property name.
        /// </summary>
        public static Dictionary<string, object> GetPropertyValues(this Torsalin.Interfaces.Environment.IUser user)
        {
            return user.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToDictionary(p => p.Name, p => p.GetValue(user, null));
        }

        /// <summary>
        /// The element type of a list: its generic argument, else the type of its first item.
        /// </summary>
        public static Type InferType(this IList list)
        {
            var generic = list.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            if (generic != null && generic.GetGenericArguments()[0] != typeof(object))
                return generic.GetGenericArguments()[0];
            var first = list.Cast<object>().FirstOrDefault(x => x != null);
            return first != null ? first.GetType() : typeof(object);
        }
    }
}
