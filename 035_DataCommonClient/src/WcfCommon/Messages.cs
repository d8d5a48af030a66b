namespace Data.Common.Client.WcfCommon {
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SubscribeResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SubscribeResponse {
        public SubscribeResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeResponse {
        public UnsubscribeResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeAllResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UnsubscribeAllResponse {
        public UnsubscribeAllResponse() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class NotifyResponse {
        public NotifyResponse() { }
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
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ExtendedPropertiesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="ExtendedProperties", KeyName="Name", ValueName="ExtendedProperty")]
    public class ExtendedPropertiesDictionary : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsAddedToCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="AddedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="AddedObjects")]
    public class ObjectsAddedToCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectList", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="ObjectValue")]
    public class ObjectList : System.Collections.Generic.List<object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsRemovedFromCollectionProperties", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : System.Collections.Generic.Dictionary<string, ObjectList> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OriginalValuesDictionary", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="OriginalValues", KeyName="Name", ValueName="OriginalValue")]
    public class OriginalValuesDictionary : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ExtendedPropertiesDictionary1", Namespace="http://schemas.datacontract.org/2004/07/Data.Common.Model", ItemName="ExtendedProperties", KeyName="Name", ValueName="ExtendedProperty")]
    public class ExtendedPropertiesDictionary1 : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsAddedToCollectionProperties1", Namespace="http://schemas.datacontract.org/2004/07/Data.Common.Model", ItemName="AddedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="AddedObjects")]
    public class ObjectsAddedToCollectionProperties1 : System.Collections.Generic.Dictionary<string, ObjectList1> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectList1", Namespace="http://schemas.datacontract.org/2004/07/Data.Common.Model", ItemName="ObjectValue")]
    public class ObjectList1 : System.Collections.Generic.List<object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ObjectsRemovedFromCollectionProperties1", Namespace="http://schemas.datacontract.org/2004/07/Data.Common.Model", ItemName="DeletedObjectsForProperty", KeyName="CollectionPropertyName", ValueName="DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties1 : System.Collections.Generic.Dictionary<string, ObjectList1> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OriginalValuesDictionary1", Namespace="http://schemas.datacontract.org/2004/07/Data.Common.Model", ItemName="OriginalValues", KeyName="Name", ValueName="OriginalValue")]
    public class OriginalValuesDictionary1 : System.Collections.Generic.Dictionary<string, object> { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="TrackableCollectionOfStatEventInfoeTs54kY1", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Statistic", ItemName="StatEventInfo")]
    public class TrackableCollectionOfStatEventInfoeTs54kY1 : System.Collections.Generic.List<Torsalin.Statistic.StatEventInfo> { }
}
