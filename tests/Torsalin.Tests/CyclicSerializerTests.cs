using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using Torsalin.Common.WCF;
using Xunit;

namespace Torsalin.Tests
{
    public class CyclicSerializerTests
    {
        [DataContract]
        public class Node
        {
            [DataMember] public Node Next;
            [DataMember] public int Value;
        }

        [ServiceContract]
        public interface INodeService
        {
            [OperationContract]
            Node Get();
        }

        [Fact]
        public void AttributeSwapsInTheCycleAwareSerializerForLargeCyclicGraphs()
        {
            ContractDescription contract = ContractDescription.GetContract(typeof(INodeService));
            // The .NET contract loader gives each operation the default serializer behavior; Mono's
            // may not, so it is given here as there.
            if (contract.Operations[0].Behaviors.Find<DataContractSerializerOperationBehavior>() == null)
                contract.Operations[0].Behaviors.Add(new DataContractSerializerOperationBehavior(contract.Operations[0]));
            ((IContractBehavior)new CyclicReferencesAwareAttribute(true)).ApplyClientBehavior(contract, null, null);
            var behavior = contract.Operations[0].Behaviors.Find<DataContractSerializerOperationBehavior>();

            // A ring of 50 nodes: the first node is reached again from the last.
            var first = new Node { Value = 0 };
            Node last = first;
            for (int i = 1; i < 50; i++)
                last = last.Next = new Node { Value = i };
            last.Next = first;

            XmlObjectSerializer serializer = behavior.CreateSerializer(typeof(Node), "Node", "urn:test", new List<System.Type>());
            var stream = new MemoryStream();
            serializer.WriteObject(stream, first);
            stream.Position = 0;
            var read = (Node)serializer.ReadObject(stream);

            Node node = read;
            for (int i = 0; i < 50; i++)
                node = node.Next;
            Assert.Same(read, node);
            Assert.Equal(1, read.Next.Value);
        }
    }
}
