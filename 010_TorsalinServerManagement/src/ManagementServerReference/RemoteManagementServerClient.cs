namespace Torsalin.Server.Management.ManagementServerReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RemoteManagementServerClient : System.ServiceModel.ClientBase<IRemoteManagementServer>, IRemoteManagementServer {
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginRegisterManageableObjectDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndRegisterManageableObjectDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterManageableObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginUnregisterManageableObjectDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndUnregisterManageableObjectDelegate;
        
        private System.Threading.SendOrPostCallback onUnregisterManageableObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginCreateManageableObjectDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndCreateManageableObjectDelegate;
        
        private System.Threading.SendOrPostCallback onCreateManageableObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginCreateManageableObjectWhithParametersDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndCreateManageableObjectWhithParametersDelegate;
        
        private System.Threading.SendOrPostCallback onCreateManageableObjectWhithParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetManageableObjectNamesDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetManageableObjectNamesDelegate;
        
        private System.Threading.SendOrPostCallback onGetManageableObjectNamesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginIsRegisteredDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndIsRegisteredDelegate;
        
        private System.Threading.SendOrPostCallback onIsRegisteredCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetManageableObjectInfoDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetManageableObjectInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetManageableObjectInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetManageableObjectDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetManageableObjectDelegate;
        
        private System.Threading.SendOrPostCallback onGetManageableObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetPropertyDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetPropertyDelegate;
        
        private System.Threading.SendOrPostCallback onGetPropertyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginSetPropertyDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndSetPropertyDelegate;
        
        private System.Threading.SendOrPostCallback onSetPropertyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginSetPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndSetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginInvokeOperationDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndInvokeOperationDelegate;
        
        private System.Threading.SendOrPostCallback onInvokeOperationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate onBeginGetNameDelegate;
        
        private System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate onEndGetNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetNameCompletedDelegate;
        
        public RemoteManagementServerClient() {
        }
        
        public RemoteManagementServerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RemoteManagementServerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RemoteManagementServerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RemoteManagementServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<RegisterManageableObjectCompletedEventArgs> RegisterManageableObjectCompleted;
        
        public event System.EventHandler<UnregisterManageableObjectCompletedEventArgs> UnregisterManageableObjectCompleted;
        
        public event System.EventHandler<CreateManageableObjectCompletedEventArgs> CreateManageableObjectCompleted;
        
        public event System.EventHandler<CreateManageableObjectWhithParametersCompletedEventArgs> CreateManageableObjectWhithParametersCompleted;
        
        public event System.EventHandler<GetManageableObjectNamesCompletedEventArgs> GetManageableObjectNamesCompleted;
        
        public event System.EventHandler<IsRegisteredCompletedEventArgs> IsRegisteredCompleted;
        
        public event System.EventHandler<GetManageableObjectInfoCompletedEventArgs> GetManageableObjectInfoCompleted;
        
        public event System.EventHandler<GetManageableObjectCompletedEventArgs> GetManageableObjectCompleted;
        
        public event System.EventHandler<GetPropertyCompletedEventArgs> GetPropertyCompleted;
        
        public event System.EventHandler<GetPropertiesCompletedEventArgs> GetPropertiesCompleted;
        
        public event System.EventHandler<SetPropertyCompletedEventArgs> SetPropertyCompleted;
        
        public event System.EventHandler<SetPropertiesCompletedEventArgs> SetPropertiesCompleted;
        
        public event System.EventHandler<InvokeOperationCompletedEventArgs> InvokeOperationCompleted;
        
        public event System.EventHandler<GetNameCompletedEventArgs> GetNameCompleted;
        
        public RegisterManageableObjectResponse RegisterManageableObject(RegisterManageableObjectRequest request) {
            return base.Channel.RegisterManageableObject(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterManageableObject(RegisterManageableObjectRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterManageableObject(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RegisterManageableObjectResponse EndRegisterManageableObject(System.IAsyncResult result) {
            return base.Channel.EndRegisterManageableObject(result);
        }
        
        private System.IAsyncResult OnBeginRegisterManageableObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RegisterManageableObjectRequest inValue0 = ((RegisterManageableObjectRequest)(inValues[0]));
            return this.BeginRegisterManageableObject(inValue0, callback, asyncState);
        }
        
        private object[] OnEndRegisterManageableObject(System.IAsyncResult result) {
            RegisterManageableObjectResponse retVal = this.EndRegisterManageableObject(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterManageableObjectCompleted(object state) {
            if ((this.RegisterManageableObjectCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterManageableObjectCompleted(this, new RegisterManageableObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RegisterManageableObjectAsync(RegisterManageableObjectRequest request) {
            this.RegisterManageableObjectAsync(request, null);
        }

        public void RegisterManageableObjectAsync(RegisterManageableObjectRequest request, object userState) {
            if ((this.onBeginRegisterManageableObjectDelegate == null)) {
                this.onBeginRegisterManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginRegisterManageableObject);
            }
            if ((this.onEndRegisterManageableObjectDelegate == null)) {
                this.onEndRegisterManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndRegisterManageableObject);
            }
            if ((this.onRegisterManageableObjectCompletedDelegate == null)) {
                this.onRegisterManageableObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterManageableObjectCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterManageableObjectDelegate, new object[] {
                        request}, this.onEndRegisterManageableObjectDelegate, this.onRegisterManageableObjectCompletedDelegate, userState);
        }
        
        public UnregisterManageableObjectResponse UnregisterManageableObject(UnregisterManageableObjectRequest request) {
            return base.Channel.UnregisterManageableObject(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnregisterManageableObject(UnregisterManageableObjectRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnregisterManageableObject(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public UnregisterManageableObjectResponse EndUnregisterManageableObject(System.IAsyncResult result) {
            return base.Channel.EndUnregisterManageableObject(result);
        }
        
        private System.IAsyncResult OnBeginUnregisterManageableObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnregisterManageableObjectRequest inValue0 = ((UnregisterManageableObjectRequest)(inValues[0]));
            return this.BeginUnregisterManageableObject(inValue0, callback, asyncState);
        }
        
        private object[] OnEndUnregisterManageableObject(System.IAsyncResult result) {
            UnregisterManageableObjectResponse retVal = this.EndUnregisterManageableObject(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUnregisterManageableObjectCompleted(object state) {
            if ((this.UnregisterManageableObjectCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.UnregisterManageableObjectCompleted(this, new UnregisterManageableObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UnregisterManageableObjectAsync(UnregisterManageableObjectRequest request) {
            this.UnregisterManageableObjectAsync(request, null);
        }

        public void UnregisterManageableObjectAsync(UnregisterManageableObjectRequest request, object userState) {
            if ((this.onBeginUnregisterManageableObjectDelegate == null)) {
                this.onBeginUnregisterManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginUnregisterManageableObject);
            }
            if ((this.onEndUnregisterManageableObjectDelegate == null)) {
                this.onEndUnregisterManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndUnregisterManageableObject);
            }
            if ((this.onUnregisterManageableObjectCompletedDelegate == null)) {
                this.onUnregisterManageableObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnregisterManageableObjectCompleted);
            }
            base.InvokeAsync(this.onBeginUnregisterManageableObjectDelegate, new object[] {
                        request}, this.onEndUnregisterManageableObjectDelegate, this.onUnregisterManageableObjectCompletedDelegate, userState);
        }
        
        public CreateManageableObjectResponse CreateManageableObject(CreateManageableObjectRequest request) {
            return base.Channel.CreateManageableObject(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateManageableObject(CreateManageableObjectRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateManageableObject(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CreateManageableObjectResponse EndCreateManageableObject(System.IAsyncResult result) {
            return base.Channel.EndCreateManageableObject(result);
        }
        
        private System.IAsyncResult OnBeginCreateManageableObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateManageableObjectRequest inValue0 = ((CreateManageableObjectRequest)(inValues[0]));
            return this.BeginCreateManageableObject(inValue0, callback, asyncState);
        }
        
        private object[] OnEndCreateManageableObject(System.IAsyncResult result) {
            CreateManageableObjectResponse retVal = this.EndCreateManageableObject(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateManageableObjectCompleted(object state) {
            if ((this.CreateManageableObjectCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateManageableObjectCompleted(this, new CreateManageableObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateManageableObjectAsync(CreateManageableObjectRequest request) {
            this.CreateManageableObjectAsync(request, null);
        }

        public void CreateManageableObjectAsync(CreateManageableObjectRequest request, object userState) {
            if ((this.onBeginCreateManageableObjectDelegate == null)) {
                this.onBeginCreateManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginCreateManageableObject);
            }
            if ((this.onEndCreateManageableObjectDelegate == null)) {
                this.onEndCreateManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndCreateManageableObject);
            }
            if ((this.onCreateManageableObjectCompletedDelegate == null)) {
                this.onCreateManageableObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateManageableObjectCompleted);
            }
            base.InvokeAsync(this.onBeginCreateManageableObjectDelegate, new object[] {
                        request}, this.onEndCreateManageableObjectDelegate, this.onCreateManageableObjectCompletedDelegate, userState);
        }
        
        public CreateManageableObjectWhithParametersResponse CreateManageableObjectWhithParameters(CreateManageableObjectWhithParametersRequest request) {
            return base.Channel.CreateManageableObjectWhithParameters(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateManageableObjectWhithParameters(CreateManageableObjectWhithParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateManageableObjectWhithParameters(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CreateManageableObjectWhithParametersResponse EndCreateManageableObjectWhithParameters(System.IAsyncResult result) {
            return base.Channel.EndCreateManageableObjectWhithParameters(result);
        }
        
        private System.IAsyncResult OnBeginCreateManageableObjectWhithParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateManageableObjectWhithParametersRequest inValue0 = ((CreateManageableObjectWhithParametersRequest)(inValues[0]));
            return this.BeginCreateManageableObjectWhithParameters(inValue0, callback, asyncState);
        }
        
        private object[] OnEndCreateManageableObjectWhithParameters(System.IAsyncResult result) {
            CreateManageableObjectWhithParametersResponse retVal = this.EndCreateManageableObjectWhithParameters(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateManageableObjectWhithParametersCompleted(object state) {
            if ((this.CreateManageableObjectWhithParametersCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateManageableObjectWhithParametersCompleted(this, new CreateManageableObjectWhithParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateManageableObjectWhithParametersAsync(CreateManageableObjectWhithParametersRequest request) {
            this.CreateManageableObjectWhithParametersAsync(request, null);
        }

        public void CreateManageableObjectWhithParametersAsync(CreateManageableObjectWhithParametersRequest request, object userState) {
            if ((this.onBeginCreateManageableObjectWhithParametersDelegate == null)) {
                this.onBeginCreateManageableObjectWhithParametersDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginCreateManageableObjectWhithParameters);
            }
            if ((this.onEndCreateManageableObjectWhithParametersDelegate == null)) {
                this.onEndCreateManageableObjectWhithParametersDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndCreateManageableObjectWhithParameters);
            }
            if ((this.onCreateManageableObjectWhithParametersCompletedDelegate == null)) {
                this.onCreateManageableObjectWhithParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateManageableObjectWhithParametersCompleted);
            }
            base.InvokeAsync(this.onBeginCreateManageableObjectWhithParametersDelegate, new object[] {
                        request}, this.onEndCreateManageableObjectWhithParametersDelegate, this.onCreateManageableObjectWhithParametersCompletedDelegate, userState);
        }
        
        public GetManageableObjectNamesResponse GetManageableObjectNames(GetManageableObjectNamesRequest request) {
            return base.Channel.GetManageableObjectNames(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetManageableObjectNames(GetManageableObjectNamesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetManageableObjectNames(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetManageableObjectNamesResponse EndGetManageableObjectNames(System.IAsyncResult result) {
            return base.Channel.EndGetManageableObjectNames(result);
        }
        
        private System.IAsyncResult OnBeginGetManageableObjectNames(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetManageableObjectNamesRequest inValue0 = ((GetManageableObjectNamesRequest)(inValues[0]));
            return this.BeginGetManageableObjectNames(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetManageableObjectNames(System.IAsyncResult result) {
            GetManageableObjectNamesResponse retVal = this.EndGetManageableObjectNames(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetManageableObjectNamesCompleted(object state) {
            if ((this.GetManageableObjectNamesCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetManageableObjectNamesCompleted(this, new GetManageableObjectNamesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetManageableObjectNamesAsync(GetManageableObjectNamesRequest request) {
            this.GetManageableObjectNamesAsync(request, null);
        }

        public void GetManageableObjectNamesAsync(GetManageableObjectNamesRequest request, object userState) {
            if ((this.onBeginGetManageableObjectNamesDelegate == null)) {
                this.onBeginGetManageableObjectNamesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetManageableObjectNames);
            }
            if ((this.onEndGetManageableObjectNamesDelegate == null)) {
                this.onEndGetManageableObjectNamesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetManageableObjectNames);
            }
            if ((this.onGetManageableObjectNamesCompletedDelegate == null)) {
                this.onGetManageableObjectNamesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManageableObjectNamesCompleted);
            }
            base.InvokeAsync(this.onBeginGetManageableObjectNamesDelegate, new object[] {
                        request}, this.onEndGetManageableObjectNamesDelegate, this.onGetManageableObjectNamesCompletedDelegate, userState);
        }
        
        public IsRegisteredResponse IsRegistered(IsRegisteredRequest request) {
            return base.Channel.IsRegistered(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsRegistered(IsRegisteredRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsRegistered(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public IsRegisteredResponse EndIsRegistered(System.IAsyncResult result) {
            return base.Channel.EndIsRegistered(result);
        }
        
        private System.IAsyncResult OnBeginIsRegistered(object[] inValues, System.AsyncCallback callback, object asyncState) {
            IsRegisteredRequest inValue0 = ((IsRegisteredRequest)(inValues[0]));
            return this.BeginIsRegistered(inValue0, callback, asyncState);
        }
        
        private object[] OnEndIsRegistered(System.IAsyncResult result) {
            IsRegisteredResponse retVal = this.EndIsRegistered(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsRegisteredCompleted(object state) {
            if ((this.IsRegisteredCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.IsRegisteredCompleted(this, new IsRegisteredCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsRegisteredAsync(IsRegisteredRequest request) {
            this.IsRegisteredAsync(request, null);
        }

        public void IsRegisteredAsync(IsRegisteredRequest request, object userState) {
            if ((this.onBeginIsRegisteredDelegate == null)) {
                this.onBeginIsRegisteredDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginIsRegistered);
            }
            if ((this.onEndIsRegisteredDelegate == null)) {
                this.onEndIsRegisteredDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndIsRegistered);
            }
            if ((this.onIsRegisteredCompletedDelegate == null)) {
                this.onIsRegisteredCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsRegisteredCompleted);
            }
            base.InvokeAsync(this.onBeginIsRegisteredDelegate, new object[] {
                        request}, this.onEndIsRegisteredDelegate, this.onIsRegisteredCompletedDelegate, userState);
        }
        
        public GetManageableObjectInfoResponse GetManageableObjectInfo(GetManageableObjectInfoRequest request) {
            return base.Channel.GetManageableObjectInfo(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetManageableObjectInfo(GetManageableObjectInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetManageableObjectInfo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetManageableObjectInfoResponse EndGetManageableObjectInfo(System.IAsyncResult result) {
            return base.Channel.EndGetManageableObjectInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetManageableObjectInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetManageableObjectInfoRequest inValue0 = ((GetManageableObjectInfoRequest)(inValues[0]));
            return this.BeginGetManageableObjectInfo(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetManageableObjectInfo(System.IAsyncResult result) {
            GetManageableObjectInfoResponse retVal = this.EndGetManageableObjectInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetManageableObjectInfoCompleted(object state) {
            if ((this.GetManageableObjectInfoCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetManageableObjectInfoCompleted(this, new GetManageableObjectInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetManageableObjectInfoAsync(GetManageableObjectInfoRequest request) {
            this.GetManageableObjectInfoAsync(request, null);
        }

        public void GetManageableObjectInfoAsync(GetManageableObjectInfoRequest request, object userState) {
            if ((this.onBeginGetManageableObjectInfoDelegate == null)) {
                this.onBeginGetManageableObjectInfoDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetManageableObjectInfo);
            }
            if ((this.onEndGetManageableObjectInfoDelegate == null)) {
                this.onEndGetManageableObjectInfoDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetManageableObjectInfo);
            }
            if ((this.onGetManageableObjectInfoCompletedDelegate == null)) {
                this.onGetManageableObjectInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManageableObjectInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetManageableObjectInfoDelegate, new object[] {
                        request}, this.onEndGetManageableObjectInfoDelegate, this.onGetManageableObjectInfoCompletedDelegate, userState);
        }
        
        public GetManageableObjectResponse GetManageableObject(GetManageableObjectRequest request) {
            return base.Channel.GetManageableObject(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetManageableObject(GetManageableObjectRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetManageableObject(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetManageableObjectResponse EndGetManageableObject(System.IAsyncResult result) {
            return base.Channel.EndGetManageableObject(result);
        }
        
        private System.IAsyncResult OnBeginGetManageableObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetManageableObjectRequest inValue0 = ((GetManageableObjectRequest)(inValues[0]));
            return this.BeginGetManageableObject(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetManageableObject(System.IAsyncResult result) {
            GetManageableObjectResponse retVal = this.EndGetManageableObject(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetManageableObjectCompleted(object state) {
            if ((this.GetManageableObjectCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetManageableObjectCompleted(this, new GetManageableObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetManageableObjectAsync(GetManageableObjectRequest request) {
            this.GetManageableObjectAsync(request, null);
        }

        public void GetManageableObjectAsync(GetManageableObjectRequest request, object userState) {
            if ((this.onBeginGetManageableObjectDelegate == null)) {
                this.onBeginGetManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetManageableObject);
            }
            if ((this.onEndGetManageableObjectDelegate == null)) {
                this.onEndGetManageableObjectDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetManageableObject);
            }
            if ((this.onGetManageableObjectCompletedDelegate == null)) {
                this.onGetManageableObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManageableObjectCompleted);
            }
            base.InvokeAsync(this.onBeginGetManageableObjectDelegate, new object[] {
                        request}, this.onEndGetManageableObjectDelegate, this.onGetManageableObjectCompletedDelegate, userState);
        }
        
        public GetPropertyResponse GetProperty(GetPropertyRequest request) {
            return base.Channel.GetProperty(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProperty(GetPropertyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProperty(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetPropertyResponse EndGetProperty(System.IAsyncResult result) {
            return base.Channel.EndGetProperty(result);
        }
        
        private System.IAsyncResult OnBeginGetProperty(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPropertyRequest inValue0 = ((GetPropertyRequest)(inValues[0]));
            return this.BeginGetProperty(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetProperty(System.IAsyncResult result) {
            GetPropertyResponse retVal = this.EndGetProperty(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPropertyCompleted(object state) {
            if ((this.GetPropertyCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPropertyCompleted(this, new GetPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPropertyAsync(GetPropertyRequest request) {
            this.GetPropertyAsync(request, null);
        }

        public void GetPropertyAsync(GetPropertyRequest request, object userState) {
            if ((this.onBeginGetPropertyDelegate == null)) {
                this.onBeginGetPropertyDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetProperty);
            }
            if ((this.onEndGetPropertyDelegate == null)) {
                this.onEndGetPropertyDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetProperty);
            }
            if ((this.onGetPropertyCompletedDelegate == null)) {
                this.onGetPropertyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPropertyCompleted);
            }
            base.InvokeAsync(this.onBeginGetPropertyDelegate, new object[] {
                        request}, this.onEndGetPropertyDelegate, this.onGetPropertyCompletedDelegate, userState);
        }
        
        public GetPropertiesResponse GetProperties(GetPropertiesRequest request) {
            return base.Channel.GetProperties(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProperties(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetPropertiesResponse EndGetProperties(System.IAsyncResult result) {
            return base.Channel.EndGetProperties(result);
        }
        
        private System.IAsyncResult OnBeginGetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPropertiesRequest inValue0 = ((GetPropertiesRequest)(inValues[0]));
            return this.BeginGetProperties(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetProperties(System.IAsyncResult result) {
            GetPropertiesResponse retVal = this.EndGetProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPropertiesCompleted(object state) {
            if ((this.GetPropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPropertiesCompleted(this, new GetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPropertiesAsync(GetPropertiesRequest request) {
            this.GetPropertiesAsync(request, null);
        }

        public void GetPropertiesAsync(GetPropertiesRequest request, object userState) {
            if ((this.onBeginGetPropertiesDelegate == null)) {
                this.onBeginGetPropertiesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetProperties);
            }
            if ((this.onEndGetPropertiesDelegate == null)) {
                this.onEndGetPropertiesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetProperties);
            }
            if ((this.onGetPropertiesCompletedDelegate == null)) {
                this.onGetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetPropertiesDelegate, new object[] {
                        request}, this.onEndGetPropertiesDelegate, this.onGetPropertiesCompletedDelegate, userState);
        }
        
        public SetPropertyResponse SetProperty(SetPropertyRequest request) {
            return base.Channel.SetProperty(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetProperty(SetPropertyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProperty(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetPropertyResponse EndSetProperty(System.IAsyncResult result) {
            return base.Channel.EndSetProperty(result);
        }
        
        private System.IAsyncResult OnBeginSetProperty(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetPropertyRequest inValue0 = ((SetPropertyRequest)(inValues[0]));
            return this.BeginSetProperty(inValue0, callback, asyncState);
        }
        
        private object[] OnEndSetProperty(System.IAsyncResult result) {
            SetPropertyResponse retVal = this.EndSetProperty(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetPropertyCompleted(object state) {
            if ((this.SetPropertyCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.SetPropertyCompleted(this, new SetPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetPropertyAsync(SetPropertyRequest request) {
            this.SetPropertyAsync(request, null);
        }

        public void SetPropertyAsync(SetPropertyRequest request, object userState) {
            if ((this.onBeginSetPropertyDelegate == null)) {
                this.onBeginSetPropertyDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginSetProperty);
            }
            if ((this.onEndSetPropertyDelegate == null)) {
                this.onEndSetPropertyDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndSetProperty);
            }
            if ((this.onSetPropertyCompletedDelegate == null)) {
                this.onSetPropertyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPropertyCompleted);
            }
            base.InvokeAsync(this.onBeginSetPropertyDelegate, new object[] {
                        request}, this.onEndSetPropertyDelegate, this.onSetPropertyCompletedDelegate, userState);
        }
        
        public SetPropertiesResponse SetProperties(SetPropertiesRequest request) {
            return base.Channel.SetProperties(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProperties(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetPropertiesResponse EndSetProperties(System.IAsyncResult result) {
            return base.Channel.EndSetProperties(result);
        }
        
        private System.IAsyncResult OnBeginSetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetPropertiesRequest inValue0 = ((SetPropertiesRequest)(inValues[0]));
            return this.BeginSetProperties(inValue0, callback, asyncState);
        }
        
        private object[] OnEndSetProperties(System.IAsyncResult result) {
            SetPropertiesResponse retVal = this.EndSetProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetPropertiesCompleted(object state) {
            if ((this.SetPropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.SetPropertiesCompleted(this, new SetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetPropertiesAsync(SetPropertiesRequest request) {
            this.SetPropertiesAsync(request, null);
        }

        public void SetPropertiesAsync(SetPropertiesRequest request, object userState) {
            if ((this.onBeginSetPropertiesDelegate == null)) {
                this.onBeginSetPropertiesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginSetProperties);
            }
            if ((this.onEndSetPropertiesDelegate == null)) {
                this.onEndSetPropertiesDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndSetProperties);
            }
            if ((this.onSetPropertiesCompletedDelegate == null)) {
                this.onSetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetPropertiesDelegate, new object[] {
                        request}, this.onEndSetPropertiesDelegate, this.onSetPropertiesCompletedDelegate, userState);
        }
        
        public InvokeOperationResponse InvokeOperation(InvokeOperationRequest request) {
            return base.Channel.InvokeOperation(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInvokeOperation(InvokeOperationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInvokeOperation(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public InvokeOperationResponse EndInvokeOperation(System.IAsyncResult result) {
            return base.Channel.EndInvokeOperation(result);
        }
        
        private System.IAsyncResult OnBeginInvokeOperation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InvokeOperationRequest inValue0 = ((InvokeOperationRequest)(inValues[0]));
            return this.BeginInvokeOperation(inValue0, callback, asyncState);
        }
        
        private object[] OnEndInvokeOperation(System.IAsyncResult result) {
            InvokeOperationResponse retVal = this.EndInvokeOperation(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInvokeOperationCompleted(object state) {
            if ((this.InvokeOperationCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.InvokeOperationCompleted(this, new InvokeOperationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InvokeOperationAsync(InvokeOperationRequest request) {
            this.InvokeOperationAsync(request, null);
        }

        public void InvokeOperationAsync(InvokeOperationRequest request, object userState) {
            if ((this.onBeginInvokeOperationDelegate == null)) {
                this.onBeginInvokeOperationDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginInvokeOperation);
            }
            if ((this.onEndInvokeOperationDelegate == null)) {
                this.onEndInvokeOperationDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndInvokeOperation);
            }
            if ((this.onInvokeOperationCompletedDelegate == null)) {
                this.onInvokeOperationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInvokeOperationCompleted);
            }
            base.InvokeAsync(this.onBeginInvokeOperationDelegate, new object[] {
                        request}, this.onEndInvokeOperationDelegate, this.onInvokeOperationCompletedDelegate, userState);
        }
        
        public GetNameResponse GetName(GetNameRequest request) {
            return base.Channel.GetName(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetName(GetNameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetName(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNameResponse EndGetName(System.IAsyncResult result) {
            return base.Channel.EndGetName(result);
        }
        
        private System.IAsyncResult OnBeginGetName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNameRequest inValue0 = ((GetNameRequest)(inValues[0]));
            return this.BeginGetName(inValue0, callback, asyncState);
        }
        
        private object[] OnEndGetName(System.IAsyncResult result) {
            GetNameResponse retVal = this.EndGetName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNameCompleted(object state) {
            if ((this.GetNameCompleted != null)) {
                System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRemoteManagementServer>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNameCompleted(this, new GetNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNameAsync(GetNameRequest request) {
            this.GetNameAsync(request, null);
        }

        public void GetNameAsync(GetNameRequest request, object userState) {
            if ((this.onBeginGetNameDelegate == null)) {
                this.onBeginGetNameDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.BeginOperationDelegate(this.OnBeginGetName);
            }
            if ((this.onEndGetNameDelegate == null)) {
                this.onEndGetNameDelegate = new System.ServiceModel.ClientBase<IRemoteManagementServer>.EndOperationDelegate(this.OnEndGetName);
            }
            if ((this.onGetNameCompletedDelegate == null)) {
                this.onGetNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNameCompleted);
            }
            base.InvokeAsync(this.onBeginGetNameDelegate, new object[] {
                        request}, this.onEndGetNameDelegate, this.onGetNameCompletedDelegate, userState);
        }
    }
}
