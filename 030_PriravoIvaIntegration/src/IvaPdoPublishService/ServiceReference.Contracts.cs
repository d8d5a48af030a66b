namespace Priravo.Iva.Integration.IvaPdoPublishService {
    
    // Контракт веб-сервиса публикации ПОО, которым пользуется PdoDataPublishWebServiceClient.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="IvaPdoPublishService.IPdoDataPublishWebService")]
    public interface IPdoDataPublishWebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPdoDataPublishWebService/GetPdoListSerialized", ReplyAction="http://tempuri.org/IPdoDataPublishWebService/GetPdoListSerializedResponse")]
        GetPdoListSerializedResponse GetPdoListSerialized(GetPdoListSerializedRequest request);
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPdoListSerializedInput", Namespace="http://tempuri.org/")]
    public class GetPdoListSerializedInput {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerializedCriteria { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPdoListSerializedOutput", Namespace="http://tempuri.org/")]
    public class GetPdoListSerializedOutput {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerializedPdoList { get; set; }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPdoListSerialized", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPdoListSerializedRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public GetPdoListSerializedInput input;
        
        public GetPdoListSerializedRequest() {
        }
        
        public GetPdoListSerializedRequest(GetPdoListSerializedInput input) {
            this.input = input;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPdoListSerializedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPdoListSerializedResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public GetPdoListSerializedOutput Data;
        
        public GetPdoListSerializedResponse() {
        }
        
        public GetPdoListSerializedResponse(GetPdoListSerializedOutput Data) {
            this.Data = Data;
        }
    }
}
