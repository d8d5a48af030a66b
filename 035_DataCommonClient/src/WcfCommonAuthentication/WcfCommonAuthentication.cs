namespace Data.Common.Client.WcfCommonAuthentication
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoginResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class LoginResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public object LoginResult;

        public LoginResponse()
        {
        }

        public LoginResponse(object LoginResult)
        {
            this.LoginResult = LoginResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "DongleAuthenticate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DongleAuthenticateRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public byte[] data;

        public DongleAuthenticateRequest()
        {
        }

        public DongleAuthenticateRequest(byte[] data)
        {
            this.data = data;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "DongleAuthenticateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DongleAuthenticateResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string DongleAuthenticateResult;

        public DongleAuthenticateResponse()
        {
        }

        public DongleAuthenticateResponse(string DongleAuthenticateResult)
        {
            this.DongleAuthenticateResult = DongleAuthenticateResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetUsersResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetUsersResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<object> GetUsersResult;

        public GetUsersResponse()
        {
        }

        public GetUsersResponse(System.Collections.Generic.List<object> GetUsersResult)
        {
            this.GetUsersResult = GetUsersResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "AuthenticateByHash", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class AuthenticateByHashRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string login;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public string enCodePass;

        public AuthenticateByHashRequest()
        {
        }

        public AuthenticateByHashRequest(string login, string enCodePass)
        {
            this.login = login;
            this.enCodePass = enCodePass;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "AuthenticateByHashResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class AuthenticateByHashResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public object AuthenticateByHashResult;

        public AuthenticateByHashResponse()
        {
        }

        public AuthenticateByHashResponse(object AuthenticateByHashResult)
        {
            this.AuthenticateByHashResult = AuthenticateByHashResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WcfAuthenticationClient : System.ServiceModel.ClientBase<IWcfAuthentication>, IWcfAuthentication
    {

        private System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginLoginDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndLoginDelegate;

        private System.Threading.SendOrPostCallback onLoginCompletedDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginDongleAuthenticateDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndDongleAuthenticateDelegate;

        private System.Threading.SendOrPostCallback onDongleAuthenticateCompletedDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginGetUsersDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndGetUsersDelegate;

        private System.Threading.SendOrPostCallback onGetUsersCompletedDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginAuthenticateByHashDelegate;

        private System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndAuthenticateByHashDelegate;

        private System.Threading.SendOrPostCallback onAuthenticateByHashCompletedDelegate;

        public event System.EventHandler<LoginCompletedEventArgs> LoginCompleted;

        public event System.EventHandler<DongleAuthenticateCompletedEventArgs> DongleAuthenticateCompleted;

        public event System.EventHandler<GetUsersCompletedEventArgs> GetUsersCompleted;

        public event System.EventHandler<AuthenticateByHashCompletedEventArgs> AuthenticateByHashCompleted;

        public WcfAuthenticationClient()
        {
        }

        public WcfAuthenticationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public WcfAuthenticationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public WcfAuthenticationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public WcfAuthenticationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public LoginResponse Login(LoginRequest request)
        {
            return base.Channel.Login(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLogin(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LoginResponse EndLogin(System.IAsyncResult result)
        {
            return base.Channel.EndLogin(result);
        }
        
        private System.IAsyncResult OnBeginLogin(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            LoginRequest request = ((LoginRequest)(inValues[0]));
            return this.BeginLogin(request, callback, asyncState);
        }
        
        private object[] OnEndLogin(System.IAsyncResult result)
        {
            LoginResponse retVal = this.EndLogin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoginCompleted(object state)
        {
            if ((this.LoginCompleted != null))
            {
                System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.LoginCompleted(this, new LoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoginAsync(LoginRequest request)
        {
            this.LoginAsync(request, null);
        }
        
        public void LoginAsync(LoginRequest request, object userState)
        {
            if ((this.onBeginLoginDelegate == null))
            {
                this.onBeginLoginDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginLogin);
            }
            if ((this.onEndLoginDelegate == null))
            {
                this.onEndLoginDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndLogin);
            }
            if ((this.onLoginCompletedDelegate == null))
            {
                this.onLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCompleted);
            }
            base.InvokeAsync(this.onBeginLoginDelegate, new object[] {
                        request}, this.onEndLoginDelegate, this.onLoginCompletedDelegate, userState);
        }

        public DongleAuthenticateResponse DongleAuthenticate(DongleAuthenticateRequest request)
        {
            return base.Channel.DongleAuthenticate(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDongleAuthenticate(DongleAuthenticateRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginDongleAuthenticate(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DongleAuthenticateResponse EndDongleAuthenticate(System.IAsyncResult result)
        {
            return base.Channel.EndDongleAuthenticate(result);
        }
        
        private System.IAsyncResult OnBeginDongleAuthenticate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            DongleAuthenticateRequest request = ((DongleAuthenticateRequest)(inValues[0]));
            return this.BeginDongleAuthenticate(request, callback, asyncState);
        }
        
        private object[] OnEndDongleAuthenticate(System.IAsyncResult result)
        {
            DongleAuthenticateResponse retVal = this.EndDongleAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDongleAuthenticateCompleted(object state)
        {
            if ((this.DongleAuthenticateCompleted != null))
            {
                System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.DongleAuthenticateCompleted(this, new DongleAuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DongleAuthenticateAsync(DongleAuthenticateRequest request)
        {
            this.DongleAuthenticateAsync(request, null);
        }
        
        public void DongleAuthenticateAsync(DongleAuthenticateRequest request, object userState)
        {
            if ((this.onBeginDongleAuthenticateDelegate == null))
            {
                this.onBeginDongleAuthenticateDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginDongleAuthenticate);
            }
            if ((this.onEndDongleAuthenticateDelegate == null))
            {
                this.onEndDongleAuthenticateDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndDongleAuthenticate);
            }
            if ((this.onDongleAuthenticateCompletedDelegate == null))
            {
                this.onDongleAuthenticateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDongleAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginDongleAuthenticateDelegate, new object[] {
                        request}, this.onEndDongleAuthenticateDelegate, this.onDongleAuthenticateCompletedDelegate, userState);
        }

        public GetUsersResponse GetUsers(GetUsersRequest request)
        {
            return base.Channel.GetUsers(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUsers(GetUsersRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetUsers(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetUsersResponse EndGetUsers(System.IAsyncResult result)
        {
            return base.Channel.EndGetUsers(result);
        }
        
        private System.IAsyncResult OnBeginGetUsers(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetUsersRequest request = ((GetUsersRequest)(inValues[0]));
            return this.BeginGetUsers(request, callback, asyncState);
        }
        
        private object[] OnEndGetUsers(System.IAsyncResult result)
        {
            GetUsersResponse retVal = this.EndGetUsers(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUsersCompleted(object state)
        {
            if ((this.GetUsersCompleted != null))
            {
                System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUsersCompleted(this, new GetUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUsersAsync(GetUsersRequest request)
        {
            this.GetUsersAsync(request, null);
        }
        
        public void GetUsersAsync(GetUsersRequest request, object userState)
        {
            if ((this.onBeginGetUsersDelegate == null))
            {
                this.onBeginGetUsersDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginGetUsers);
            }
            if ((this.onEndGetUsersDelegate == null))
            {
                this.onEndGetUsersDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndGetUsers);
            }
            if ((this.onGetUsersCompletedDelegate == null))
            {
                this.onGetUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUsersCompleted);
            }
            base.InvokeAsync(this.onBeginGetUsersDelegate, new object[] {
                        request}, this.onEndGetUsersDelegate, this.onGetUsersCompletedDelegate, userState);
        }

        public AuthenticateByHashResponse AuthenticateByHash(AuthenticateByHashRequest request)
        {
            return base.Channel.AuthenticateByHash(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAuthenticateByHash(AuthenticateByHashRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginAuthenticateByHash(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AuthenticateByHashResponse EndAuthenticateByHash(System.IAsyncResult result)
        {
            return base.Channel.EndAuthenticateByHash(result);
        }
        
        private System.IAsyncResult OnBeginAuthenticateByHash(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            AuthenticateByHashRequest request = ((AuthenticateByHashRequest)(inValues[0]));
            return this.BeginAuthenticateByHash(request, callback, asyncState);
        }
        
        private object[] OnEndAuthenticateByHash(System.IAsyncResult result)
        {
            AuthenticateByHashResponse retVal = this.EndAuthenticateByHash(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAuthenticateByHashCompleted(object state)
        {
            if ((this.AuthenticateByHashCompleted != null))
            {
                System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.AuthenticateByHashCompleted(this, new AuthenticateByHashCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AuthenticateByHashAsync(AuthenticateByHashRequest request)
        {
            this.AuthenticateByHashAsync(request, null);
        }
        
        public void AuthenticateByHashAsync(AuthenticateByHashRequest request, object userState)
        {
            if ((this.onBeginAuthenticateByHashDelegate == null))
            {
                this.onBeginAuthenticateByHashDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginAuthenticateByHash);
            }
            if ((this.onEndAuthenticateByHashDelegate == null))
            {
                this.onEndAuthenticateByHashDelegate = new System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndAuthenticateByHash);
            }
            if ((this.onAuthenticateByHashCompletedDelegate == null))
            {
                this.onAuthenticateByHashCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthenticateByHashCompleted);
            }
            base.InvokeAsync(this.onBeginAuthenticateByHashDelegate, new object[] {
                        request}, this.onEndAuthenticateByHashDelegate, this.onAuthenticateByHashCompletedDelegate, userState);
        }
    }
}
