namespace Data.Galretia.Client.WcfAuthenticationYasen {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Login", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoginRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public string login;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string password;
        public LoginRequest() { }
        public LoginRequest(string login, string password) { this.login = login; this.password = password; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoginResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoginResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object LoginResult;
        public LoginResponse() { }
        public LoginResponse(object LoginResult) { this.LoginResult = LoginResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DongleAuthenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DongleAuthenticateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public byte[] data;
        public DongleAuthenticateRequest() { }
        public DongleAuthenticateRequest(byte[] data) { this.data = data; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DongleAuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DongleAuthenticateResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public string DongleAuthenticateResult;
        public DongleAuthenticateResponse() { }
        public DongleAuthenticateResponse(string DongleAuthenticateResult) { this.DongleAuthenticateResult = DongleAuthenticateResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUsers", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetUsersRequest {
        public GetUsersRequest() { }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUsersResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetUsersResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public System.Collections.Generic.List<object> GetUsersResult;
        public GetUsersResponse() { }
        public GetUsersResponse(System.Collections.Generic.List<object> GetUsersResult) { this.GetUsersResult = GetUsersResult; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateByHash", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AuthenticateByHashRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public string login;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)] public string enCodePass;
        public AuthenticateByHashRequest() { }
        public AuthenticateByHashRequest(string login, string enCodePass) { this.login = login; this.enCodePass = enCodePass; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateByHashResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AuthenticateByHashResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)] public object AuthenticateByHashResult;
        public AuthenticateByHashResponse() { }
        public AuthenticateByHashResponse(object AuthenticateByHashResult) { this.AuthenticateByHashResult = AuthenticateByHashResult; }
    }
}
