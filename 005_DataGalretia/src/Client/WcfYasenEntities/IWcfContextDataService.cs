namespace Data.Galretia.Client.WcfYasenEntities {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WcfYasenEntities.IWcfContextDataService", CallbackContract=typeof(IWcfContextDataServiceCallback))]
    [System.ServiceModel.ServiceKnownTypeAttribute("GetKnownTypes", typeof(WcfContextDataServiceKnownTypes))]
    public interface IWcfContextDataService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/GetObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetObjectsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetObjectsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetObjectsResponse GetObjects(GetObjectsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/GetObjectsResponse")]
        System.IAsyncResult BeginGetObjects(GetObjectsRequest request, System.AsyncCallback callback, object asyncState);
        GetObjectsResponse EndGetObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/SaveObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ValidateFault), Action="http://tempuri.org/IWcfContextDataService/SaveObjectsValidateFaultFault", Name="ValidateFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/SaveObjectsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/SaveObjectsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        SaveObjectsResponse SaveObjects(SaveObjectsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/SaveObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveObjectsResponse")]
        System.IAsyncResult BeginSaveObjects(SaveObjectsRequest request, System.AsyncCallback callback, object asyncState);
        SaveObjectsResponse EndSaveObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/Ping", ReplyAction="http://tempuri.org/IWcfContextDataService/PingResponse")]
        PingResponse Ping(PingRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/Ping", ReplyAction="http://tempuri.org/IWcfContextDataService/PingResponse")]
        System.IAsyncResult BeginPing(PingRequest request, System.AsyncCallback callback, object asyncState);
        PingResponse EndPing(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/Subscribe", ReplyAction="http://tempuri.org/IWcfContextDataService/SubscribeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/SubscribeAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/SubscribeServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        SubscribeResponse Subscribe(SubscribeRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/Subscribe", ReplyAction="http://tempuri.org/IWcfContextDataService/SubscribeResponse")]
        System.IAsyncResult BeginSubscribe(SubscribeRequest request, System.AsyncCallback callback, object asyncState);
        SubscribeResponse EndSubscribe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/Unsubscribe", ReplyAction="http://tempuri.org/IWcfContextDataService/UnsubscribeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/UnsubscribeAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/UnsubscribeServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        UnsubscribeResponse Unsubscribe(UnsubscribeRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/Unsubscribe", ReplyAction="http://tempuri.org/IWcfContextDataService/UnsubscribeResponse")]
        System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);
        UnsubscribeResponse EndUnsubscribe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/UnsubscribeAll", ReplyAction="http://tempuri.org/IWcfContextDataService/UnsubscribeAllResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/UnsubscribeAllAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/UnsubscribeAllServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        UnsubscribeAllResponse UnsubscribeAll(UnsubscribeAllRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/UnsubscribeAll", ReplyAction="http://tempuri.org/IWcfContextDataService/UnsubscribeAllResponse")]
        System.IAsyncResult BeginUnsubscribeAll(UnsubscribeAllRequest request, System.AsyncCallback callback, object asyncState);
        UnsubscribeAllResponse EndUnsubscribeAll(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/ValidateObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/ValidateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ValidateFault), Action="http://tempuri.org/IWcfContextDataService/ValidateObjectsValidateFaultFault", Name="ValidateFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/ValidateObjectsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/ValidateObjectsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        ValidateObjectsResponse ValidateObjects(ValidateObjectsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/ValidateObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/ValidateObjectsResponse")]
        System.IAsyncResult BeginValidateObjects(ValidateObjectsRequest request, System.AsyncCallback callback, object asyncState);
        ValidateObjectsResponse EndValidateObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/ProcessObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/ProcessObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ValidateFault), Action="http://tempuri.org/IWcfContextDataService/ProcessObjectsValidateFaultFault", Name="ValidateFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/ProcessObjectsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/ProcessObjectsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        ProcessObjectsResponse ProcessObjects(ProcessObjectsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/ProcessObjects", ReplyAction="http://tempuri.org/IWcfContextDataService/ProcessObjectsResponse")]
        System.IAsyncResult BeginProcessObjects(ProcessObjectsRequest request, System.AsyncCallback callback, object asyncState);
        ProcessObjectsResponse EndProcessObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetDOD", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetDODAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetDODServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetDODResponse GetDOD(GetDODRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetDOD", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODResponse")]
        System.IAsyncResult BeginGetDOD(GetDODRequest request, System.AsyncCallback callback, object asyncState);
        GetDODResponse EndGetDOD(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetDODView", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetDODViewAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetDODViewServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetDODViewResponse GetDODView(GetDODViewRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetDODView", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODViewResponse")]
        System.IAsyncResult BeginGetDODView(GetDODViewRequest request, System.AsyncCallback callback, object asyncState);
        GetDODViewResponse EndGetDODView(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/Get", ReplyAction="http://tempuri.org/IWcfContextDataService/GetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetResponse Get(GetRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/Get", ReplyAction="http://tempuri.org/IWcfContextDataService/GetResponse")]
        System.IAsyncResult BeginGet(GetRequest request, System.AsyncCallback callback, object asyncState);
        GetResponse EndGet(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetDODs", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetDODsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetDODsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetDODsResponse GetDODs(GetDODsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetDODs", ReplyAction="http://tempuri.org/IWcfContextDataService/GetDODsResponse")]
        System.IAsyncResult BeginGetDODs(GetDODsRequest request, System.AsyncCallback callback, object asyncState);
        GetDODsResponse EndGetDODs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/Notify", ReplyAction="http://tempuri.org/IWcfContextDataService/NotifyResponse")]
        NotifyResponse Notify(NotifyRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/Notify", ReplyAction="http://tempuri.org/IWcfContextDataService/NotifyResponse")]
        System.IAsyncResult BeginNotify(NotifyRequest request, System.AsyncCallback callback, object asyncState);
        NotifyResponse EndNotify(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/SendMessage", ReplyAction="http://tempuri.org/IWcfContextDataService/SendMessageResponse")]
        SendMessageResponse SendMessage(SendMessageRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/SendMessage", ReplyAction="http://tempuri.org/IWcfContextDataService/SendMessageResponse")]
        System.IAsyncResult BeginSendMessage(SendMessageRequest request, System.AsyncCallback callback, object asyncState);
        SendMessageResponse EndSendMessage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetStatisticSources", ReplyAction="http://tempuri.org/IWcfContextDataService/GetStatisticSourcesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetStatisticSourcesAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetStatisticSourcesServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetStatisticSourcesResponse GetStatisticSources(GetStatisticSourcesRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetStatisticSources", ReplyAction="http://tempuri.org/IWcfContextDataService/GetStatisticSourcesResponse")]
        System.IAsyncResult BeginGetStatisticSources(GetStatisticSourcesRequest request, System.AsyncCallback callback, object asyncState);
        GetStatisticSourcesResponse EndGetStatisticSources(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/GetStatistics", ReplyAction="http://tempuri.org/IWcfContextDataService/GetStatisticsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/GetStatisticsAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/GetStatisticsServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        GetStatisticsResponse GetStatistics(GetStatisticsRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/GetStatistics", ReplyAction="http://tempuri.org/IWcfContextDataService/GetStatisticsResponse")]
        System.IAsyncResult BeginGetStatistics(GetStatisticsRequest request, System.AsyncCallback callback, object asyncState);
        GetStatisticsResponse EndGetStatistics(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/SaveStatistic", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveStatisticResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/SaveStatisticAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/SaveStatisticServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        SaveStatisticResponse SaveStatistic(SaveStatisticRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/SaveStatistic", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveStatisticResponse")]
        System.IAsyncResult BeginSaveStatistic(SaveStatisticRequest request, System.AsyncCallback callback, object asyncState);
        SaveStatisticResponse EndSaveStatistic(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfContextDataService/SaveStatistic2", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveStatistic2Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfContextDataService/SaveStatistic2AuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.ServerContextFault), Action="http://tempuri.org/IWcfContextDataService/SaveStatistic2ServerContextFaultFault", Name="ServerContextFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        SaveStatistic2Response SaveStatistic2(SaveStatistic2Request request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfContextDataService/SaveStatistic2", ReplyAction="http://tempuri.org/IWcfContextDataService/SaveStatistic2Response")]
        System.IAsyncResult BeginSaveStatistic2(SaveStatistic2Request request, System.AsyncCallback callback, object asyncState);
        SaveStatistic2Response EndSaveStatistic2(System.IAsyncResult result);
    }
    
    /// <summary>
    /// The types the service may send where its operations declare object: the same list the
    /// callback contract declares on Update.
    /// </summary>
    public static class WcfContextDataServiceKnownTypes {
        
        public static System.Collections.Generic.IEnumerable<System.Type> GetKnownTypes(System.Reflection.ICustomAttributeProvider provider) {
            foreach (System.ServiceModel.ServiceKnownTypeAttribute attribute in typeof(IWcfContextDataServiceCallback).GetMethod("Update").GetCustomAttributes(typeof(System.ServiceModel.ServiceKnownTypeAttribute), false)) {
                yield return attribute.Type;
            }
        }
    }
}
