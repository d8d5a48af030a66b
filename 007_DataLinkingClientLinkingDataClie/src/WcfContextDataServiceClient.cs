namespace Data.Linking.Client.LinkingDataClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WcfContextDataServiceClient : System.ServiceModel.DuplexClientBase<IWcfContextDataService>, IWcfContextDataService {
        
        public WcfContextDataServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public WcfContextDataServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public WcfContextDataServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public WcfContextDataServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public WcfContextDataServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public GetObjectsResponse GetObjects(GetObjectsRequest request) { return base.Channel.GetObjects(request); }
        public System.IAsyncResult BeginGetObjects(GetObjectsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetObjects(request, callback, asyncState); }
        public GetObjectsResponse EndGetObjects(System.IAsyncResult result) { return base.Channel.EndGetObjects(result); }
        
        public SaveObjectsResponse SaveObjects(SaveObjectsRequest request) { return base.Channel.SaveObjects(request); }
        public System.IAsyncResult BeginSaveObjects(SaveObjectsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginSaveObjects(request, callback, asyncState); }
        public SaveObjectsResponse EndSaveObjects(System.IAsyncResult result) { return base.Channel.EndSaveObjects(result); }
        
        public PingResponse Ping(PingRequest request) { return base.Channel.Ping(request); }
        public System.IAsyncResult BeginPing(PingRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginPing(request, callback, asyncState); }
        public PingResponse EndPing(System.IAsyncResult result) { return base.Channel.EndPing(result); }
        
        public SubscribeResponse Subscribe(SubscribeRequest request) { return base.Channel.Subscribe(request); }
        public System.IAsyncResult BeginSubscribe(SubscribeRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginSubscribe(request, callback, asyncState); }
        public SubscribeResponse EndSubscribe(System.IAsyncResult result) { return base.Channel.EndSubscribe(result); }
        
        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request) { return base.Channel.Unsubscribe(request); }
        public System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginUnsubscribe(request, callback, asyncState); }
        public UnsubscribeResponse EndUnsubscribe(System.IAsyncResult result) { return base.Channel.EndUnsubscribe(result); }
        
        public UnsubscribeAllResponse UnsubscribeAll(UnsubscribeAllRequest request) { return base.Channel.UnsubscribeAll(request); }
        public System.IAsyncResult BeginUnsubscribeAll(UnsubscribeAllRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginUnsubscribeAll(request, callback, asyncState); }
        public UnsubscribeAllResponse EndUnsubscribeAll(System.IAsyncResult result) { return base.Channel.EndUnsubscribeAll(result); }
        
        public ValidateObjectsResponse ValidateObjects(ValidateObjectsRequest request) { return base.Channel.ValidateObjects(request); }
        public System.IAsyncResult BeginValidateObjects(ValidateObjectsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginValidateObjects(request, callback, asyncState); }
        public ValidateObjectsResponse EndValidateObjects(System.IAsyncResult result) { return base.Channel.EndValidateObjects(result); }
        
        public ProcessObjectsResponse ProcessObjects(ProcessObjectsRequest request) { return base.Channel.ProcessObjects(request); }
        public System.IAsyncResult BeginProcessObjects(ProcessObjectsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginProcessObjects(request, callback, asyncState); }
        public ProcessObjectsResponse EndProcessObjects(System.IAsyncResult result) { return base.Channel.EndProcessObjects(result); }
        
        public GetDODResponse GetDOD(GetDODRequest request) { return base.Channel.GetDOD(request); }
        public System.IAsyncResult BeginGetDOD(GetDODRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetDOD(request, callback, asyncState); }
        public GetDODResponse EndGetDOD(System.IAsyncResult result) { return base.Channel.EndGetDOD(result); }
        
        public GetDODViewResponse GetDODView(GetDODViewRequest request) { return base.Channel.GetDODView(request); }
        public System.IAsyncResult BeginGetDODView(GetDODViewRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetDODView(request, callback, asyncState); }
        public GetDODViewResponse EndGetDODView(System.IAsyncResult result) { return base.Channel.EndGetDODView(result); }
        
        public GetResponse Get(GetRequest request) { return base.Channel.Get(request); }
        public System.IAsyncResult BeginGet(GetRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGet(request, callback, asyncState); }
        public GetResponse EndGet(System.IAsyncResult result) { return base.Channel.EndGet(result); }
        
        public GetDODsResponse GetDODs(GetDODsRequest request) { return base.Channel.GetDODs(request); }
        public System.IAsyncResult BeginGetDODs(GetDODsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetDODs(request, callback, asyncState); }
        public GetDODsResponse EndGetDODs(System.IAsyncResult result) { return base.Channel.EndGetDODs(result); }
        
        public NotifyResponse Notify(NotifyRequest request) { return base.Channel.Notify(request); }
        public System.IAsyncResult BeginNotify(NotifyRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginNotify(request, callback, asyncState); }
        public NotifyResponse EndNotify(System.IAsyncResult result) { return base.Channel.EndNotify(result); }
        
        public GetStatisticSourcesResponse GetStatisticSources(GetStatisticSourcesRequest request) { return base.Channel.GetStatisticSources(request); }
        public System.IAsyncResult BeginGetStatisticSources(GetStatisticSourcesRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetStatisticSources(request, callback, asyncState); }
        public GetStatisticSourcesResponse EndGetStatisticSources(System.IAsyncResult result) { return base.Channel.EndGetStatisticSources(result); }
        
        public GetStatisticsResponse GetStatistics(GetStatisticsRequest request) { return base.Channel.GetStatistics(request); }
        public System.IAsyncResult BeginGetStatistics(GetStatisticsRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginGetStatistics(request, callback, asyncState); }
        public GetStatisticsResponse EndGetStatistics(System.IAsyncResult result) { return base.Channel.EndGetStatistics(result); }
        
        public SaveStatisticResponse SaveStatistic(SaveStatisticRequest request) { return base.Channel.SaveStatistic(request); }
        public System.IAsyncResult BeginSaveStatistic(SaveStatisticRequest request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginSaveStatistic(request, callback, asyncState); }
        public SaveStatisticResponse EndSaveStatistic(System.IAsyncResult result) { return base.Channel.EndSaveStatistic(result); }
        
        public SaveStatistic2Response SaveStatistic2(SaveStatistic2Request request) { return base.Channel.SaveStatistic2(request); }
        public System.IAsyncResult BeginSaveStatistic2(SaveStatistic2Request request, System.AsyncCallback callback, object asyncState) { return base.Channel.BeginSaveStatistic2(request, callback, asyncState); }
        public SaveStatistic2Response EndSaveStatistic2(System.IAsyncResult result) { return base.Channel.EndSaveStatistic2(result); }
        
    }
}
