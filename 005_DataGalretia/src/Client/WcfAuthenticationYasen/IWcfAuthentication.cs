namespace Data.Galretia.Client.WcfAuthenticationYasen {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WcfAuthenticationYasen.IWcfAuthentication")]
    public interface IWcfAuthentication {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/Login", ReplyAction="http://tempuri.org/IWcfAuthentication/LoginResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/LoginAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<Torsalin.Common.Environment.UserAffilation>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.UserAffilation))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        LoginResponse Login(LoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticate", ReplyAction="http://tempuri.org/IWcfAuthentication/DongleAuthenticateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticateAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticateAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        DongleAuthenticateResponse DongleAuthenticate(DongleAuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/GetUsers", ReplyAction="http://tempuri.org/IWcfAuthentication/GetUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/GetUsersAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<Torsalin.Common.Environment.UserAffilation>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.UserAffilation))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        GetUsersResponse GetUsers(GetUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/AuthenticateByHash", ReplyAction="http://tempuri.org/IWcfAuthentication/AuthenticateByHashResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/AuthenticateByHashAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<Torsalin.Common.Environment.UserAffilation>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.UserAffilation))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        AuthenticateByHashResponse AuthenticateByHash(AuthenticateByHashRequest request);
    }
}
