namespace Data.Linking.Client.LinkingDataClient {
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string objectTypeString;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public object query;
        public GetObjectsRequest() { }
        public GetObjectsRequest(Torsalin.Common.Environment.UserInfo user, string objectTypeString, object query) { this.user = user; this.objectTypeString = objectTypeString; this.query = query; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public System.Collections.Generic.List<object> GetObjectsResult;
        public GetObjectsResponse() { }
        public GetObjectsResponse(System.Collections.Generic.List<object> GetObjectsResult) { this.GetObjectsResult = GetObjectsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public object obj;
        public SaveObjectsRequest() { }
        public SaveObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj) { this.user = user; this.obj = obj; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object SaveObjectsResult;
        public SaveObjectsResponse() { }
        public SaveObjectsResponse(object SaveObjectsResult) { this.SaveObjectsResult = SaveObjectsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Ping", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class PingRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public int val;
        public PingRequest() { }
        public PingRequest(Torsalin.Common.Environment.UserInfo user, int val) { this.user = user; this.val = val; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PingResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class PingResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public int PingResult;
        public PingResponse() { }
        public PingResponse(int PingResult) { this.PingResult = PingResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Subscribe", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SubscribeRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public Torsalin.Common.Querying.ClientSubscription clientSubscribtion;
        public SubscribeRequest() { }
        public SubscribeRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.Common.Querying.ClientSubscription clientSubscribtion) { this.user = user; this.clientSubscribtion = clientSubscribtion; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SubscribeResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SubscribeResponse {
        public SubscribeResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Unsubscribe", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public Torsalin.Common.Querying.ClientSubscription clientSubscribtion;
        public UnsubscribeRequest() { }
        public UnsubscribeRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.Common.Querying.ClientSubscription clientSubscribtion) { this.user = user; this.clientSubscribtion = clientSubscribtion; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeResponse {
        public UnsubscribeResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeAll", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeAllRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        public UnsubscribeAllRequest() { }
        public UnsubscribeAllRequest(Torsalin.Common.Environment.UserInfo user) { this.user = user; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeAllResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeAllResponse {
        public UnsubscribeAllResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ValidateObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ValidateObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public object obj;
        public ValidateObjectsRequest() { }
        public ValidateObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj) { this.user = user; this.obj = obj; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ValidateObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ValidateObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object ValidateObjectsResult;
        public ValidateObjectsResponse() { }
        public ValidateObjectsResponse(object ValidateObjectsResult) { this.ValidateObjectsResult = ValidateObjectsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ProcessObjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ProcessObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public object obj;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public string methodName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)] public System.Collections.Generic.Dictionary<object, object> parameters;
        public ProcessObjectsRequest() { }
        public ProcessObjectsRequest(Torsalin.Common.Environment.UserInfo user, object obj, string methodName, System.Collections.Generic.Dictionary<object, object> parameters) { this.user = user; this.obj = obj; this.methodName = methodName; this.parameters = parameters; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ProcessObjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ProcessObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object ProcessObjectsResult;
        public ProcessObjectsResponse() { }
        public ProcessObjectsResponse(object ProcessObjectsResult) { this.ProcessObjectsResult = ProcessObjectsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDOD", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string name;
        public GetDODRequest() { }
        public GetDODRequest(Torsalin.Common.Environment.UserInfo user, string name) { this.user = user; this.name = name; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDODResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDODResult;
        public GetDODResponse() { }
        public GetDODResponse(Torsalin.MetaData.Configuration.DOD.ObjectDefinition GetDODResult) { this.GetDODResult = GetDODResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDODView", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODViewRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string name;
        public GetDODViewRequest() { }
        public GetDODViewRequest(Torsalin.Common.Environment.UserInfo user, string name) { this.user = user; this.name = name; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDODViewResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODViewResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.MetaData.Configuration.UI.ViewDefinition GetDODViewResult;
        public GetDODViewResponse() { }
        public GetDODViewResponse(Torsalin.MetaData.Configuration.UI.ViewDefinition GetDODViewResult) { this.GetDODViewResult = GetDODViewResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Get", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public Torsalin.MetaData.Configuration.ConfigurationConsumerType consumer;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public string dodName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)] public string configurationName;
        public GetRequest() { }
        public GetRequest(Torsalin.Common.Environment.UserInfo user, Torsalin.MetaData.Configuration.ConfigurationConsumerType consumer, string dodName, string configurationName) { this.user = user; this.consumer = consumer; this.dodName = dodName; this.configurationName = configurationName; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object GetResult;
        public GetResponse() { }
        public GetResponse(object GetResult) { this.GetResult = GetResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDODs", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        public GetDODsRequest() { }
        public GetDODsRequest(Torsalin.Common.Environment.UserInfo user) { this.user = user; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDODsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDODsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public System.Collections.Generic.List<string> GetDODsResult;
        public GetDODsResponse() { }
        public GetDODsResponse(System.Collections.Generic.List<string> GetDODsResult) { this.GetDODsResult = GetDODsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Notify", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class NotifyRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo userInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public Torsalin.Common.Querying.EntityStateEntry entry;
        public NotifyRequest() { }
        public NotifyRequest(Torsalin.Common.Environment.UserInfo userInfo, Torsalin.Common.Querying.EntityStateEntry entry) { this.userInfo = userInfo; this.entry = entry; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class NotifyResponse {
        public NotifyResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStatisticSources", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetStatisticSourcesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        public GetStatisticSourcesRequest() { }
        public GetStatisticSourcesRequest(Torsalin.Common.Environment.UserInfo user) { this.user = user; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStatisticSourcesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetStatisticSourcesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public System.Collections.Generic.List<string> GetStatisticSourcesResult;
        public GetStatisticSourcesResponse() { }
        public GetStatisticSourcesResponse(System.Collections.Generic.List<string> GetStatisticSourcesResult) { this.GetStatisticSourcesResult = GetStatisticSourcesResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStatistics", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetStatisticsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string eventSourceName;
        public GetStatisticsRequest() { }
        public GetStatisticsRequest(Torsalin.Common.Environment.UserInfo user, string eventSourceName) { this.user = user; this.eventSourceName = eventSourceName; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStatisticsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetStatisticsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public string GetStatisticsResult;
        public GetStatisticsResponse() { }
        public GetStatisticsResponse(string GetStatisticsResult) { this.GetStatisticsResult = GetStatisticsResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveStatistic", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveStatisticRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo userInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string clientUniqId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public Torsalin.Statistic.StatEventInfo eventInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)] public bool overwrite;
        public SaveStatisticRequest() { }
        public SaveStatisticRequest(Torsalin.Common.Environment.UserInfo userInfo, string clientUniqId, Torsalin.Statistic.StatEventInfo eventInfo, bool overwrite) { this.userInfo = userInfo; this.clientUniqId = clientUniqId; this.eventInfo = eventInfo; this.overwrite = overwrite; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveStatisticResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveStatisticResponse {
        public SaveStatisticResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveStatistic2", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveStatistic2Request {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Environment.UserInfo userInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string clientUniqId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public string eventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)] public string eventSource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)] public string key;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)] public object value;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)] public bool overwrite;
        public SaveStatistic2Request() { }
        public SaveStatistic2Request(Torsalin.Common.Environment.UserInfo userInfo, string clientUniqId, string eventType, string eventSource, string key, object value, bool overwrite) { this.userInfo = userInfo; this.clientUniqId = clientUniqId; this.eventType = eventType; this.eventSource = eventSource; this.key = key; this.value = value; this.overwrite = overwrite; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveStatistic2Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveStatistic2Response {
        public SaveStatistic2Response() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Update", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateSolicit {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public Torsalin.Common.Querying.EntityStateEntry entry;
        public UpdateSolicit() { }
        public UpdateSolicit(Torsalin.Common.Querying.EntityStateEntry entry) { this.entry = entry; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateResponse {
        public UpdateResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ExtendedPropertiesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Data.Linking.Model.Old", ItemName="ExtendedProperties", KeyName="Name", ValueName="ExtendedProperty")]
    public class ExtendedPropertiesDictionary : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsAddedToCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Data.Linking.Model.Old", ItemName="AddedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="AddedObjects")]
    public class ObjectsAddedToCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectList", Namespace="http://schemas.datacontract.org/2004/07/Data.Linking.Model.Old", ItemName="ObjectValue")]
    public class ObjectList : System.Collections.Generic.List<object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsRemovedFromCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Data.Linking.Model.Old", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OriginalValuesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Data.Linking.Model.Old", ItemName="OriginalValues", KeyName="Name", ValueName="OriginalValue")]
    public class OriginalValuesDictionary : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ExtendedPropertiesDictionary1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="ExtendedProperties", KeyName="Name", ValueName="ExtendedProperty")]
    public class ExtendedPropertiesDictionary1 : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsAddedToCollectionProperties1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="AddedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="AddedObjects")]
    public class ObjectsAddedToCollectionProperties1 : System.Collections.Generic.Dictionary<string, ObjectList1> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectList1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="ObjectValue")]
    public class ObjectList1 : System.Collections.Generic.List<object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsRemovedFromCollectionProperties1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties1 : System.Collections.Generic.Dictionary<string, ObjectList1> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OriginalValuesDictionary1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="OriginalValues", KeyName="Name", ValueName="OriginalValue")]
    public class OriginalValuesDictionary1 : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfStatClienteTs54kY1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="StatClient")]
    public class TrackableCollectionOfStatClienteTs54kY1 : System.Collections.Generic.List<Torsalin.Statistic.StatClient> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfStatEventInfoeTs54kY1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="StatEventInfo")]
    public class TrackableCollectionOfStatEventInfoeTs54kY1 : System.Collections.Generic.List<Torsalin.Statistic.StatEventInfo> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AddressChecker", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Net")]
    public class AddressChecker : object, System.Runtime.Serialization.IExtensibleDataObject {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
