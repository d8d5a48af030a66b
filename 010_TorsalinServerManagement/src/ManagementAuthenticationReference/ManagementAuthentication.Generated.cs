/*
 * Declares a WCF client proxy for an authentication service, together with two of the message
 * types it exchanges. The proxy exposes four operations: Login, DongleAuthenticate, GetUsers and
 * AuthenticateByHash. Each operation can be called in three ways: as a blocking call, as a
 * Begin/End pair over the channel, or as an event-based XAsync call that raises XCompleted. For
 * the event-based path, XAsync hands three cached delegates to ClientBase.InvokeAsync. OnBeginX
 * unpacks the request and calls BeginX. OnEndX calls EndX and boxes the reply. OnXCompleted turns
 * the completion state into typed event arguments.
 */
namespace Torsalin.Server.Management.ManagementAuthenticationReference {
    /// <summary>
    /// Wrapped message contract: the body is enclosed in a GetUsersResponse element, and its single
    /// member is read or written at position zero.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="GetUsersResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetUsersResponse {
        
        /// <summary>
        /// Items come back typed only as object, so each caller must cast them to whatever the
        /// service actually sent.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public global::System.Collections.Generic.List<object> GetUsersResult;
        
        public GetUsersResponse() {
        }
        
        /// <summary>
        /// Lets a reply be built with its list already set; the parameterless constructor leaves
        /// the field null for the serializer to fill.
        /// </summary>
        public GetUsersResponse(global::System.Collections.Generic.List<object> GetUsersResult) {
            this.GetUsersResult = GetUsersResult;
        }
    }

    /// <summary>
    /// Wrapped request contract whose body sits in an AuthenticateByHash element; login is written
    /// before enCodePass because of their Order values.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateByHash", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AuthenticateByHashRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string login;
        
        /// <summary>
        /// Order 1 places this element after login. Changing either Order value changes the element
        /// sequence on the wire, so it must still match what the service expects.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string enCodePass;
        
        public AuthenticateByHashRequest() {
        }
        
        /// <summary>
        /// Copies both values straight into the body fields. Nothing is checked, so null strings go
        /// out as they are.
        /// </summary>
        public AuthenticateByHashRequest(string login, string enCodePass) {
            this.login = login;
            this.enCodePass = enCodePass;
        }
    }

    /// <summary>
    /// Proxy for IWcfAuthentication, built on ClientBase, so the channel is created and owned by
    /// the base. Every operation follows the same pattern: a sync method and a Begin/End pair
    /// forward to base.Channel. The XAsync method routes through InvokeAsync. ClientBase then posts
    /// completion to the synchronization context captured when the call started.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WcfAuthenticationClient : global::System.ServiceModel.ClientBase<IWcfAuthentication>, IWcfAuthentication {
        
        /// <summary>
        /// Raised from OnLoginCompleted only when a handler is attached. A failed call does not
        /// throw here; the exception arrives in the event arguments' Error instead.
        /// </summary>
        public event System.EventHandler<LoginCompletedEventArgs> LoginCompleted;
        
        public event System.EventHandler<DongleAuthenticateCompletedEventArgs> DongleAuthenticateCompleted;
        
        public event System.EventHandler<GetUsersCompletedEventArgs> GetUsersCompleted;
        
        public event System.EventHandler<AuthenticateByHashCompletedEventArgs> AuthenticateByHashCompleted;
        
        /// <summary>
        /// The three Login delegates are created on the first LoginAsync call and reused for every
        /// later call, so repeated async calls allocate no new delegates.
        /// </summary>
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginLoginDelegate;
        
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndLoginDelegate;
        
        private global::System.Threading.SendOrPostCallback onLoginCompletedDelegate;
        
        /// <summary>
        /// Same caching scheme as the Login delegates, serving DongleAuthenticateAsync.
        /// </summary>
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginDongleAuthenticateDelegate;
        
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndDongleAuthenticateDelegate;
        
        private global::System.Threading.SendOrPostCallback onDongleAuthenticateCompletedDelegate;
        
        /// <summary>
        /// Same caching scheme, serving GetUsersAsync.
        /// </summary>
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginGetUsersDelegate;
        
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndGetUsersDelegate;
        
        private global::System.Threading.SendOrPostCallback onGetUsersCompletedDelegate;
        
        /// <summary>
        /// Same caching scheme, serving AuthenticateByHashAsync.
        /// </summary>
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate onBeginAuthenticateByHashDelegate;
        
        private global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate onEndAuthenticateByHashDelegate;
        
        private global::System.Threading.SendOrPostCallback onAuthenticateByHashCompletedDelegate;
        
        /// <summary>
        /// Relies on ClientBase to take the endpoint for IWcfAuthentication from configuration; the
        /// base throws if it finds none or finds several candidates.
        /// </summary>
        public WcfAuthenticationClient() {
        }
        
        public WcfAuthenticationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Uses the named configuration entry but replaces its address with the given string.
        /// </summary>
        public WcfAuthenticationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfAuthenticationClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the proxy entirely in code, so no configuration entry is needed.
        /// </summary>
        public WcfAuthenticationClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Blocks the calling thread until the reply arrives. Accessing Channel makes ClientBase
        /// open the channel if it is not open yet.
        /// </summary>
        public LoginResponse Login(LoginRequest request) {
            return base.Channel.Login(request);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this from default IntelliSense listings. The returned
        /// IAsyncResult must be passed to EndLogin to obtain the reply.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginLogin(LoginRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogin(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public LoginResponse EndLogin(global::System.IAsyncResult result) {
            return base.Channel.EndLogin(result);
        }
        
        /// <summary>
        /// InvokeAsync passes back the array built in LoginAsync, so the request is always at index
        /// 0.
        /// </summary>
        private global::System.IAsyncResult OnBeginLogin(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            LoginRequest request = ((LoginRequest)(inValues[0]));
            return this.BeginLogin(request, callback, asyncState);
        }
        
        /// <summary>
        /// The reply is boxed as a one-element array, and ClientBase passes that array on as
        /// Results to the completion handler.
        /// </summary>
        private object[] OnEndLogin(global::System.IAsyncResult result) {
            LoginResponse retVal = this.EndLogin(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The state is the InvokeAsyncCompletedEventArgs built by ClientBase. Results, Error,
        /// Cancelled and UserState are copied into the typed LoginCompletedEventArgs. With no
        /// subscriber, the reply is simply dropped.
        /// </summary>
        private void OnLoginCompleted(object state) {
            if ((this.LoginCompleted != null)) {
                global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.LoginCompleted(this, new LoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so handlers cannot tell concurrent calls apart by state.
        /// </summary>
        public void LoginAsync(LoginRequest request) {
            this.LoginAsync(request, null);
        }
        
        /// <summary>
        /// The delegates must exist before InvokeAsync runs, which is why they are created lazily
        /// here and not in the constructors.
        /// </summary>
        public void LoginAsync(LoginRequest request, object userState) {
            if ((this.onBeginLoginDelegate == null)) {
                this.onBeginLoginDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginLogin);
            }
            if ((this.onEndLoginDelegate == null)) {
                this.onEndLoginDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndLogin);
            }
            if ((this.onLoginCompletedDelegate == null)) {
                this.onLoginCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnLoginCompleted);
            }
            // Returns at once. The begin, end and completed delegates then run in that order as
            // the call progresses, and the userState given here is handed back in the event
            // arguments.
            base.InvokeAsync(this.onBeginLoginDelegate, new object[] {
                        request}, this.onEndLoginDelegate, this.onLoginCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call through the shared channel, like Login.
        /// </summary>
        public DongleAuthenticateResponse DongleAuthenticate(DongleAuthenticateRequest request) {
            return base.Channel.DongleAuthenticate(request);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginDongleAuthenticate(DongleAuthenticateRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDongleAuthenticate(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public DongleAuthenticateResponse EndDongleAuthenticate(global::System.IAsyncResult result) {
            return base.Channel.EndDongleAuthenticate(result);
        }
        
        /// <summary>
        /// Index 0 holds the request placed there by DongleAuthenticateAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginDongleAuthenticate(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            DongleAuthenticateRequest request = ((DongleAuthenticateRequest)(inValues[0]));
            return this.BeginDongleAuthenticate(request, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the reply so it reaches the completion handler as Results.
        /// </summary>
        private object[] OnEndDongleAuthenticate(global::System.IAsyncResult result) {
            DongleAuthenticateResponse retVal = this.EndDongleAuthenticate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises DongleAuthenticateCompleted with the copied completion state; errors arrive in
        /// Error and are not thrown.
        /// </summary>
        private void OnDongleAuthenticateCompleted(object state) {
            if ((this.DongleAuthenticateCompleted != null)) {
                global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.DongleAuthenticateCompleted(this, new DongleAuthenticateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void DongleAuthenticateAsync(DongleAuthenticateRequest request) {
            this.DongleAuthenticateAsync(request, null);
        }
        
        /// <summary>
        /// Creates the three cached delegates on first use, then starts the call without blocking.
        /// </summary>
        public void DongleAuthenticateAsync(DongleAuthenticateRequest request, object userState) {
            if ((this.onBeginDongleAuthenticateDelegate == null)) {
                this.onBeginDongleAuthenticateDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginDongleAuthenticate);
            }
            if ((this.onEndDongleAuthenticateDelegate == null)) {
                this.onEndDongleAuthenticateDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndDongleAuthenticate);
            }
            if ((this.onDongleAuthenticateCompletedDelegate == null)) {
                this.onDongleAuthenticateCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnDongleAuthenticateCompleted);
            }
            base.InvokeAsync(this.onBeginDongleAuthenticateDelegate, new object[] {
                        request}, this.onEndDongleAuthenticateDelegate, this.onDongleAuthenticateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call whose reply wraps a List of object, as described by GetUsersResponse.
        /// </summary>
        public GetUsersResponse GetUsers(GetUsersRequest request) {
            return base.Channel.GetUsers(request);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetUsers(GetUsersRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUsers(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetUsersResponse EndGetUsers(global::System.IAsyncResult result) {
            return base.Channel.EndGetUsers(result);
        }
        
        /// <summary>
        /// The request is read back from index 0 of the array built in GetUsersAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetUsers(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            GetUsersRequest request = ((GetUsersRequest)(inValues[0]));
            return this.BeginGetUsers(request, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the GetUsersResponse so it reaches OnGetUsersCompleted as Results.
        /// </summary>
        private object[] OnEndGetUsers(global::System.IAsyncResult result) {
            GetUsersResponse retVal = this.EndGetUsers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Copies the completion state into GetUsersCompletedEventArgs and raises
        /// GetUsersCompleted, but only if a handler is attached.
        /// </summary>
        private void OnGetUsersCompleted(object state) {
            if ((this.GetUsersCompleted != null)) {
                global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUsersCompleted(this, new GetUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void GetUsersAsync(GetUsersRequest request) {
            this.GetUsersAsync(request, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other XAsync methods; the reply comes only through
        /// GetUsersCompleted.
        /// </summary>
        public void GetUsersAsync(GetUsersRequest request, object userState) {
            if ((this.onBeginGetUsersDelegate == null)) {
                this.onBeginGetUsersDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginGetUsers);
            }
            if ((this.onEndGetUsersDelegate == null)) {
                this.onEndGetUsersDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndGetUsers);
            }
            if ((this.onGetUsersCompletedDelegate == null)) {
                this.onGetUsersCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetUsersCompleted);
            }
            base.InvokeAsync(this.onBeginGetUsersDelegate, new object[] {
                        request}, this.onEndGetUsersDelegate, this.onGetUsersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends login and enCodePass in the order set on
        /// AuthenticateByHashRequest.
        /// </summary>
        public AuthenticateByHashResponse AuthenticateByHash(AuthenticateByHashRequest request) {
            return base.Channel.AuthenticateByHash(request);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginAuthenticateByHash(AuthenticateByHashRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticateByHash(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public AuthenticateByHashResponse EndAuthenticateByHash(global::System.IAsyncResult result) {
            return base.Channel.EndAuthenticateByHash(result);
        }
        
        /// <summary>
        /// Unpacks the request from index 0 of the array passed to InvokeAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginAuthenticateByHash(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            AuthenticateByHashRequest request = ((AuthenticateByHashRequest)(inValues[0]));
            return this.BeginAuthenticateByHash(request, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the reply as the one-element Results array.
        /// </summary>
        private object[] OnEndAuthenticateByHash(global::System.IAsyncResult result) {
            AuthenticateByHashResponse retVal = this.EndAuthenticateByHash(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises AuthenticateByHashCompleted when a handler is attached; a failed call is reported
        /// through Error, not thrown.
        /// </summary>
        private void OnAuthenticateByHashCompleted(object state) {
            if ((this.AuthenticateByHashCompleted != null)) {
                global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<IWcfAuthentication>.InvokeAsyncCompletedEventArgs)(state));
                this.AuthenticateByHashCompleted(this, new AuthenticateByHashCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void AuthenticateByHashAsync(AuthenticateByHashRequest request) {
            this.AuthenticateByHashAsync(request, null);
        }
        
        /// <summary>
        /// Creates the cached delegates on first use, then starts the call. The result is delivered
        /// only through AuthenticateByHashCompleted, on the context captured at this call.
        /// </summary>
        public void AuthenticateByHashAsync(AuthenticateByHashRequest request, object userState) {
            if ((this.onBeginAuthenticateByHashDelegate == null)) {
                this.onBeginAuthenticateByHashDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.BeginOperationDelegate(this.OnBeginAuthenticateByHash);
            }
            if ((this.onEndAuthenticateByHashDelegate == null)) {
                this.onEndAuthenticateByHashDelegate = new global::System.ServiceModel.ClientBase<IWcfAuthentication>.EndOperationDelegate(this.OnEndAuthenticateByHash);
            }
            if ((this.onAuthenticateByHashCompletedDelegate == null)) {
                this.onAuthenticateByHashCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnAuthenticateByHashCompleted);
            }
            base.InvokeAsync(this.onBeginAuthenticateByHashDelegate, new object[] {
                        request}, this.onEndAuthenticateByHashDelegate, this.onAuthenticateByHashCompletedDelegate, userState);
        }
    }
}
