namespace Priravo.Client.Linking {
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AuthenticateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public AuthenticateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Priravo.Common.Linking.Model.WcfLinkingAuthResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ForceAuthenticateAsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ForceAuthenticateAsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Priravo.Common.Linking.Model.WcfLinkingAuthResult)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetUnreadDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetUnreadDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel>)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LinkingServiceClient : System.ServiceModel.ClientBase<ILinkingService>, ILinkingService {
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginPingDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndPingDelegate;
        
        private System.Threading.SendOrPostCallback onPingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginSendDataDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndSendDataDelegate;
        
        private System.Threading.SendOrPostCallback onSendDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginSendDataByQueueIdDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndSendDataByQueueIdDelegate;
        
        private System.Threading.SendOrPostCallback onSendDataByQueueIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginAuthenticateDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndAuthenticateDelegate;
        
        private System.Threading.SendOrPostCallback onAuthenticateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginForceAuthenticateAsDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndForceAuthenticateAsDelegate;
        
        private System.Threading.SendOrPostCallback onForceAuthenticateAsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginInitDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndInitDelegate;
        
        private System.Threading.SendOrPostCallback onInitCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginInteruptOperationDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndInteruptOperationDelegate;
        
        private System.Threading.SendOrPostCallback onInteruptOperationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginGetUnreadDataDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndGetUnreadDataDelegate;
        
        private System.Threading.SendOrPostCallback onGetUnreadDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate onBeginRefreshChannelInfoDelegate;
        
        private System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate onEndRefreshChannelInfoDelegate;
        
        private System.Threading.SendOrPostCallback onRefreshChannelInfoCompletedDelegate;
        
        public LinkingServiceClient() {
        }
        
        public LinkingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LinkingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LinkingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LinkingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PingCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendDataCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendDataByQueueIdCompleted;
        
        public event System.EventHandler<AuthenticateCompletedEventArgs> AuthenticateCompleted;
        
        public event System.EventHandler<ForceAuthenticateAsCompletedEventArgs> ForceAuthenticateAsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InitCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InteruptOperationCompleted;
        
        public event System.EventHandler<GetUnreadDataCompletedEventArgs> GetUnreadDataCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RefreshChannelInfoCompleted;
        
        public void Ping() {
            base.Channel.Ping();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPing(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPing(System.IAsyncResult result) {
            base.Channel.EndPing(result);
        }
        
        private System.IAsyncResult OnBeginPing(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginPing(callback, asyncState);
        }
        
        private object[] OnEndPing(System.IAsyncResult result) {
            this.EndPing(result);
            return null;
        }
        
        private void OnPingCompleted(object state) {
            if ((this.PingCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.PingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PingAsync() {
            this.PingAsync(null);
        }
        
        public void PingAsync(object userState) {
            if ((this.onBeginPingDelegate == null)) {
                this.onBeginPingDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginPing);
            }
            if ((this.onEndPingDelegate == null)) {
                this.onEndPingDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndPing);
            }
            if ((this.onPingCompletedDelegate == null)) {
                this.onPingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingCompleted);
            }
            base.InvokeAsync(this.onBeginPingDelegate, null, this.onEndPingDelegate, this.onPingCompletedDelegate, userState);
        }
        
        public void SendData(int Source, int Dest, object Obj, string Key) {
            base.Channel.SendData(Source, Dest, Obj, Key);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendData(int Source, int Dest, object Obj, string Key, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendData(Source, Dest, Obj, Key, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSendData(System.IAsyncResult result) {
            base.Channel.EndSendData(result);
        }
        
        private System.IAsyncResult OnBeginSendData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Source = ((int)(inValues[0]));
            int Dest = ((int)(inValues[1]));
            object Obj = ((object)(inValues[2]));
            string Key = ((string)(inValues[3]));
            return this.BeginSendData(Source, Dest, Obj, Key, callback, asyncState);
        }
        
        private object[] OnEndSendData(System.IAsyncResult result) {
            this.EndSendData(result);
            return null;
        }
        
        private void OnSendDataCompleted(object state) {
            if ((this.SendDataCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.SendDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendDataAsync(int Source, int Dest, object Obj, string Key) {
            this.SendDataAsync(Source, Dest, Obj, Key, null);
        }
        
        public void SendDataAsync(int Source, int Dest, object Obj, string Key, object userState) {
            if ((this.onBeginSendDataDelegate == null)) {
                this.onBeginSendDataDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginSendData);
            }
            if ((this.onEndSendDataDelegate == null)) {
                this.onEndSendDataDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndSendData);
            }
            if ((this.onSendDataCompletedDelegate == null)) {
                this.onSendDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendDataCompleted);
            }
            base.InvokeAsync(this.onBeginSendDataDelegate, new object[] {
                        Source,
                        Dest,
                        Obj,
                        Key}, this.onEndSendDataDelegate, this.onSendDataCompletedDelegate, userState);
        }
        
        public void SendDataByQueueId(string QueueId) {
            base.Channel.SendDataByQueueId(QueueId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendDataByQueueId(string QueueId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendDataByQueueId(QueueId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSendDataByQueueId(System.IAsyncResult result) {
            base.Channel.EndSendDataByQueueId(result);
        }
        
        private System.IAsyncResult OnBeginSendDataByQueueId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string QueueId = ((string)(inValues[0]));
            return this.BeginSendDataByQueueId(QueueId, callback, asyncState);
        }
        
        private object[] OnEndSendDataByQueueId(System.IAsyncResult result) {
            this.EndSendDataByQueueId(result);
            return null;
        }
        
        private void OnSendDataByQueueIdCompleted(object state) {
            if ((this.SendDataByQueueIdCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.SendDataByQueueIdCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendDataByQueueIdAsync(string QueueId) {
            this.SendDataByQueueIdAsync(QueueId, null);
        }
        
        public void SendDataByQueueIdAsync(string QueueId, object userState) {
            if ((this.onBeginSendDataByQueueIdDelegate == null)) {
                this.onBeginSendDataByQueueIdDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginSendDataByQueueId);
            }
            if ((this.onEndSendDataByQueueIdDelegate == null)) {
                this.onEndSendDataByQueueIdDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndSendDataByQueueId);
            }
            if ((this.onSendDataByQueueIdCompletedDelegate == null)) {
                this.onSendDataByQueueIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendDataByQueueIdCompleted);
            }
            base.InvokeAsync(this.onBeginSendDataByQueueIdDelegate, new object[] {
                        QueueId}, this.onEndSendDataByQueueIdDelegate, this.onSendDataByQueueIdCompletedDelegate, userState);
        }
        
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult Authenticate(string UserId, string AbonentNumber) {
            return base.Channel.Authenticate(UserId, AbonentNumber);
        }
        
        public void AcceptTempData(string id) {
            base.Channel.AcceptTempData(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAuthenticate(string UserId, string AbonentNumber, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticate(UserId, AbonentNumber, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult EndAuthenticate(System.IAsyncResult result) {
            return base.Channel.EndAuthenticate(result);
        }
        
        private System.IAsyncResult OnBeginAuthenticate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string UserId = ((string)(inValues[0]));
            string AbonentNumber = ((string)(inValues[1]));
            return this.BeginAuthenticate(UserId, AbonentNumber, callback, asyncState);
        }
        
        private object[] OnEndAuthenticate(System.IAsyncResult result) {
            Priravo.Common.Linking.Model.WcfLinkingAuthResult retVal = this.EndAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAuthenticateCompleted(object state) {
            if ((this.AuthenticateCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.AuthenticateCompleted(this, new AuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AuthenticateAsync(string UserId, string AbonentNumber) {
            this.AuthenticateAsync(UserId, AbonentNumber, null);
        }
        
        public void AuthenticateAsync(string UserId, string AbonentNumber, object userState) {
            if ((this.onBeginAuthenticateDelegate == null)) {
                this.onBeginAuthenticateDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginAuthenticate);
            }
            if ((this.onEndAuthenticateDelegate == null)) {
                this.onEndAuthenticateDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndAuthenticate);
            }
            if ((this.onAuthenticateCompletedDelegate == null)) {
                this.onAuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginAuthenticateDelegate, new object[] {
                        UserId,
                        AbonentNumber}, this.onEndAuthenticateDelegate, this.onAuthenticateCompletedDelegate, userState);
        }
        
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult ForceAuthenticateAs(string UserId, string AbonentNumberId) {
            return base.Channel.ForceAuthenticateAs(UserId, AbonentNumberId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginForceAuthenticateAs(string UserId, string AbonentNumberId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginForceAuthenticateAs(UserId, AbonentNumberId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Priravo.Common.Linking.Model.WcfLinkingAuthResult EndForceAuthenticateAs(System.IAsyncResult result) {
            return base.Channel.EndForceAuthenticateAs(result);
        }
        
        private System.IAsyncResult OnBeginForceAuthenticateAs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string UserId = ((string)(inValues[0]));
            string AbonentNumberId = ((string)(inValues[1]));
            return this.BeginForceAuthenticateAs(UserId, AbonentNumberId, callback, asyncState);
        }
        
        private object[] OnEndForceAuthenticateAs(System.IAsyncResult result) {
            Priravo.Common.Linking.Model.WcfLinkingAuthResult retVal = this.EndForceAuthenticateAs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnForceAuthenticateAsCompleted(object state) {
            if ((this.ForceAuthenticateAsCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.ForceAuthenticateAsCompleted(this, new ForceAuthenticateAsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ForceAuthenticateAsAsync(string UserId, string AbonentNumberId) {
            this.ForceAuthenticateAsAsync(UserId, AbonentNumberId, null);
        }
        
        public void ForceAuthenticateAsAsync(string UserId, string AbonentNumberId, object userState) {
            if ((this.onBeginForceAuthenticateAsDelegate == null)) {
                this.onBeginForceAuthenticateAsDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginForceAuthenticateAs);
            }
            if ((this.onEndForceAuthenticateAsDelegate == null)) {
                this.onEndForceAuthenticateAsDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndForceAuthenticateAs);
            }
            if ((this.onForceAuthenticateAsCompletedDelegate == null)) {
                this.onForceAuthenticateAsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnForceAuthenticateAsCompleted);
            }
            base.InvokeAsync(this.onBeginForceAuthenticateAsDelegate, new object[] {
                        UserId,
                        AbonentNumberId}, this.onEndForceAuthenticateAsDelegate, this.onForceAuthenticateAsCompletedDelegate, userState);
        }
        
        public void Init() {
            base.Channel.Init();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInit(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInit(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndInit(System.IAsyncResult result) {
            base.Channel.EndInit(result);
        }
        
        private System.IAsyncResult OnBeginInit(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginInit(callback, asyncState);
        }
        
        private object[] OnEndInit(System.IAsyncResult result) {
            this.EndInit(result);
            return null;
        }
        
        private void OnInitCompleted(object state) {
            if ((this.InitCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.InitCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InitAsync() {
            this.InitAsync(null);
        }
        
        public void InitAsync(object userState) {
            if ((this.onBeginInitDelegate == null)) {
                this.onBeginInitDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginInit);
            }
            if ((this.onEndInitDelegate == null)) {
                this.onEndInitDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndInit);
            }
            if ((this.onInitCompletedDelegate == null)) {
                this.onInitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInitCompleted);
            }
            base.InvokeAsync(this.onBeginInitDelegate, null, this.onEndInitDelegate, this.onInitCompletedDelegate, userState);
        }
        
        public bool DisconnectAbonent(string abonId) {
            return base.Channel.DisconnectAbonent(abonId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisconnectAbonent(string abonId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisconnectAbonent(abonId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDisconnectAbonent(System.IAsyncResult result) {
            return base.Channel.EndDisconnectAbonent(result);
        }
        
        public void InteruptOperation(int ChannelId) {
            base.Channel.InteruptOperation(ChannelId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInteruptOperation(int ChannelId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInteruptOperation(ChannelId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndInteruptOperation(System.IAsyncResult result) {
            base.Channel.EndInteruptOperation(result);
        }
        
        public void TestConnection(string[] abonsId) {
            base.Channel.TestConnection(abonsId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTestConnection(string[] abonsId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestConnection(abonsId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndTestConnection(System.IAsyncResult result) {
            base.Channel.EndTestConnection(result);
        }
        
        private System.IAsyncResult OnBeginInteruptOperation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int ChannelId = ((int)(inValues[0]));
            return this.BeginInteruptOperation(ChannelId, callback, asyncState);
        }
        
        private object[] OnEndInteruptOperation(System.IAsyncResult result) {
            this.EndInteruptOperation(result);
            return null;
        }
        
        private void OnInteruptOperationCompleted(object state) {
            if ((this.InteruptOperationCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.InteruptOperationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InteruptOperationAsync(int ChannelId) {
            this.InteruptOperationAsync(ChannelId, null);
        }
        
        public void InteruptOperationAsync(int ChannelId, object userState) {
            if ((this.onBeginInteruptOperationDelegate == null)) {
                this.onBeginInteruptOperationDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginInteruptOperation);
            }
            if ((this.onEndInteruptOperationDelegate == null)) {
                this.onEndInteruptOperationDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndInteruptOperation);
            }
            if ((this.onInteruptOperationCompletedDelegate == null)) {
                this.onInteruptOperationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInteruptOperationCompleted);
            }
            base.InvokeAsync(this.onBeginInteruptOperationDelegate, new object[] {
                        ChannelId}, this.onEndInteruptOperationDelegate, this.onInteruptOperationCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> GetUnreadData() {
            return base.Channel.GetUnreadData();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUnreadData(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUnreadData(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> EndGetUnreadData(System.IAsyncResult result) {
            return base.Channel.EndGetUnreadData(result);
        }
        
        private System.IAsyncResult OnBeginGetUnreadData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetUnreadData(callback, asyncState);
        }
        
        private object[] OnEndGetUnreadData(System.IAsyncResult result) {
            System.Collections.Generic.List<Priravo.Common.Linking.Model.UnreadDataModel> retVal = this.EndGetUnreadData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUnreadDataCompleted(object state) {
            if ((this.GetUnreadDataCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUnreadDataCompleted(this, new GetUnreadDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUnreadDataAsync() {
            this.GetUnreadDataAsync(null);
        }
        
        public void GetUnreadDataAsync(object userState) {
            if ((this.onBeginGetUnreadDataDelegate == null)) {
                this.onBeginGetUnreadDataDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginGetUnreadData);
            }
            if ((this.onEndGetUnreadDataDelegate == null)) {
                this.onEndGetUnreadDataDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndGetUnreadData);
            }
            if ((this.onGetUnreadDataCompletedDelegate == null)) {
                this.onGetUnreadDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUnreadDataCompleted);
            }
            base.InvokeAsync(this.onBeginGetUnreadDataDelegate, null, this.onEndGetUnreadDataDelegate, this.onGetUnreadDataCompletedDelegate, userState);
        }
        
        public void RefreshChannelInfo(int channelId) {
            base.Channel.RefreshChannelInfo(channelId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRefreshChannelInfo(int channelId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRefreshChannelInfo(channelId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRefreshChannelInfo(System.IAsyncResult result) {
            base.Channel.EndRefreshChannelInfo(result);
        }
        
        private System.IAsyncResult OnBeginRefreshChannelInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int channelId = ((int)(inValues[0]));
            return this.BeginRefreshChannelInfo(channelId, callback, asyncState);
        }
        
        private object[] OnEndRefreshChannelInfo(System.IAsyncResult result) {
            this.EndRefreshChannelInfo(result);
            return null;
        }
        
        private void OnRefreshChannelInfoCompleted(object state) {
            if ((this.RefreshChannelInfoCompleted != null)) {
                System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILinkingService>.InvokeAsyncCompletedEventArgs)(state));
                this.RefreshChannelInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RefreshChannelInfoAsync(int channelId) {
            this.RefreshChannelInfoAsync(channelId, null);
        }
        
        public void RefreshChannelInfoAsync(int channelId, object userState) {
            if ((this.onBeginRefreshChannelInfoDelegate == null)) {
                this.onBeginRefreshChannelInfoDelegate = new System.ServiceModel.ClientBase<ILinkingService>.BeginOperationDelegate(this.OnBeginRefreshChannelInfo);
            }
            if ((this.onEndRefreshChannelInfoDelegate == null)) {
                this.onEndRefreshChannelInfoDelegate = new System.ServiceModel.ClientBase<ILinkingService>.EndOperationDelegate(this.OnEndRefreshChannelInfo);
            }
            if ((this.onRefreshChannelInfoCompletedDelegate == null)) {
                this.onRefreshChannelInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRefreshChannelInfoCompleted);
            }
            base.InvokeAsync(this.onBeginRefreshChannelInfoDelegate, new object[] {
                        channelId}, this.onEndRefreshChannelInfoDelegate, this.onRefreshChannelInfoCompletedDelegate, userState);
        }
    }
}
