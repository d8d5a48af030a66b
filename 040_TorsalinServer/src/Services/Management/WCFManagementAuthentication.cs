using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Server.Services.Permission;

namespace Torsalin.Server.Services.Management
{
    /// <summary>
    /// The management sign-in the clients open at WcfAuthenticationManagement: a user the
    /// management authentication accepts gets a session (SessionId) in the user sessions, which
    /// the management server's calls then carry.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class WCFManagementAuthentication : IWcfAuthentication
    {
        private readonly IAuthentication authentication;
        private readonly IUserSession userSession;

        public WCFManagementAuthentication(IAuthentication authentication, IUserSession userSession)
        {
            this.authentication = authentication;
            this.userSession = userSession;
        }

        public IUser Login(string login, string password)
        {
            return Session(authentication.Authenticate(login, password), login);
        }

        public string DongleAuthenticate(byte[] data)
        {
            return authentication.DongleAuthenticate(data);
        }

        public IList<IUser> GetUsers()
        {
            return authentication.GetUsers();
        }

        public IUser AuthenticateByHash(string login, string enCodePass)
        {
            return Session(authentication.AuthenticateByHash(login, enCodePass), login);
        }

        private IUser Session(IUser user, string login)
        {
            if (user == null)
            {
                Exception error = new UnauthorizedAccessException("Пользователь '" + login + "' не прошёл аутентификацию");
                throw new FaultException<AuthenticationFault>(new AuthenticationFault(error), error.Message);
            }

            user.SessionId = userSession.RegisterUser(user);
            return user;
        }
    }
}
