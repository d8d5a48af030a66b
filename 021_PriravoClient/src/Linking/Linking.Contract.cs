namespace Priravo.Client.Linking {
    
    // Клиентский контракт сервиса связи (ILinkingService сервера), по которому работает LinkingServiceClient.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ILinkingService")]
    public interface ILinkingService {
        
        [System.ServiceModel.OperationContractAttribute()]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState);
        
        void EndPing(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        void AcceptTempData(string id);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true)]
        void SendData(int Source, int Dest, object Obj, string Key);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true)]
        System.IAsyncResult BeginSendData(int Source, int Dest, object Obj, string Key, System.AsyncCallback callback, object asyncState);
        
        void EndSendData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true)]
        void SendDataByQueueId(string QueueId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true)]
        System.IAsyncResult BeginSendDataByQueueId(string QueueId, System.AsyncCallback callback, object asyncState);
        
        void EndSendDataByQueueId(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        Priravo.Common.Linking.Model.WcfLinkingAuthResult Authenticate(string UserId, string AbonentNumber);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAuthenticate(string UserId, string AbonentNumber, System.AsyncCallback callback, object asyncState);
        
        Priravo.Common.Linking.Model.WcfLinkingAuthResult EndAuthenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        Priravo.Common.Linking.Model.WcfLinkingAuthResult ForceAuthenticateAs(string UserId, string AbonentNumberId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginForceAuthenticateAs(string UserId, string AbonentNumberId, System.AsyncCallback callback, object asyncState);
        
        Priravo.Common.Linking.Model.WcfLinkingAuthResult EndForceAuthenticateAs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        void Init();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginInit(System.AsyncCallback callback, object asyncState);
        
        void EndInit(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool DisconnectAbonent(string abonId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDisconnectAbonent(string abonId, System.AsyncCallback callback, object asyncState);
        
        bool EndDisconnectAbonent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        void InteruptOperation(int ChannelId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginInteruptOperation(int ChannelId, System.AsyncCallback callback, object asyncState);
        
        void EndInteruptOperation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        void TestConnection(string[] abonsId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginTestConnection(string[] abonsId, System.AsyncCallback callback, object asyncState);
        
        void EndTestConnection(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> GetUnreadData();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetUnreadData(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> EndGetUnreadData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        void RefreshChannelInfo(int channelId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRefreshChannelInfo(int channelId, System.AsyncCallback callback, object asyncState);
        
        void EndRefreshChannelInfo(System.IAsyncResult result);
    }
}
