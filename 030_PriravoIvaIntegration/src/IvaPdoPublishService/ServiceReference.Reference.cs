namespace Priravo.Iva.Integration.IvaPdoPublishService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PdoDataPublishWebServiceClient : System.ServiceModel.ClientBase<Priravo.Iva.Integration.IvaPdoPublishService.IPdoDataPublishWebService>, Priravo.Iva.Integration.IvaPdoPublishService.IPdoDataPublishWebService {
        
        public PdoDataPublishWebServiceClient() {
        }
        
        public PdoDataPublishWebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PdoDataPublishWebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PdoDataPublishWebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PdoDataPublishWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedResponse Priravo.Iva.Integration.IvaPdoPublishService.IPdoDataPublishWebService.GetPdoListSerialized(Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedRequest request) {
            return base.Channel.GetPdoListSerialized(request);
        }
        
        public string GetPdoListSerialized(string serializedRequest) {
            Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedInput inValue = new Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedInput();
            inValue.SerializedCriteria = serializedRequest;
            Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedResponse retVal = ((Priravo.Iva.Integration.IvaPdoPublishService.IPdoDataPublishWebService)(this)).GetPdoListSerialized(new Priravo.Iva.Integration.IvaPdoPublishService.GetPdoListSerializedRequest(inValue));
            return retVal.Data.SerializedPdoList;
        }
    }
}
