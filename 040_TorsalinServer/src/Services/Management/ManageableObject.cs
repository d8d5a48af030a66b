using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Torsalin.Common.Management;

namespace Torsalin.Server.Services.Management
{
    /// <summary>
    /// Reads and sets the properties of a manageable object and invokes its operations by name;
    /// members marked [Manageable(false)] are closed. Checks the access of a management session.
    /// </summary>
    public static class ManageableObject
    {
        public static Property GetProperty(this object obj, string propertyName, IManagementServer server)
        {
            return new Property(propertyName, Find(obj, propertyName).GetValue(obj, null));
        }

        public static List<Property> GetProperties(this object obj, string[] properties, IManagementServer server)
        {
            return properties.Select(p => obj.GetProperty(p, server)).ToList();
        }

        public static void SetProperty(this object obj, Property property, IManagementServer server)
        {
            PropertyInfo info = Find(obj, property.Name);
            info.SetValue(obj, ConvertTo(property.Value, info.PropertyType), null);
        }

        public static void SetProperties(this object obj, List<Property> properties, IManagementServer server)
        {
            foreach (Property property in properties)
            {
                obj.SetProperty(property, server);
            }
        }

        public static object InvokeOperation(this object obj, string operationName, IManagementServer server, object[] parameters)
        {
            parameters = parameters ?? new object[0];
            MethodInfo method = obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == operationName && m.GetParameters().Length == parameters.Length && IsEnabled(m));
            if (method == null)
            {
                throw new MissingMethodException(obj.GetType().FullName, operationName);
            }

            ParameterInfo[] infos = method.GetParameters();
            return method.Invoke(obj, parameters.Select((value, i) => ConvertTo(value, infos[i].ParameterType)).ToArray());
        }

        /// <summary>
        /// A session may read an object (or objects of a type) that management does not close.
        /// </summary>
        public static bool CheckReadAccess(object obj, Guid session, Type objType = null)
        {
            return session != Guid.Empty && IsEnabled(objType ?? (obj == null ? null : obj.GetType()));
        }

        public static bool CheckWriteAccess(object obj, Guid session, Type objType = null)
        {
            return CheckReadAccess(obj, session, objType);
        }

        /// <summary>
        /// The session passed in the call or, when none is, the one the management client puts in
        /// the "Guid" message header.
        /// </summary>
        public static Guid Session(string session)
        {
            if (!string.IsNullOrEmpty(session))
            {
                return Guid.Parse(session);
            }

            OperationContext context = OperationContext.Current;
            int index = context == null ? -1 : context.IncomingMessageHeaders.FindHeader("Guid", "ns");
            return index < 0 ? Guid.Empty : context.IncomingMessageHeaders.GetHeader<Guid>(index);
        }

        private static PropertyInfo Find(object obj, string propertyName)
        {
            PropertyInfo info = obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (info == null || !IsEnabled(info))
            {
                throw new MissingMemberException(obj.GetType().FullName, propertyName);
            }

            return info;
        }

        private static bool IsEnabled(MemberInfo member)
        {
            if (member == null)
            {
                return true;
            }

            var attribute = (ManageableAttribute)Attribute.GetCustomAttribute(member, typeof(ManageableAttribute));
            return attribute == null || attribute.ManagementOptions == ManagementOptions.Enabled;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }

            return type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type);
        }
    }
}
