/*
 * A data definition that carries its value directly, together with the name of its return type,
 * instead of naming a source to read the value from.
 */
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using System.Runtime.CompilerServices;

namespace Torsalin.MetaData.Configuration
{
    [DataContract]
    public class DataValueDefinition : IDataDefinition
    {
        private string returnType;
        private object value;

        [DataMember]
        public string ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }        

        [DataMember]
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataValueDefinition()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataDefinition Clone()
        {
            // Shallow copy: when Value is a reference type, the clone and the original share the
            // same object.
            return (IDataDefinition)MemberwiseClone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A null Value prints as an empty string instead of throwing.
            return this.value != null ? this.value.ToString() : string.Empty;
        }
    }
}
