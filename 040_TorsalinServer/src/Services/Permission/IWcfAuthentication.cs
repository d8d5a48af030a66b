/*
 * WCF contract exposing login, dongle and hash-named authentication and the user list. Known types
 * come from AuthenticationHelper.RegisterKnownTypes, because results are typed as the IUser
 * interface.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.WCF;
using System.ServiceModel.Web;

namespace Torsalin.Server.Services.Permission {
    [CyclicReferencesAware(true)]
    [ServiceKnownType("RegisterKnownTypes", typeof(AuthenticationHelper))]
    [ServiceContract]
    public interface IWcfAuthentication {
        [FaultContract(typeof(AuthenticationFault))]
        [OperationContract]
        IUser Login(string login, string password);

        /// <summary>
        /// This is the only operation here that may also fail with an AuthorisationFault.
        /// </summary>
        [FaultContract(typeof(AuthorisationFault))]
        [FaultContract(typeof(AuthenticationFault))]
        [OperationContract]
        string DongleAuthenticate(byte[] data);

        [OperationContract]
        [FaultContract(typeof(AuthenticationFault))]
        IList<IUser> GetUsers();

        [FaultContract(typeof(AuthenticationFault))]
        [OperationContract]
        IUser AuthenticateByHash(string login, string enCodePass);
    }
}
