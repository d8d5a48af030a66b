using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// A property of a manageable object with its value, as read and set through the management
    /// server.
    /// </summary>
    [Serializable]
    public class Property
    {
        public Property()
        {
        }

        public Property( string name, object value )
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
