using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace Torsalin.Common.WCF
{
    /// <summary>
    /// Swapped in for an operation's default behavior so its messages use the cycle-aware
    /// serializer.
    /// </summary>
    class ApplyCyclicDataContractSerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
        public ApplyCyclicDataContractSerializerOperationBehavior(OperationDescription operation) : base(operation)
        {
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // Preserving object references writes each shared object once and refers to it after,
            // so cyclic graphs serialize. The object graph size is not limited.
            return new DataContractSerializer(type, name, ns, knownTypes, int.MaxValue, true, true, null);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            // Same settings as the string-named overload; keep both in step.
            return new DataContractSerializer(type, name, ns, knownTypes, int.MaxValue, true, true, null);
        }
    }
}
