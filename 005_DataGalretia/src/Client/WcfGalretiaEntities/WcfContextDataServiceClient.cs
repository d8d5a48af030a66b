namespace Data.Galretia.Client.WcfYasenEntities {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WcfContextDataServiceClient : System.ServiceModel.DuplexClientBase<IWcfContextDataService>, IWcfContextDataService {
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetObjectsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginSaveObjectsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndSaveObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginPingDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndPingDelegate;
        
        private System.Threading.SendOrPostCallback onPingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginSubscribeDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndSubscribeDelegate;
        
        private System.Threading.SendOrPostCallback onSubscribeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginUnsubscribeDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndUnsubscribeDelegate;
        
        private System.Threading.SendOrPostCallback onUnsubscribeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginUnsubscribeAllDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndUnsubscribeAllDelegate;
        
        private System.Threading.SendOrPostCallback onUnsubscribeAllCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginValidateObjectsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndValidateObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onValidateObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginProcessObjectsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndProcessObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onProcessObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetDODDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetDODDelegate;
        
        private System.Threading.SendOrPostCallback onGetDODCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetDODViewDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetDODViewDelegate;
        
        private System.Threading.SendOrPostCallback onGetDODViewCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetDODsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetDODsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDODsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginNotifyDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndNotifyDelegate;
        
        private System.Threading.SendOrPostCallback onNotifyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetStatisticSourcesDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetStatisticSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onGetStatisticSourcesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginGetStatisticsDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndGetStatisticsDelegate;
        
        private System.Threading.SendOrPostCallback onGetStatisticsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginSaveStatisticDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndSaveStatisticDelegate;
        
        private System.Threading.SendOrPostCallback onSaveStatisticCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.BeginOperationDelegate onBeginSaveStatistic2Delegate;
        
        private System.ServiceModel.ClientBase<IWcfContextDataService>.EndOperationDelegate onEndSaveStatistic2Delegate;
        
        private System.Threading.SendOrPostCallback onSaveStatistic2CompletedDelegate;
        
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
        
        public event System.EventHandler<GetObjectsCompletedEventArgs> GetObjectsCompleted;
        
        public event System.EventHandler<SaveObjectsCompletedEventArgs> SaveObjectsCompleted;
        
        public event System.EventHandler<PingCompletedEventArgs> PingCompleted;
        
        public event System.EventHandler<SubscribeCompletedEventArgs> SubscribeCompleted;
        
        public event System.EventHandler<UnsubscribeCompletedEventArgs> UnsubscribeCompleted;
        
        public event System.EventHandler<UnsubscribeAllCompletedEventArgs> UnsubscribeAllCompleted;
        
        public event System.EventHandler<ValidateObjectsCompletedEventArgs> ValidateObjectsCompleted;
        
        public event System.EventHandler<ProcessObjectsCompletedEventArgs> ProcessObjectsCompleted;
        
        public event System.EventHandler<GetDODCompletedEventArgs> GetDODCompleted;
        
        public event System.EventHandler<GetDODViewCompletedEventArgs> GetDODViewCompleted;
        
        public event System.EventHandler<GetCompletedEventArgs> GetCompleted;
        
        public event System.EventHandler<GetDODsCompletedEventArgs> GetDODsCompleted;
        
        public event System.EventHandler<NotifyCompletedEventArgs> NotifyCompleted;
        
        public event System.EventHandler<GetStatisticSourcesCompletedEventArgs> GetStatisticSourcesCompleted;
        
        public event System.EventHandler<GetStatisticsCompletedEventArgs> GetStatisticsCompleted;
        
        public event System.EventHandler<SaveStatisticCompletedEventArgs> SaveStatisticCompleted;
        
        public event System.EventHandler<SaveStatistic2CompletedEventArgs> SaveStatistic2Completed;
        
        public GetObjectsResponse GetObjects(GetObjectsRequest request) {
            return base.Channel.GetObjects(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetObjects(GetObjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetObjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetObjectsResponse EndGetObjects(System.IAsyncResult result) {
            return base.Channel.EndGetObjects(result);
        }
        
        private System.IAsyncResult OnBeginGetObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetObjectsRequest request = ((GetObjectsRequest)(inValues[0]));
            return this.BeginGetObjects(request, callback, asyncState);
        }
        
        private object[] OnEndGetObjects(System.IAsyncResult result) {
            GetObjectsResponse retVal = this.EndGetObjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetObjectsCompleted(object state) {
            if ((this.GetObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetObjectsCompleted(this, new GetObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetObjectsAsync(GetObjectsRequest request) {
            this.GetObjectsAsync(request, null);
        }
        
        public void GetObjectsAsync(GetObjectsRequest request, object userState) {
            if ((this.onBeginGetObjectsDelegate == null)) {
                this.onBeginGetObjectsDelegate = new BeginOperationDelegate(this.OnBeginGetObjects);
            }
            if ((this.onEndGetObjectsDelegate == null)) {
                this.onEndGetObjectsDelegate = new EndOperationDelegate(this.OnEndGetObjects);
            }
            if ((this.onGetObjectsCompletedDelegate == null)) {
                this.onGetObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginGetObjectsDelegate, new object[] {
                        request}, this.onEndGetObjectsDelegate, this.onGetObjectsCompletedDelegate, userState);
        }
        
        public SaveObjectsResponse SaveObjects(SaveObjectsRequest request) {
            return base.Channel.SaveObjects(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveObjects(SaveObjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveObjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SaveObjectsResponse EndSaveObjects(System.IAsyncResult result) {
            return base.Channel.EndSaveObjects(result);
        }
        
        private System.IAsyncResult OnBeginSaveObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SaveObjectsRequest request = ((SaveObjectsRequest)(inValues[0]));
            return this.BeginSaveObjects(request, callback, asyncState);
        }
        
        private object[] OnEndSaveObjects(System.IAsyncResult result) {
            SaveObjectsResponse retVal = this.EndSaveObjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveObjectsCompleted(object state) {
            if ((this.SaveObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveObjectsCompleted(this, new SaveObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveObjectsAsync(SaveObjectsRequest request) {
            this.SaveObjectsAsync(request, null);
        }
        
        public void SaveObjectsAsync(SaveObjectsRequest request, object userState) {
            if ((this.onBeginSaveObjectsDelegate == null)) {
                this.onBeginSaveObjectsDelegate = new BeginOperationDelegate(this.OnBeginSaveObjects);
            }
            if ((this.onEndSaveObjectsDelegate == null)) {
                this.onEndSaveObjectsDelegate = new EndOperationDelegate(this.OnEndSaveObjects);
            }
            if ((this.onSaveObjectsCompletedDelegate == null)) {
                this.onSaveObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveObjectsDelegate, new object[] {
                        request}, this.onEndSaveObjectsDelegate, this.onSaveObjectsCompletedDelegate, userState);
        }
        
        public PingResponse Ping(PingRequest request) {
            return base.Channel.Ping(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPing(PingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPing(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PingResponse EndPing(System.IAsyncResult result) {
            return base.Channel.EndPing(result);
        }
        
        private System.IAsyncResult OnBeginPing(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PingRequest request = ((PingRequest)(inValues[0]));
            return this.BeginPing(request, callback, asyncState);
        }
        
        private object[] OnEndPing(System.IAsyncResult result) {
            PingResponse retVal = this.EndPing(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPingCompleted(object state) {
            if ((this.PingCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PingCompleted(this, new PingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PingAsync(PingRequest request) {
            this.PingAsync(request, null);
        }
        
        public void PingAsync(PingRequest request, object userState) {
            if ((this.onBeginPingDelegate == null)) {
                this.onBeginPingDelegate = new BeginOperationDelegate(this.OnBeginPing);
            }
            if ((this.onEndPingDelegate == null)) {
                this.onEndPingDelegate = new EndOperationDelegate(this.OnEndPing);
            }
            if ((this.onPingCompletedDelegate == null)) {
                this.onPingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPingCompleted);
            }
            base.InvokeAsync(this.onBeginPingDelegate, new object[] {
                        request}, this.onEndPingDelegate, this.onPingCompletedDelegate, userState);
        }
        
        public SubscribeResponse Subscribe(SubscribeRequest request) {
            return base.Channel.Subscribe(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSubscribe(SubscribeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSubscribe(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SubscribeResponse EndSubscribe(System.IAsyncResult result) {
            return base.Channel.EndSubscribe(result);
        }
        
        private System.IAsyncResult OnBeginSubscribe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SubscribeRequest request = ((SubscribeRequest)(inValues[0]));
            return this.BeginSubscribe(request, callback, asyncState);
        }
        
        private object[] OnEndSubscribe(System.IAsyncResult result) {
            SubscribeResponse retVal = this.EndSubscribe(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSubscribeCompleted(object state) {
            if ((this.SubscribeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SubscribeCompleted(this, new SubscribeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SubscribeAsync(SubscribeRequest request) {
            this.SubscribeAsync(request, null);
        }
        
        public void SubscribeAsync(SubscribeRequest request, object userState) {
            if ((this.onBeginSubscribeDelegate == null)) {
                this.onBeginSubscribeDelegate = new BeginOperationDelegate(this.OnBeginSubscribe);
            }
            if ((this.onEndSubscribeDelegate == null)) {
                this.onEndSubscribeDelegate = new EndOperationDelegate(this.OnEndSubscribe);
            }
            if ((this.onSubscribeCompletedDelegate == null)) {
                this.onSubscribeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSubscribeCompleted);
            }
            base.InvokeAsync(this.onBeginSubscribeDelegate, new object[] {
                        request}, this.onEndSubscribeDelegate, this.onSubscribeCompletedDelegate, userState);
        }
        
        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request) {
            return base.Channel.Unsubscribe(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnsubscribe(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public UnsubscribeResponse EndUnsubscribe(System.IAsyncResult result) {
            return base.Channel.EndUnsubscribe(result);
        }
        
        private System.IAsyncResult OnBeginUnsubscribe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnsubscribeRequest request = ((UnsubscribeRequest)(inValues[0]));
            return this.BeginUnsubscribe(request, callback, asyncState);
        }
        
        private object[] OnEndUnsubscribe(System.IAsyncResult result) {
            UnsubscribeResponse retVal = this.EndUnsubscribe(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUnsubscribeCompleted(object state) {
            if ((this.UnsubscribeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UnsubscribeCompleted(this, new UnsubscribeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UnsubscribeAsync(UnsubscribeRequest request) {
            this.UnsubscribeAsync(request, null);
        }
        
        public void UnsubscribeAsync(UnsubscribeRequest request, object userState) {
            if ((this.onBeginUnsubscribeDelegate == null)) {
                this.onBeginUnsubscribeDelegate = new BeginOperationDelegate(this.OnBeginUnsubscribe);
            }
            if ((this.onEndUnsubscribeDelegate == null)) {
                this.onEndUnsubscribeDelegate = new EndOperationDelegate(this.OnEndUnsubscribe);
            }
            if ((this.onUnsubscribeCompletedDelegate == null)) {
                this.onUnsubscribeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnsubscribeCompleted);
            }
            base.InvokeAsync(this.onBeginUnsubscribeDelegate, new object[] {
                        request}, this.onEndUnsubscribeDelegate, this.onUnsubscribeCompletedDelegate, userState);
        }
        
        public UnsubscribeAllResponse UnsubscribeAll(UnsubscribeAllRequest request) {
            return base.Channel.UnsubscribeAll(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnsubscribeAll(UnsubscribeAllRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnsubscribeAll(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public UnsubscribeAllResponse EndUnsubscribeAll(System.IAsyncResult result) {
            return base.Channel.EndUnsubscribeAll(result);
        }
        
        private System.IAsyncResult OnBeginUnsubscribeAll(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnsubscribeAllRequest request = ((UnsubscribeAllRequest)(inValues[0]));
            return this.BeginUnsubscribeAll(request, callback, asyncState);
        }
        
        private object[] OnEndUnsubscribeAll(System.IAsyncResult result) {
            UnsubscribeAllResponse retVal = this.EndUnsubscribeAll(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUnsubscribeAllCompleted(object state) {
            if ((this.UnsubscribeAllCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UnsubscribeAllCompleted(this, new UnsubscribeAllCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UnsubscribeAllAsync(UnsubscribeAllRequest request) {
            this.UnsubscribeAllAsync(request, null);
        }
        
        public void UnsubscribeAllAsync(UnsubscribeAllRequest request, object userState) {
            if ((this.onBeginUnsubscribeAllDelegate == null)) {
                this.onBeginUnsubscribeAllDelegate = new BeginOperationDelegate(this.OnBeginUnsubscribeAll);
            }
            if ((this.onEndUnsubscribeAllDelegate == null)) {
                this.onEndUnsubscribeAllDelegate = new EndOperationDelegate(this.OnEndUnsubscribeAll);
            }
            if ((this.onUnsubscribeAllCompletedDelegate == null)) {
                this.onUnsubscribeAllCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnsubscribeAllCompleted);
            }
            base.InvokeAsync(this.onBeginUnsubscribeAllDelegate, new object[] {
                        request}, this.onEndUnsubscribeAllDelegate, this.onUnsubscribeAllCompletedDelegate, userState);
        }
        
        public ValidateObjectsResponse ValidateObjects(ValidateObjectsRequest request) {
            return base.Channel.ValidateObjects(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateObjects(ValidateObjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateObjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ValidateObjectsResponse EndValidateObjects(System.IAsyncResult result) {
            return base.Channel.EndValidateObjects(result);
        }
        
        private System.IAsyncResult OnBeginValidateObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ValidateObjectsRequest request = ((ValidateObjectsRequest)(inValues[0]));
            return this.BeginValidateObjects(request, callback, asyncState);
        }
        
        private object[] OnEndValidateObjects(System.IAsyncResult result) {
            ValidateObjectsResponse retVal = this.EndValidateObjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnValidateObjectsCompleted(object state) {
            if ((this.ValidateObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateObjectsCompleted(this, new ValidateObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateObjectsAsync(ValidateObjectsRequest request) {
            this.ValidateObjectsAsync(request, null);
        }
        
        public void ValidateObjectsAsync(ValidateObjectsRequest request, object userState) {
            if ((this.onBeginValidateObjectsDelegate == null)) {
                this.onBeginValidateObjectsDelegate = new BeginOperationDelegate(this.OnBeginValidateObjects);
            }
            if ((this.onEndValidateObjectsDelegate == null)) {
                this.onEndValidateObjectsDelegate = new EndOperationDelegate(this.OnEndValidateObjects);
            }
            if ((this.onValidateObjectsCompletedDelegate == null)) {
                this.onValidateObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginValidateObjectsDelegate, new object[] {
                        request}, this.onEndValidateObjectsDelegate, this.onValidateObjectsCompletedDelegate, userState);
        }
        
        public ProcessObjectsResponse ProcessObjects(ProcessObjectsRequest request) {
            return base.Channel.ProcessObjects(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginProcessObjects(ProcessObjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProcessObjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ProcessObjectsResponse EndProcessObjects(System.IAsyncResult result) {
            return base.Channel.EndProcessObjects(result);
        }
        
        private System.IAsyncResult OnBeginProcessObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProcessObjectsRequest request = ((ProcessObjectsRequest)(inValues[0]));
            return this.BeginProcessObjects(request, callback, asyncState);
        }
        
        private object[] OnEndProcessObjects(System.IAsyncResult result) {
            ProcessObjectsResponse retVal = this.EndProcessObjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnProcessObjectsCompleted(object state) {
            if ((this.ProcessObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ProcessObjectsCompleted(this, new ProcessObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ProcessObjectsAsync(ProcessObjectsRequest request) {
            this.ProcessObjectsAsync(request, null);
        }
        
        public void ProcessObjectsAsync(ProcessObjectsRequest request, object userState) {
            if ((this.onBeginProcessObjectsDelegate == null)) {
                this.onBeginProcessObjectsDelegate = new BeginOperationDelegate(this.OnBeginProcessObjects);
            }
            if ((this.onEndProcessObjectsDelegate == null)) {
                this.onEndProcessObjectsDelegate = new EndOperationDelegate(this.OnEndProcessObjects);
            }
            if ((this.onProcessObjectsCompletedDelegate == null)) {
                this.onProcessObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnProcessObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginProcessObjectsDelegate, new object[] {
                        request}, this.onEndProcessObjectsDelegate, this.onProcessObjectsCompletedDelegate, userState);
        }
        
        public GetDODResponse GetDOD(GetDODRequest request) {
            return base.Channel.GetDOD(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDOD(GetDODRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDOD(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDODResponse EndGetDOD(System.IAsyncResult result) {
            return base.Channel.EndGetDOD(result);
        }
        
        private System.IAsyncResult OnBeginGetDOD(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDODRequest request = ((GetDODRequest)(inValues[0]));
            return this.BeginGetDOD(request, callback, asyncState);
        }
        
        private object[] OnEndGetDOD(System.IAsyncResult result) {
            GetDODResponse retVal = this.EndGetDOD(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDODCompleted(object state) {
            if ((this.GetDODCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDODCompleted(this, new GetDODCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDODAsync(GetDODRequest request) {
            this.GetDODAsync(request, null);
        }
        
        public void GetDODAsync(GetDODRequest request, object userState) {
            if ((this.onBeginGetDODDelegate == null)) {
                this.onBeginGetDODDelegate = new BeginOperationDelegate(this.OnBeginGetDOD);
            }
            if ((this.onEndGetDODDelegate == null)) {
                this.onEndGetDODDelegate = new EndOperationDelegate(this.OnEndGetDOD);
            }
            if ((this.onGetDODCompletedDelegate == null)) {
                this.onGetDODCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDODCompleted);
            }
            base.InvokeAsync(this.onBeginGetDODDelegate, new object[] {
                        request}, this.onEndGetDODDelegate, this.onGetDODCompletedDelegate, userState);
        }
        
        public GetDODViewResponse GetDODView(GetDODViewRequest request) {
            return base.Channel.GetDODView(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDODView(GetDODViewRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDODView(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDODViewResponse EndGetDODView(System.IAsyncResult result) {
            return base.Channel.EndGetDODView(result);
        }
        
        private System.IAsyncResult OnBeginGetDODView(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDODViewRequest request = ((GetDODViewRequest)(inValues[0]));
            return this.BeginGetDODView(request, callback, asyncState);
        }
        
        private object[] OnEndGetDODView(System.IAsyncResult result) {
            GetDODViewResponse retVal = this.EndGetDODView(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDODViewCompleted(object state) {
            if ((this.GetDODViewCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDODViewCompleted(this, new GetDODViewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDODViewAsync(GetDODViewRequest request) {
            this.GetDODViewAsync(request, null);
        }
        
        public void GetDODViewAsync(GetDODViewRequest request, object userState) {
            if ((this.onBeginGetDODViewDelegate == null)) {
                this.onBeginGetDODViewDelegate = new BeginOperationDelegate(this.OnBeginGetDODView);
            }
            if ((this.onEndGetDODViewDelegate == null)) {
                this.onEndGetDODViewDelegate = new EndOperationDelegate(this.OnEndGetDODView);
            }
            if ((this.onGetDODViewCompletedDelegate == null)) {
                this.onGetDODViewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDODViewCompleted);
            }
            base.InvokeAsync(this.onBeginGetDODViewDelegate, new object[] {
                        request}, this.onEndGetDODViewDelegate, this.onGetDODViewCompletedDelegate, userState);
        }
        
        public GetResponse Get(GetRequest request) {
            return base.Channel.Get(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGet(GetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGet(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetResponse EndGet(System.IAsyncResult result) {
            return base.Channel.EndGet(result);
        }
        
        private System.IAsyncResult OnBeginGet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRequest request = ((GetRequest)(inValues[0]));
            return this.BeginGet(request, callback, asyncState);
        }
        
        private object[] OnEndGet(System.IAsyncResult result) {
            GetResponse retVal = this.EndGet(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCompleted(object state) {
            if ((this.GetCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompleted(this, new GetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAsync(GetRequest request) {
            this.GetAsync(request, null);
        }
        
        public void GetAsync(GetRequest request, object userState) {
            if ((this.onBeginGetDelegate == null)) {
                this.onBeginGetDelegate = new BeginOperationDelegate(this.OnBeginGet);
            }
            if ((this.onEndGetDelegate == null)) {
                this.onEndGetDelegate = new EndOperationDelegate(this.OnEndGet);
            }
            if ((this.onGetCompletedDelegate == null)) {
                this.onGetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompleted);
            }
            base.InvokeAsync(this.onBeginGetDelegate, new object[] {
                        request}, this.onEndGetDelegate, this.onGetCompletedDelegate, userState);
        }
        
        public GetDODsResponse GetDODs(GetDODsRequest request) {
            return base.Channel.GetDODs(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDODs(GetDODsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDODs(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDODsResponse EndGetDODs(System.IAsyncResult result) {
            return base.Channel.EndGetDODs(result);
        }
        
        private System.IAsyncResult OnBeginGetDODs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDODsRequest request = ((GetDODsRequest)(inValues[0]));
            return this.BeginGetDODs(request, callback, asyncState);
        }
        
        private object[] OnEndGetDODs(System.IAsyncResult result) {
            GetDODsResponse retVal = this.EndGetDODs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDODsCompleted(object state) {
            if ((this.GetDODsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDODsCompleted(this, new GetDODsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDODsAsync(GetDODsRequest request) {
            this.GetDODsAsync(request, null);
        }
        
        public void GetDODsAsync(GetDODsRequest request, object userState) {
            if ((this.onBeginGetDODsDelegate == null)) {
                this.onBeginGetDODsDelegate = new BeginOperationDelegate(this.OnBeginGetDODs);
            }
            if ((this.onEndGetDODsDelegate == null)) {
                this.onEndGetDODsDelegate = new EndOperationDelegate(this.OnEndGetDODs);
            }
            if ((this.onGetDODsCompletedDelegate == null)) {
                this.onGetDODsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDODsCompleted);
            }
            base.InvokeAsync(this.onBeginGetDODsDelegate, new object[] {
                        request}, this.onEndGetDODsDelegate, this.onGetDODsCompletedDelegate, userState);
        }
        
        public SendMessageResponse SendMessage(SendMessageRequest request) {
            return base.Channel.SendMessage(request);
        }
        
        public System.IAsyncResult BeginSendMessage(SendMessageRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendMessage(request, callback, asyncState);
        }
        
        public SendMessageResponse EndSendMessage(System.IAsyncResult result) {
            return base.Channel.EndSendMessage(result);
        }
        
        public NotifyResponse Notify(NotifyRequest request) {
            return base.Channel.Notify(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginNotify(NotifyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginNotify(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public NotifyResponse EndNotify(System.IAsyncResult result) {
            return base.Channel.EndNotify(result);
        }
        
        private System.IAsyncResult OnBeginNotify(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NotifyRequest request = ((NotifyRequest)(inValues[0]));
            return this.BeginNotify(request, callback, asyncState);
        }
        
        private object[] OnEndNotify(System.IAsyncResult result) {
            NotifyResponse retVal = this.EndNotify(result);
            return new object[] {
                    retVal};
        }
        
        private void OnNotifyCompleted(object state) {
            if ((this.NotifyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.NotifyCompleted(this, new NotifyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void NotifyAsync(NotifyRequest request) {
            this.NotifyAsync(request, null);
        }
        
        public void NotifyAsync(NotifyRequest request, object userState) {
            if ((this.onBeginNotifyDelegate == null)) {
                this.onBeginNotifyDelegate = new BeginOperationDelegate(this.OnBeginNotify);
            }
            if ((this.onEndNotifyDelegate == null)) {
                this.onEndNotifyDelegate = new EndOperationDelegate(this.OnEndNotify);
            }
            if ((this.onNotifyCompletedDelegate == null)) {
                this.onNotifyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNotifyCompleted);
            }
            base.InvokeAsync(this.onBeginNotifyDelegate, new object[] {
                        request}, this.onEndNotifyDelegate, this.onNotifyCompletedDelegate, userState);
        }
        
        public GetStatisticSourcesResponse GetStatisticSources(GetStatisticSourcesRequest request) {
            return base.Channel.GetStatisticSources(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStatisticSources(GetStatisticSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStatisticSources(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetStatisticSourcesResponse EndGetStatisticSources(System.IAsyncResult result) {
            return base.Channel.EndGetStatisticSources(result);
        }
        
        private System.IAsyncResult OnBeginGetStatisticSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetStatisticSourcesRequest request = ((GetStatisticSourcesRequest)(inValues[0]));
            return this.BeginGetStatisticSources(request, callback, asyncState);
        }
        
        private object[] OnEndGetStatisticSources(System.IAsyncResult result) {
            GetStatisticSourcesResponse retVal = this.EndGetStatisticSources(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStatisticSourcesCompleted(object state) {
            if ((this.GetStatisticSourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetStatisticSourcesCompleted(this, new GetStatisticSourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStatisticSourcesAsync(GetStatisticSourcesRequest request) {
            this.GetStatisticSourcesAsync(request, null);
        }
        
        public void GetStatisticSourcesAsync(GetStatisticSourcesRequest request, object userState) {
            if ((this.onBeginGetStatisticSourcesDelegate == null)) {
                this.onBeginGetStatisticSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetStatisticSources);
            }
            if ((this.onEndGetStatisticSourcesDelegate == null)) {
                this.onEndGetStatisticSourcesDelegate = new EndOperationDelegate(this.OnEndGetStatisticSources);
            }
            if ((this.onGetStatisticSourcesCompletedDelegate == null)) {
                this.onGetStatisticSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStatisticSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetStatisticSourcesDelegate, new object[] {
                        request}, this.onEndGetStatisticSourcesDelegate, this.onGetStatisticSourcesCompletedDelegate, userState);
        }
        
        public GetStatisticsResponse GetStatistics(GetStatisticsRequest request) {
            return base.Channel.GetStatistics(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStatistics(GetStatisticsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStatistics(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetStatisticsResponse EndGetStatistics(System.IAsyncResult result) {
            return base.Channel.EndGetStatistics(result);
        }
        
        private System.IAsyncResult OnBeginGetStatistics(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetStatisticsRequest request = ((GetStatisticsRequest)(inValues[0]));
            return this.BeginGetStatistics(request, callback, asyncState);
        }
        
        private object[] OnEndGetStatistics(System.IAsyncResult result) {
            GetStatisticsResponse retVal = this.EndGetStatistics(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStatisticsCompleted(object state) {
            if ((this.GetStatisticsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetStatisticsCompleted(this, new GetStatisticsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStatisticsAsync(GetStatisticsRequest request) {
            this.GetStatisticsAsync(request, null);
        }
        
        public void GetStatisticsAsync(GetStatisticsRequest request, object userState) {
            if ((this.onBeginGetStatisticsDelegate == null)) {
                this.onBeginGetStatisticsDelegate = new BeginOperationDelegate(this.OnBeginGetStatistics);
            }
            if ((this.onEndGetStatisticsDelegate == null)) {
                this.onEndGetStatisticsDelegate = new EndOperationDelegate(this.OnEndGetStatistics);
            }
            if ((this.onGetStatisticsCompletedDelegate == null)) {
                this.onGetStatisticsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStatisticsCompleted);
            }
            base.InvokeAsync(this.onBeginGetStatisticsDelegate, new object[] {
                        request}, this.onEndGetStatisticsDelegate, this.onGetStatisticsCompletedDelegate, userState);
        }
        
        public SaveStatisticResponse SaveStatistic(SaveStatisticRequest request) {
            return base.Channel.SaveStatistic(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveStatistic(SaveStatisticRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveStatistic(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SaveStatisticResponse EndSaveStatistic(System.IAsyncResult result) {
            return base.Channel.EndSaveStatistic(result);
        }
        
        private System.IAsyncResult OnBeginSaveStatistic(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SaveStatisticRequest request = ((SaveStatisticRequest)(inValues[0]));
            return this.BeginSaveStatistic(request, callback, asyncState);
        }
        
        private object[] OnEndSaveStatistic(System.IAsyncResult result) {
            SaveStatisticResponse retVal = this.EndSaveStatistic(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveStatisticCompleted(object state) {
            if ((this.SaveStatisticCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveStatisticCompleted(this, new SaveStatisticCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveStatisticAsync(SaveStatisticRequest request) {
            this.SaveStatisticAsync(request, null);
        }
        
        public void SaveStatisticAsync(SaveStatisticRequest request, object userState) {
            if ((this.onBeginSaveStatisticDelegate == null)) {
                this.onBeginSaveStatisticDelegate = new BeginOperationDelegate(this.OnBeginSaveStatistic);
            }
            if ((this.onEndSaveStatisticDelegate == null)) {
                this.onEndSaveStatisticDelegate = new EndOperationDelegate(this.OnEndSaveStatistic);
            }
            if ((this.onSaveStatisticCompletedDelegate == null)) {
                this.onSaveStatisticCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveStatisticCompleted);
            }
            base.InvokeAsync(this.onBeginSaveStatisticDelegate, new object[] {
                        request}, this.onEndSaveStatisticDelegate, this.onSaveStatisticCompletedDelegate, userState);
        }
        
        public SaveStatistic2Response SaveStatistic2(SaveStatistic2Request request) {
            return base.Channel.SaveStatistic2(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveStatistic2(SaveStatistic2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveStatistic2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SaveStatistic2Response EndSaveStatistic2(System.IAsyncResult result) {
            return base.Channel.EndSaveStatistic2(result);
        }
        
        private System.IAsyncResult OnBeginSaveStatistic2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SaveStatistic2Request request = ((SaveStatistic2Request)(inValues[0]));
            return this.BeginSaveStatistic2(request, callback, asyncState);
        }
        
        private object[] OnEndSaveStatistic2(System.IAsyncResult result) {
            SaveStatistic2Response retVal = this.EndSaveStatistic2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveStatistic2Completed(object state) {
            if ((this.SaveStatistic2Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveStatistic2Completed(this, new SaveStatistic2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveStatistic2Async(SaveStatistic2Request request) {
            this.SaveStatistic2Async(request, null);
        }
        
        public void SaveStatistic2Async(SaveStatistic2Request request, object userState) {
            if ((this.onBeginSaveStatistic2Delegate == null)) {
                this.onBeginSaveStatistic2Delegate = new BeginOperationDelegate(this.OnBeginSaveStatistic2);
            }
            if ((this.onEndSaveStatistic2Delegate == null)) {
                this.onEndSaveStatistic2Delegate = new EndOperationDelegate(this.OnEndSaveStatistic2);
            }
            if ((this.onSaveStatistic2CompletedDelegate == null)) {
                this.onSaveStatistic2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveStatistic2Completed);
            }
            base.InvokeAsync(this.onBeginSaveStatistic2Delegate, new object[] {
                        request}, this.onEndSaveStatistic2Delegate, this.onSaveStatistic2CompletedDelegate, userState);
        }
    }
}
