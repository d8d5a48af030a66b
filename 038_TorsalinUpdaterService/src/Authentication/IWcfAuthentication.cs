namespace Torsalin.Updater.Service.Authentication {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="Authentication.IWcfAuthentication")]
    public interface IWcfAuthentication {
        
        [OperationContractAttribute(Action="http://tempuri.org/IWcfAuthentication/Login", ReplyAction="http://tempuri.org/IWcfAuthentication/LoginResponse")]
        [FaultContractAttribute(typeof(Torsalin.Common.Querying.AuthenticationFault), Action="http://tempuri.org/IWcfAuthentication/LoginAuthenticationFaultFault", Name="AuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Common.Querying")]
        [ServiceKnownType(typeof(Torsalin.Common.Querying.AuthenticationFault))]
        [ServiceKnownType(typeof(Torsalin.Enums.UserRole))]
        [ServiceKnownType(typeof(Torsalin.Common.Environment.User))]
        [ServiceKnownType(typeof(System.ServiceModel.ExceptionDetail))]
        LoginResponse Login(LoginRequest request);
    }
}
