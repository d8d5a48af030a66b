namespace Data.Galretia.Client.WcfAuthenticationYasen {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WcfAuthenticationClient : System.ServiceModel.ClientBase<IWcfAuthentication>, IWcfAuthentication {
        
        public WcfAuthenticationClient() : 
                base() {
        }
        
        public WcfAuthenticationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WcfAuthenticationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfAuthenticationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfAuthenticationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public LoginResponse Login(LoginRequest request) { return base.Channel.Login(request); }
        public DongleAuthenticateResponse DongleAuthenticate(DongleAuthenticateRequest request) { return base.Channel.DongleAuthenticate(request); }
        public GetUsersResponse GetUsers(GetUsersRequest request) { return base.Channel.GetUsers(request); }
        public AuthenticateByHashResponse AuthenticateByHash(AuthenticateByHashRequest request) { return base.Channel.AuthenticateByHash(request); }
    }
}
