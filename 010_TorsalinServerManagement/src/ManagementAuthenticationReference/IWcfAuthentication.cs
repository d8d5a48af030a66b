namespace Torsalin.Server.Management.ManagementAuthenticationReference {
    using System;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ManagementAuthenticationReference.IWcfAuthentication")]
    [Torsalin.Common.WCF.CyclicReferencesAware(true)]
    public interface IWcfAuthentication {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/Login", ReplyAction="http://tempuri.org/IWcfAuthentication/LoginResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/LoginAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        LoginResponse Login(LoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfAuthentication/Login", ReplyAction="http://tempuri.org/IWcfAuthentication/LoginResponse")]
        System.IAsyncResult BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState);
        
        LoginResponse EndLogin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticate", ReplyAction="http://tempuri.org/IWcfAuthentication/DongleAuthenticateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticateAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault), Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticateAuthorisationFaultFault", Name="AuthorisationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        DongleAuthenticateResponse DongleAuthenticate(DongleAuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfAuthentication/DongleAuthenticate", ReplyAction="http://tempuri.org/IWcfAuthentication/DongleAuthenticateResponse")]
        System.IAsyncResult BeginDongleAuthenticate(DongleAuthenticateRequest request, System.AsyncCallback callback, object asyncState);
        
        DongleAuthenticateResponse EndDongleAuthenticate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/GetUsers", ReplyAction="http://tempuri.org/IWcfAuthentication/GetUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/GetUsersAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        GetUsersResponse GetUsers(GetUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfAuthentication/GetUsers", ReplyAction="http://tempuri.org/IWcfAuthentication/GetUsersResponse")]
        System.IAsyncResult BeginGetUsers(GetUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUsersResponse EndGetUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/AuthenticateByHash", ReplyAction="http://tempuri.org/IWcfAuthentication/AuthenticateByHashResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/AuthenticateByHashAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Environment.User))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Common.Querying.AuthorisationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Torsalin.Enums.UserRole))]
        AuthenticateByHashResponse AuthenticateByHash(AuthenticateByHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWcfAuthentication/AuthenticateByHash", ReplyAction="http://tempuri.org/IWcfAuthentication/AuthenticateByHashResponse")]
        System.IAsyncResult BeginAuthenticateByHash(AuthenticateByHashRequest request, System.AsyncCallback callback, object asyncState);
        
        AuthenticateByHashResponse EndAuthenticateByHash(System.IAsyncResult result);
    }
}
