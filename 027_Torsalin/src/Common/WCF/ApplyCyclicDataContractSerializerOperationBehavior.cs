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
        private readonly OperationDescription operation;

        public ApplyCyclicDataContractSerializerOperationBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // Preserving object references writes each shared object once and refers to it after,
            // so cyclic graphs serialize. The object graph size is not limited.
            return new DataContractSerializer(type, name, ns, KnownTypes(knownTypes), int.MaxValue, true, true, null);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            // Same settings as the string-named overload; keep both in step.
            return new DataContractSerializer(type, name, ns, KnownTypes(knownTypes), int.MaxValue, true, true, null);
        }

        /// <summary>
        /// The operation's known types (ServiceKnownType) with those given: Mono's formatter gives none for a
        /// synchronous operation, so a user returned as IUser or object would not serialize there.
        /// </summary>
        private IEnumerable<Type> KnownTypes(IList<Type> knownTypes)
        {
            List<Type> types = new List<Type>(operation.KnownTypes);
            if (knownTypes != null)
                types.AddRange(knownTypes);
            return types;
        }
    }
}
