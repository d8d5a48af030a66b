/*
 * Contract for authenticating a user from a login and password (Authenticate, AuthenticateByHash)
 * or from dongle bytes. It also lists users and holds a settable DonglesPath.
 */
using Torsalin.Common.Environment;
using System.Collections.Generic;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Querying;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using Torsalin.Common.WCF;

namespace Torsalin.Server.Services.Permission {
    public interface IAuthentication {
        IUser Authenticate(string login, string password);
        string DongleAuthenticate(byte[] data);
        string DonglesPath { get; set; }
        IList<IUser> GetUsers();
        IUser AuthenticateByHash(string login, string password);
    }
}
