namespace Torsalin.Common.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Carries a Type through data contract serialization by its full name. The Type itself is not
    /// serialized and is resolved again on first read.
    /// </summary>
    [DataContract]
    public class SType
    {
        private Type type;

        [DataMember]
        private string typeName;

        public SType(Type type)
        {
            this.Type = type;
        }

        public Type Type
        {
            get
            {
                if (type == null)
                {
                    // Type.GetType with only the full name resolves types in the calling assembly
                    // or mscorlib; other types are looked up in the loaded assemblies, and a type
                    // not found there gives null, which is retried on every read.
                    type = Querying.DataContextUtils.typeByName(typeName);
                }
                return type;
            }

            set
            {
                if (type != value)
                {
                    type = value;
                    // A null value throws here because FullName is read on it.
                    typeName = type.FullName;
                }
            }
        }
    }
}
