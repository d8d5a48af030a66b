using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// What the management server tells about a registered object: its class, the public
    /// properties and operations it offers and the constructors it can be created with. Members
    /// marked [Manageable(ManagementOptions.Disabled)] are left out.
    /// </summary>
    [Serializable]
    public class ManageableObjectInfo : ManageableInfoBase
    {
        public ManageableObjectInfo( string name, object obj )
            : base( name, Describe( obj.GetType() ) )
        {
            Type type = obj.GetType();
            ClassName = type.FullName;
            Properties = type.GetProperties( BindingFlags.Public | BindingFlags.Instance )
                .Where( p => p.GetIndexParameters().Length == 0 && IsEnabled( p ) )
                .Select( p => new ManageableParameterInfo( p.Name, null, p.PropertyType.FullName ) )
                .ToList();
            Operations = type.GetMethods( BindingFlags.Public | BindingFlags.Instance )
                .Where( m => !m.IsSpecialName && m.DeclaringType != typeof( object ) && IsEnabled( m ) )
                .Select( m => new ManageableConstructorInfo( m.Name, null, Parameters( m ) ) )
                .ToList();
            Constructors = type.GetConstructors()
                .Where( IsEnabled )
                .Select( c => new ManageableConstructorInfo( type.Name, null, Parameters( c ) ) )
                .ToList();
        }

        public string ClassName { get; private set; }

        public List<ManageableParameterInfo> Properties { get; private set; }

        public List<ManageableConstructorInfo> Operations { get; private set; }

        public List<ManageableConstructorInfo> Constructors { get; private set; }

        private static bool IsEnabled( MemberInfo member )
        {
            var attribute = (ManageableAttribute)Attribute.GetCustomAttribute( member, typeof( ManageableAttribute ) );
            return attribute == null || attribute.ManagementOptions == ManagementOptions.Enabled;
        }

        private static string Describe( Type type )
        {
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute( type, typeof( DescriptionAttribute ) );
            return attribute == null ? null : attribute.Description;
        }

        private static List<ManageableParameterInfo> Parameters( MethodBase method )
        {
            return method.GetParameters().Select( p => new ManageableParameterInfo( p.Name, null, p.ParameterType.FullName ) ).ToList();
        }
    }
}
