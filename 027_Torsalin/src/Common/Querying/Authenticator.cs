/*
 * Authenticates one fixed login and password through an IClientAuthentication and keeps the
 * returned IUser on the client. A lock-guarded flag says whether authentication is needed again.
 * SetNeedAuthenticate raises it, and so does a check that 15 minutes have passed since the last
 * authentication. A successful GetUser clears the flag and restarts that timer.
 */
using System;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Класс для аутентификации. Сохраняет объект IUser на клиентской стороне на продолжительное время. 
    /// На сервер для аутентификации отправляет только login/password
    /// </summary>
    public class Authenticator:  IAuthenticator
    {
        /// <summary>
        /// Raised by SetNeedAuthenticate or by an expired timer, and cleared only by a successful
        /// GetUser.
        /// </summary>
        private bool needAuthenticate;
        private object needAuthenticateLock;
        private string userName;
        private string password;
        private IClientAuthentication clientAuthentication;
        private IUser currentUser;
        private DateTime lastAuthenticateTime;

        public Authenticator(IClientAuthentication clientAuthentication, string userName, string password)
        {
            this.needAuthenticateLock = new object();
            this.userName = userName;
            this.password = password;
            this.clientAuthentication = clientAuthentication;
            // Timing starts at construction, so GetNeedAuthenticate reports false for 15 minutes
            // unless SetNeedAuthenticate is called, even though currentUser is still null.
            this.lastAuthenticateTime = DateTime.Now;
        }

        public IUser GetUser()
        {
            lock (needAuthenticateLock)
            {
                try
                {
                    var user = this.clientAuthentication.Authenticate(userName, password);
                    lock (needAuthenticateLock)
                    {
                        this.currentUser = user;
                        needAuthenticate = false;
                    }
                }
                catch (Exception ex)
                {
                   
                    // Only the login is logged, not the password. The exception is rethrown, so
                    // the stored user, the flag and the timestamp keep their old values.
                    Logger.GetLogger(typeof(Authenticator).FullName).Error(string.Format("login={0}", userName), ex);
                    throw;
                }
            }
            // Reached only after Authenticate succeeds, so the 15-minute window restarts from
            // here.
            this.lastAuthenticateTime = DateTime.Now;
            return this.currentUser;
        }

        public bool UseSingleSession { get; set; }

        public string Login
        {
            get
            {
                return this.userName;
            }
        }

        public void SetNeedAuthenticate()
        {
            lock (needAuthenticateLock)
            {
                needAuthenticate = true;
            }
        }

        public bool GetNeedAuthenticate()
        {
            var result = true;
            lock (needAuthenticateLock)
            {
                result = needAuthenticate || ((DateTime.Now - this.lastAuthenticateTime).TotalMilliseconds > 900000); //обновление через 15 мин
                // Example: 900001 ms after the last authentication the check yields true and is
                // stored in the flag, which stays true until GetUser succeeds.
                this.needAuthenticate = result; 
            }
            return result;
        }
    }
}
