namespace Torsalin.Server.Management.ManagementAuthenticationReference {
    using System.ServiceModel;
    using Torsalin.Server.Management.ManagementServerReference;
    
    // The rest of the generated authentication reference (IWcfAuthentication in 040,
    // Services/Permission): the wrapped messages and completed-event arguments of its operations.
    
    [MessageContract(WrapperName="Login", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoginRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string login;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string password;
        
        public LoginRequest() {
        }
        
        public LoginRequest(string login, string password) {
            this.login = login; this.password = password;
        }
    }
    
    [MessageContract(WrapperName="LoginResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoginResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object LoginResult;
        
        public LoginResponse() {
        }
        
        public LoginResponse(object LoginResult) {
            this.LoginResult = LoginResult;
        }
    }
    
    [MessageContract(WrapperName="DongleAuthenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DongleAuthenticateRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public byte[] data;
        
        public DongleAuthenticateRequest() {
        }
        
        public DongleAuthenticateRequest(byte[] data) {
            this.data = data;
        }
    }
    
    [MessageContract(WrapperName="DongleAuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DongleAuthenticateResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string DongleAuthenticateResult;
        
        public DongleAuthenticateResponse() {
        }
        
        public DongleAuthenticateResponse(string DongleAuthenticateResult) {
            this.DongleAuthenticateResult = DongleAuthenticateResult;
        }
    }
    
    [MessageContract(WrapperName="GetUsers", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetUsersRequest {
        
        public GetUsersRequest() {
        }
    }
    
    [MessageContract(WrapperName="AuthenticateByHashResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AuthenticateByHashResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public object AuthenticateByHashResult;
        
        public AuthenticateByHashResponse() {
        }
        
        public AuthenticateByHashResponse(object AuthenticateByHashResult) {
            this.AuthenticateByHashResult = AuthenticateByHashResult;
        }
    }
    
    public class LoginCompletedEventArgs : CompletedEventArgs<LoginResponse> {
        public LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class DongleAuthenticateCompletedEventArgs : CompletedEventArgs<DongleAuthenticateResponse> {
        public DongleAuthenticateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetUsersCompletedEventArgs : CompletedEventArgs<GetUsersResponse> {
        public GetUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
    
    public class AuthenticateByHashCompletedEventArgs : CompletedEventArgs<AuthenticateByHashResponse> {
        public AuthenticateByHashCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) {
        }
    }
}
