namespace Torsalin.Server.Management.ManagementServerReference {
    using System.ServiceModel;
    
    // The generated half of the management service reference: the client-side contract of
    // IRemoteManagementServer (040, Services/Management) with its wrapped messages and the
    // completed-event arguments RemoteManagementServerClient raises.
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName="ManagementServerReference.IRemoteManagementServer")]
    [ServiceKnownType(typeof(System.Collections.Generic.List<object>))]
    [ServiceKnownType(typeof(Data.Gis.Model.Gps.NavigationData))]
    [ServiceKnownType(typeof(Data.Gis.Model.Gps.GpsSourceType))]
    [ServiceKnownType(typeof(Torsalin.Server.ServerState))]
    [ServiceKnownType(typeof(Torsalin.Server.ServiceState))]
    [ServiceKnownType(typeof(Torsalin.Common.Data.DataSourceSetting))]
    [ServiceKnownType(typeof(Torsalin.Common.DataBase.DataBaseInfo))]
    [ServiceKnownType(typeof(System.Collections.Generic.List<string>))]
    public interface IRemoteManagementServer {
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/RegisterManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/RegisterManageableObjectResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/RegisterManageableObjectAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/RegisterManageableObjectManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        RegisterManageableObjectResponse RegisterManageableObject(RegisterManageableObjectRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/RegisterManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/RegisterManageableObjectResponse")]
        System.IAsyncResult BeginRegisterManageableObject(RegisterManageableObjectRequest request, System.AsyncCallback callback, object asyncState);
        
        RegisterManageableObjectResponse EndRegisterManageableObject(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObjectResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObjectAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObjectManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        UnregisterManageableObjectResponse UnregisterManageableObject(UnregisterManageableObjectRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/UnregisterManageableObjectResponse")]
        System.IAsyncResult BeginUnregisterManageableObject(UnregisterManageableObjectRequest request, System.AsyncCallback callback, object asyncState);
        
        UnregisterManageableObjectResponse EndUnregisterManageableObject(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        CreateManageableObjectResponse CreateManageableObject(CreateManageableObjectRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectResponse")]
        System.IAsyncResult BeginCreateManageableObject(CreateManageableObjectRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateManageableObjectResponse EndCreateManageableObject(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParameters", ReplyAction="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParametersResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParametersAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParametersManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        CreateManageableObjectWhithParametersResponse CreateManageableObjectWhithParameters(CreateManageableObjectWhithParametersRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParameters", ReplyAction="http://tempuri.org/IRemoteManagementServer/CreateManageableObjectWhithParametersResponse")]
        System.IAsyncResult BeginCreateManageableObjectWhithParameters(CreateManageableObjectWhithParametersRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateManageableObjectWhithParametersResponse EndCreateManageableObjectWhithParameters(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNames", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNamesResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNamesAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNamesManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetManageableObjectNamesResponse GetManageableObjectNames(GetManageableObjectNamesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNames", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectNamesResponse")]
        System.IAsyncResult BeginGetManageableObjectNames(GetManageableObjectNamesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetManageableObjectNamesResponse EndGetManageableObjectNames(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/IsRegistered", ReplyAction="http://tempuri.org/IRemoteManagementServer/IsRegisteredResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/IsRegisteredAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/IsRegisteredManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        IsRegisteredResponse IsRegistered(IsRegisteredRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/IsRegistered", ReplyAction="http://tempuri.org/IRemoteManagementServer/IsRegisteredResponse")]
        System.IAsyncResult BeginIsRegistered(IsRegisteredRequest request, System.AsyncCallback callback, object asyncState);
        
        IsRegisteredResponse EndIsRegistered(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfo", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfoResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfoAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfoManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetManageableObjectInfoResponse GetManageableObjectInfo(GetManageableObjectInfoRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfo", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectInfoResponse")]
        System.IAsyncResult BeginGetManageableObjectInfo(GetManageableObjectInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        GetManageableObjectInfoResponse EndGetManageableObjectInfo(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetManageableObjectManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetManageableObjectResponse GetManageableObject(GetManageableObjectRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetManageableObject", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetManageableObjectResponse")]
        System.IAsyncResult BeginGetManageableObject(GetManageableObjectRequest request, System.AsyncCallback callback, object asyncState);
        
        GetManageableObjectResponse EndGetManageableObject(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetProperty", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetPropertyResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetPropertyAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetPropertyManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetPropertyResponse GetProperty(GetPropertyRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetProperty", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetPropertyResponse")]
        System.IAsyncResult BeginGetProperty(GetPropertyRequest request, System.AsyncCallback callback, object asyncState);
        
        GetPropertyResponse EndGetProperty(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetProperties", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetPropertiesResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetPropertiesAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetPropertiesManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetPropertiesResponse GetProperties(GetPropertiesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetProperties", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetPropertiesResponse")]
        System.IAsyncResult BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetPropertiesResponse EndGetProperties(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/SetProperty", ReplyAction="http://tempuri.org/IRemoteManagementServer/SetPropertyResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/SetPropertyAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/SetPropertyManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        SetPropertyResponse SetProperty(SetPropertyRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/SetProperty", ReplyAction="http://tempuri.org/IRemoteManagementServer/SetPropertyResponse")]
        System.IAsyncResult BeginSetProperty(SetPropertyRequest request, System.AsyncCallback callback, object asyncState);
        
        SetPropertyResponse EndSetProperty(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/SetProperties", ReplyAction="http://tempuri.org/IRemoteManagementServer/SetPropertiesResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/SetPropertiesAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/SetPropertiesManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        SetPropertiesResponse SetProperties(SetPropertiesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/SetProperties", ReplyAction="http://tempuri.org/IRemoteManagementServer/SetPropertiesResponse")]
        System.IAsyncResult BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        SetPropertiesResponse EndSetProperties(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/InvokeOperation", ReplyAction="http://tempuri.org/IRemoteManagementServer/InvokeOperationResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/InvokeOperationAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/InvokeOperationManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        InvokeOperationResponse InvokeOperation(InvokeOperationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/InvokeOperation", ReplyAction="http://tempuri.org/IRemoteManagementServer/InvokeOperationResponse")]
        System.IAsyncResult BeginInvokeOperation(InvokeOperationRequest request, System.AsyncCallback callback, object asyncState);
        
        InvokeOperationResponse EndInvokeOperation(System.IAsyncResult result);
        
        [OperationContract(Action="http://tempuri.org/IRemoteManagementServer/GetName", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetNameResponse")]
        [FaultContract(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IRemoteManagementServer/GetNameAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [FaultContract(typeof(Torsalin.Common.Management.ManagementExceptionFault), Action="http://tempuri.org/IRemoteManagementServer/GetNameManagementExceptionFaultFault", Name="ManagementExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Management")]
        GetNameResponse GetName(GetNameRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IRemoteManagementServer/GetName", ReplyAction="http://tempuri.org/IRemoteManagementServer/GetNameResponse")]
        System.IAsyncResult BeginGetName(GetNameRequest request, System.AsyncCallback callback, object asyncState);
        
        GetNameResponse EndGetName(System.IAsyncResult result);
    }
    
    [MessageContract(WrapperName="RegisterManageableObject", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RegisterManageableObjectRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public object obj;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public RegisterManageableObjectRequest() {
        }
        
        public RegisterManageableObjectRequest(string name, object obj, string session) {
            this.name = name; this.obj = obj; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="RegisterManageableObjectResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RegisterManageableObjectResponse {
    }
    
    [MessageContract(WrapperName="UnregisterManageableObject", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnregisterManageableObjectRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string session;
        
        public UnregisterManageableObjectRequest() {
        }
        
        public UnregisterManageableObjectRequest(string name, string session) {
            this.name = name; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="UnregisterManageableObjectResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnregisterManageableObjectResponse {
    }
    
    [MessageContract(WrapperName="CreateManageableObject", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateManageableObjectRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string className;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public CreateManageableObjectRequest() {
        }
        
        public CreateManageableObjectRequest(string name, string className, string session) {
            this.name = name; this.className = className; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="CreateManageableObjectResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateManageableObjectResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object CreateManageableObjectResult;
        
        public CreateManageableObjectResponse() {
        }
        
        public CreateManageableObjectResponse(object CreateManageableObjectResult) {
            this.CreateManageableObjectResult = CreateManageableObjectResult;
        }
    }
    
    [MessageContract(WrapperName="CreateManageableObjectWhithParameters", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateManageableObjectWhithParametersRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string className;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.List<object> parameters;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string session;
        
        public CreateManageableObjectWhithParametersRequest() {
        }
        
        public CreateManageableObjectWhithParametersRequest(string name, string className, System.Collections.Generic.List<object> parameters, string session) {
            this.name = name; this.className = className; this.parameters = parameters; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="CreateManageableObjectWhithParametersResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateManageableObjectWhithParametersResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object CreateManageableObjectWhithParametersResult;
        
        public CreateManageableObjectWhithParametersResponse() {
        }
        
        public CreateManageableObjectWhithParametersResponse(object CreateManageableObjectWhithParametersResult) {
            this.CreateManageableObjectWhithParametersResult = CreateManageableObjectWhithParametersResult;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObjectNames", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectNamesRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string session;
        
        public GetManageableObjectNamesRequest() {
        }
        
        public GetManageableObjectNamesRequest(string session) {
            this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObjectNamesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectNamesResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<string> GetManageableObjectNamesResult;
        
        public GetManageableObjectNamesResponse() {
        }
        
        public GetManageableObjectNamesResponse(System.Collections.Generic.List<string> GetManageableObjectNamesResult) {
            this.GetManageableObjectNamesResult = GetManageableObjectNamesResult;
        }
    }
    
    [MessageContract(WrapperName="IsRegistered", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class IsRegisteredRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string session;
        
        public IsRegisteredRequest() {
        }
        
        public IsRegisteredRequest(string name, string session) {
            this.name = name; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="IsRegisteredResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class IsRegisteredResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public bool IsRegisteredResult;
        
        public IsRegisteredResponse() {
        }
        
        public IsRegisteredResponse(bool IsRegisteredResult) {
            this.IsRegisteredResult = IsRegisteredResult;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObjectInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectInfoRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string session;
        
        public GetManageableObjectInfoRequest() {
        }
        
        public GetManageableObjectInfoRequest(string name, string session) {
            this.name = name; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObjectInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectInfoResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public Torsalin.Common.Management.ManageableObjectInfo GetManageableObjectInfoResult;
        
        public GetManageableObjectInfoResponse() {
        }
        
        public GetManageableObjectInfoResponse(Torsalin.Common.Management.ManageableObjectInfo GetManageableObjectInfoResult) {
            this.GetManageableObjectInfoResult = GetManageableObjectInfoResult;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObject", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string session;
        
        public GetManageableObjectRequest() {
        }
        
        public GetManageableObjectRequest(string name, string session) {
            this.name = name; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetManageableObjectResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetManageableObjectResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object GetManageableObjectResult;
        
        public GetManageableObjectResponse() {
        }
        
        public GetManageableObjectResponse(object GetManageableObjectResult) {
            this.GetManageableObjectResult = GetManageableObjectResult;
        }
    }
    
    [MessageContract(WrapperName="GetProperty", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPropertyRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string propertyName;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public GetPropertyRequest() {
        }
        
        public GetPropertyRequest(string name, string propertyName, string session) {
            this.name = name; this.propertyName = propertyName; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetPropertyResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPropertyResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public Torsalin.Common.Management.Property GetPropertyResult;
        
        public GetPropertyResponse() {
        }
        
        public GetPropertyResponse(Torsalin.Common.Management.Property GetPropertyResult) {
            this.GetPropertyResult = GetPropertyResult;
        }
    }
    
    [MessageContract(WrapperName="GetProperties", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPropertiesRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public System.Collections.Generic.List<string> properties;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public GetPropertiesRequest() {
        }
        
        public GetPropertiesRequest(string name, System.Collections.Generic.List<string> properties, string session) {
            this.name = name; this.properties = properties; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetPropertiesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetPropertiesResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<Torsalin.Common.Management.Property> GetPropertiesResult;
        
        public GetPropertiesResponse() {
        }
        
        public GetPropertiesResponse(System.Collections.Generic.List<Torsalin.Common.Management.Property> GetPropertiesResult) {
            this.GetPropertiesResult = GetPropertiesResult;
        }
    }
    
    [MessageContract(WrapperName="SetProperty", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SetPropertyRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public Torsalin.Common.Management.Property property;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public SetPropertyRequest() {
        }
        
        public SetPropertyRequest(string name, Torsalin.Common.Management.Property property, string session) {
            this.name = name; this.property = property; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="SetPropertyResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SetPropertyResponse {
    }
    
    [MessageContract(WrapperName="SetProperties", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SetPropertiesRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public System.Collections.Generic.List<Torsalin.Common.Management.Property> properties;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string session;
        
        public SetPropertiesRequest() {
        }
        
        public SetPropertiesRequest(string name, System.Collections.Generic.List<Torsalin.Common.Management.Property> properties, string session) {
            this.name = name; this.properties = properties; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="SetPropertiesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SetPropertiesResponse {
    }
    
    [MessageContract(WrapperName="InvokeOperation", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class InvokeOperationRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string name;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string operationName;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.List<object> parameters;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string session;
        
        public InvokeOperationRequest() {
        }
        
        public InvokeOperationRequest(string name, string operationName, System.Collections.Generic.List<object> parameters, string session) {
            this.name = name; this.operationName = operationName; this.parameters = parameters; this.session = session;
        }
    }
    
    [MessageContract(WrapperName="InvokeOperationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class InvokeOperationResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object InvokeOperationResult;
        
        public InvokeOperationResponse() {
        }
        
        public InvokeOperationResponse(object InvokeOperationResult) {
            this.InvokeOperationResult = InvokeOperationResult;
        }
    }
    
    [MessageContract(WrapperName="GetName", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetNameRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string session;
        
        public GetNameRequest() {
        }
        
        public GetNameRequest(string session) {
            this.session = session;
        }
    }
    
    [MessageContract(WrapperName="GetNameResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetNameResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string GetNameResult;
        
        public GetNameResponse() {
        }
        
        public GetNameResponse(string GetNameResult) {
            this.GetNameResult = GetNameResult;
        }
    }
    
    /// <summary>
    /// Completed-event arguments: the response of an Async call, read through Result, which
    /// rethrows the call's error.
    /// </summary>
    public class CompletedEventArgs<TResponse> : System.ComponentModel.AsyncCompletedEventArgs {
        
        private readonly object[] results;
        
        public CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TResponse)(this.results[0]));
            }
        }
    }
    
    public class RegisterManageableObjectCompletedEventArgs : CompletedEventArgs<RegisterManageableObjectResponse> {
        public RegisterManageableObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class UnregisterManageableObjectCompletedEventArgs : CompletedEventArgs<UnregisterManageableObjectResponse> {
        public UnregisterManageableObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class CreateManageableObjectCompletedEventArgs : CompletedEventArgs<CreateManageableObjectResponse> {
        public CreateManageableObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class CreateManageableObjectWhithParametersCompletedEventArgs : CompletedEventArgs<CreateManageableObjectWhithParametersResponse> {
        public CreateManageableObjectWhithParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetManageableObjectNamesCompletedEventArgs : CompletedEventArgs<GetManageableObjectNamesResponse> {
        public GetManageableObjectNamesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class IsRegisteredCompletedEventArgs : CompletedEventArgs<IsRegisteredResponse> {
        public IsRegisteredCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetManageableObjectInfoCompletedEventArgs : CompletedEventArgs<GetManageableObjectInfoResponse> {
        public GetManageableObjectInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetManageableObjectCompletedEventArgs : CompletedEventArgs<GetManageableObjectResponse> {
        public GetManageableObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetPropertyCompletedEventArgs : CompletedEventArgs<GetPropertyResponse> {
        public GetPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetPropertiesCompletedEventArgs : CompletedEventArgs<GetPropertiesResponse> {
        public GetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class SetPropertyCompletedEventArgs : CompletedEventArgs<SetPropertyResponse> {
        public SetPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class SetPropertiesCompletedEventArgs : CompletedEventArgs<SetPropertiesResponse> {
        public SetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class InvokeOperationCompletedEventArgs : CompletedEventArgs<InvokeOperationResponse> {
        public InvokeOperationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetNameCompletedEventArgs : CompletedEventArgs<GetNameResponse> {
        public GetNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
}
