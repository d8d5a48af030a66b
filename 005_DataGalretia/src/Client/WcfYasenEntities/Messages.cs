namespace Data.Galretia.Client.WcfYasenEntities {
    
    
    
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SendMessageRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public string to;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string from;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)] public string subject;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)] public Torsalin.Common.Querying.TypedObject obj;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)] public string clientId;
        public SendMessageRequest() { }
        public SendMessageRequest(string to, string from, string subject, Torsalin.Common.Querying.TypedObject obj, string clientId) { this.to = to; this.from = from; this.subject = subject; this.obj = obj; this.clientId = clientId; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendMessageResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SendMessageResponse {
        public SendMessageResponse() { }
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetObjectsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetObjectsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SaveObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SaveObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SaveObjectsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((SaveObjectsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public PingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PingResponse Result { get { base.RaiseExceptionIfNecessary(); return ((PingResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SubscribeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SubscribeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SubscribeResponse Result { get { base.RaiseExceptionIfNecessary(); return ((SubscribeResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UnsubscribeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public UnsubscribeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public UnsubscribeResponse Result { get { base.RaiseExceptionIfNecessary(); return ((UnsubscribeResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UnsubscribeAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public UnsubscribeAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public UnsubscribeAllResponse Result { get { base.RaiseExceptionIfNecessary(); return ((UnsubscribeAllResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ValidateObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public ValidateObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public ValidateObjectsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((ValidateObjectsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ProcessObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public ProcessObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public ProcessObjectsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((ProcessObjectsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetDODCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDODCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetDODResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetDODResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetDODViewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDODViewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetDODViewResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetDODViewResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetDODsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDODsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetDODsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetDODsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class NotifyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public NotifyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public NotifyResponse Result { get { base.RaiseExceptionIfNecessary(); return ((NotifyResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetStatisticSourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetStatisticSourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetStatisticSourcesResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetStatisticSourcesResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetStatisticsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetStatisticsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public GetStatisticsResponse Result { get { base.RaiseExceptionIfNecessary(); return ((GetStatisticsResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SaveStatisticCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SaveStatisticCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SaveStatisticResponse Result { get { base.RaiseExceptionIfNecessary(); return ((SaveStatisticResponse)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SaveStatistic2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SaveStatistic2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SaveStatistic2Response Result { get { base.RaiseExceptionIfNecessary(); return ((SaveStatistic2Response)(this.results[0])); } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ExtendedPropertiesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="ExtendedProperties", KeyName="Name", ValueName="ExtendedProperty")]
    public class ExtendedPropertiesDictionary : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsAddedToCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AddedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="AddedObjects")]
    public class ObjectsAddedToCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectList", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="ObjectValue")]
    public class ObjectList : System.Collections.Generic.List<object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsRemovedFromCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OriginalValuesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="OriginalValues", KeyName="Name", ValueName="OriginalValue")]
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
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfALOcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="ALO")]
    public class TrackableCollectionOfALOcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.ALO> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAccessListcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AccessList")]
    public class TrackableCollectionOfAccessListcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.AccessList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAccessListTypecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AccessListType")]
    public class TrackableCollectionOfAccessListTypecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.AccessListType> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAvailabilityAircraftcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AvailabilityAircraft")]
    public class TrackableCollectionOfAvailabilityAircraftcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.AvailabilityAircraft> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAvailabilityPeoplecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AvailabilityPeople")]
    public class TrackableCollectionOfAvailabilityPeoplecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.AvailabilityPeople> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAvailabilityTechniccwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="AvailabilityTechnic")]
    public class TrackableCollectionOfAvailabilityTechniccwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.AvailabilityTechnic> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfAvia_23cwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Avia_23")]
    public class TrackableCollectionOfAvia_23cwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Avia_23> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfBKPOFlightcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="BKPOFlight")]
    public class TrackableCollectionOfBKPOFlightcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.BKPOFlight> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_AbonentcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_Abonent")]
    public class TrackableCollectionOfC_AbonentcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_Abonent> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_AbonentChannelcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_AbonentChannel")]
    public class TrackableCollectionOfC_AbonentChannelcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_AbonentChannel> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_AbonentGroupcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_AbonentGroup")]
    public class TrackableCollectionOfC_AbonentGroupcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_AbonentGroup> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_AbonentRoutingcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_AbonentRouting")]
    public class TrackableCollectionOfC_AbonentRoutingcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_AbonentRouting> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_ChannelSubcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_ChannelSub")]
    public class TrackableCollectionOfC_ChannelSubcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_ChannelSub> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_DataOwnercwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_DataOwner")]
    public class TrackableCollectionOfC_DataOwnercwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_DataOwner> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_FileContentcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_FileContent")]
    public class TrackableCollectionOfC_FileContentcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_FileContent> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_MessagecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_Message")]
    public class TrackableCollectionOfC_MessagecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_Message> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_MessageTypeAbonentcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_MessageTypeAbonent")]
    public class TrackableCollectionOfC_MessageTypeAbonentcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_MessageTypeAbonent> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_QueuecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_Queue")]
    public class TrackableCollectionOfC_QueuecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_Queue> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_QueueChannelcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_QueueChannel")]
    public class TrackableCollectionOfC_QueueChannelcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_QueueChannel> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_QueueInPartcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_QueueInPart")]
    public class TrackableCollectionOfC_QueueInPartcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_QueueInPart> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_QueuePartcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_QueuePart")]
    public class TrackableCollectionOfC_QueuePartcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_QueuePart> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_RecievedDataCopycwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_RecievedDataCopy")]
    public class TrackableCollectionOfC_RecievedDataCopycwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_RecievedDataCopy> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_ServerLoginAbonentcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_ServerLoginAbonent")]
    public class TrackableCollectionOfC_ServerLoginAbonentcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_ServerLoginAbonent> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfC_ServerLoginChannelcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="C_ServerLoginChannel")]
    public class TrackableCollectionOfC_ServerLoginChannelcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.C_ServerLoginChannel> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfDinLScwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="DinLS")]
    public class TrackableCollectionOfDinLScwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.DinLS> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfDinRadiogramcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="DinRadiogram")]
    public class TrackableCollectionOfDinRadiogramcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.DinRadiogram> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfDinamikacwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Dinamika")]
    public class TrackableCollectionOfDinamikacwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Dinamika> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfDinamikaKvartalcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="DinamikaKvartal")]
    public class TrackableCollectionOfDinamikaKvartalcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.DinamikaKvartal> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfDolgcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Dolg")]
    public class TrackableCollectionOfDolgcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Dolg> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfEmergencyAffectcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="EmergencyAffect")]
    public class TrackableCollectionOfEmergencyAffectcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.EmergencyAffect> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfEmergencyDistrictcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="EmergencyDistrict")]
    public class TrackableCollectionOfEmergencyDistrictcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.EmergencyDistrict> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfEmergencyInfocwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="EmergencyInfo")]
    public class TrackableCollectionOfEmergencyInfocwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.EmergencyInfo> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFireForecastcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FireForecast")]
    public class TrackableCollectionOfFireForecastcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FireForecast> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFireForecastIterationcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FireForecastIteration")]
    public class TrackableCollectionOfFireForecastIterationcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FireForecastIteration> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFireHazardcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FireHazard")]
    public class TrackableCollectionOfFireHazardcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FireHazard> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFireLiabilitycwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FireLiability")]
    public class TrackableCollectionOfFireLiabilitycwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FireLiability> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFirePreventioncwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FirePrevention")]
    public class TrackableCollectionOfFirePreventioncwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FirePrevention> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFirescwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Fires")]
    public class TrackableCollectionOfFirescwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Fires> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFlightLogcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FlightLog")]
    public class TrackableCollectionOfFlightLogcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FlightLog> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFlightLogLandingPointcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FlightLogLandingPoint")]
    public class TrackableCollectionOfFlightLogLandingPointcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FlightLogLandingPoint> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfFlightLogWorkPlancwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="FlightLogWorkPlan")]
    public class TrackableCollectionOfFlightLogWorkPlancwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.FlightLogWorkPlan> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfISDMFirecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="ISDMFire")]
    public class TrackableCollectionOfISDMFirecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.ISDMFire> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfIncomingMessageLogcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="IncomingMessageLog")]
    public class TrackableCollectionOfIncomingMessageLogcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.IncomingMessageLog> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfLeaseholderLeaseTypecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="LeaseholderLeaseType")]
    public class TrackableCollectionOfLeaseholderLeaseTypecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.LeaseholderLeaseType> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfLeshozcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Leshoz")]
    public class TrackableCollectionOfLeshozcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Leshoz> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfLeshozPartRNKcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="LeshozPartRNK")]
    public class TrackableCollectionOfLeshozPartRNKcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.LeshozPartRNK> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNaletcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Nalet")]
    public class TrackableCollectionOfNaletcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Nalet> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNaletGruppacwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="NaletGruppa")]
    public class TrackableCollectionOfNaletGruppacwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.NaletGruppa> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNaletLichcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="NaletLich")]
    public class TrackableCollectionOfNaletLichcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.NaletLich> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNaletOsmotrcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="NaletOsmotr")]
    public class TrackableCollectionOfNaletOsmotrcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.NaletOsmotr> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNaletWorkcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="NaletWork")]
    public class TrackableCollectionOfNaletWorkcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.NaletWork> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNotificationcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Notification")]
    public class TrackableCollectionOfNotificationcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Notification> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNotification2UsercwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Notification2User")]
    public class TrackableCollectionOfNotification2UsercwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Notification2User> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfNotificationGroupcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="NotificationGroup")]
    public class TrackableCollectionOfNotificationGroupcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.NotificationGroup> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfOkatokcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Okatok")]
    public class TrackableCollectionOfOkatokcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Okatok> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfPeopleTypecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="PeopleType")]
    public class TrackableCollectionOfPeopleTypecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.PeopleType> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfPeopleWorkcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="PeopleWork")]
    public class TrackableCollectionOfPeopleWorkcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.PeopleWork> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfRoute2PointcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Route2Point")]
    public class TrackableCollectionOfRoute2PointcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Route2Point> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfRouteSegmentcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="RouteSegment")]
    public class TrackableCollectionOfRouteSegmentcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.RouteSegment> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfStavkaNaletcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="StavkaNalet")]
    public class TrackableCollectionOfStavkaNaletcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.StavkaNalet> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTechnicTypecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TechnicType")]
    public class TrackableCollectionOfTechnicTypecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TechnicType> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTechnicWorkcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TechnicWork")]
    public class TrackableCollectionOfTechnicWorkcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TechnicWork> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTempDatacwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TempData")]
    public class TrackableCollectionOfTempDatacwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TempData> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTercwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Ter")]
    public class TrackableCollectionOfTercwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Ter> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTer1cwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="Ter1")]
    public class TrackableCollectionOfTer1cwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.Ter1> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTklFlightAreacwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TklFlightArea")]
    public class TrackableCollectionOfTklFlightAreacwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TklFlightArea> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTklParticipantcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TklParticipant")]
    public class TrackableCollectionOfTklParticipantcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TklParticipant> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfTklStagecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="TklStage")]
    public class TrackableCollectionOfTklStagecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.TklStage> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfUsercwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="User")]
    public class TrackableCollectionOfUsercwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.User> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfUserGroupcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="UserGroup")]
    public class TrackableCollectionOfUserGroupcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.UserGroup> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfVScwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="VS")]
    public class TrackableCollectionOfVScwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.VS> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfVSCostByTypecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="VSCostByType")]
    public class TrackableCollectionOfVSCostByTypecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.VSCostByType> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfavia_21_MonthcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="avia_21_Month")]
    public class TrackableCollectionOfavia_21_MonthcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.avia_21_Month> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfavia_21_daycwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="avia_21_day")]
    public class TrackableCollectionOfavia_21_daycwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.avia_21_day> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfavia_22_DinamikacwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="avia_22_Dinamika")]
    public class TrackableCollectionOfavia_22_DinamikacwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.avia_22_Dinamika> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfavia_22_KrupFirecwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="avia_22_KrupFire")]
    public class TrackableCollectionOfavia_22_KrupFirecwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.avia_22_KrupFire> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfgpsEventcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="gpsEvent")]
    public class TrackableCollectionOfgpsEventcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.gpsEvent> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfgpsPointcwrMCLXh", Namespace="http://schemas.datacontract.org/2004/07/Data.Galretia.Model.Old", ItemName="gpsPoint")]
    public class TrackableCollectionOfgpsPointcwrMCLXh : System.Collections.Generic.List<Data.Galretia.Model.Old.gpsPoint> { }
    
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
