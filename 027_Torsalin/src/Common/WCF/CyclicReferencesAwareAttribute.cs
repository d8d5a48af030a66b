using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Torsalin.Common.WCF
{
    /// <summary>
    /// Put on a contract (or added to its behaviors) so that, when on, every operation's
    /// messages use the cycle-aware serializer (ApplyCyclicDataContractSerializerOperationBehavior).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Method)]
    public class CyclicReferencesAwareAttribute : Attribute, IContractBehavior, IOperationBehavior
    {
        private readonly bool on;

        public CyclicReferencesAwareAttribute(bool on)
        {
            this.on = on;
        }

        public bool On
        {
            get { return on; }
        }

        #region IOperationBehavior

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
            ReplaceSerializerBehavior(operationDescription);
        }

        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            ReplaceSerializerBehavior(operationDescription);
        }

        public void Validate(OperationDescription operationDescription)
        {
        }

        #endregion

        #region IContractBehavior

        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            foreach (OperationDescription operation in contractDescription.Operations)
                ReplaceSerializerBehavior(operation);
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            foreach (OperationDescription operation in contractDescription.Operations)
                ReplaceSerializerBehavior(operation);
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }

        #endregion

        private void ReplaceSerializerBehavior(OperationDescription operation)
        {
            if (!on)
                return;
            DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
            if (behavior is ApplyCyclicDataContractSerializerOperationBehavior)
                return;
            // Mono's operations carry no serializer behavior of their own
            if (behavior != null)
                operation.Behaviors.Remove(behavior);
            operation.Behaviors.Add(new ApplyCyclicDataContractSerializerOperationBehavior(operation));
        }
    }
}
