/*
 * Stores the address settings and credentials for a remote service and, when downloading,
 * configures the shared YasenClient, authenticates through an IasAuth client and logs YasenClient
 * in with the token and the string returned by GetSDS. The constructor only stores settings, and
 * all network work happens in Download. Any failure in that sequence is logged as fatal and
 * rethrown, wrapped in a new Exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Services.FireDownloader
{
    public class FireCardDownloader : IFireCardDownloader
    {
        #region Private fields

        private string remoteIpAdress;
        private string remotePort;
        private string remoteIasLogin;
        private string remoteIasPassword;
        private string remoteRootWcf;
        private string remoteIasAuthWcfAddress;
        private string remoteIasCCWcfAddress;
        /// <summary>
        /// Assigned in Download after a successful login, or in the catch block if it is still
        /// null.
        /// </summary>
        private Torsalin.Common.Logging.Logger logger;

        #endregion

        public FireCardDownloader(string remoteIpAdress, string remotePort, string remoteIasLogin, string remoteIasPassword,
            string remoteRootWcf, string remoteIasAuthWcfAddress, string remoteIasCCWcfAddress)
        {
            this.remoteIpAdress = remoteIpAdress;
            this.remotePort = remotePort;
            this.remoteIasLogin = remoteIasLogin;
            this.remoteIasPassword = remoteIasPassword;
            this.remoteRootWcf = remoteRootWcf;
            this.remoteIasAuthWcfAddress = remoteIasAuthWcfAddress;
            this.remoteIasCCWcfAddress = remoteIasCCWcfAddress;
        }


        public IList<Fires> Download(System.Linq.Expressions.Expression<Func<ObjectQuery<Data.Galretia.Model.Old.Fires>, IQueryable<Data.Galretia.Model.Old.Fires>>> query = null)
        {
            try
            {
                // YasenClient is configured statically before login, so the later Login call uses
                // these address settings.
                YasenClient.Configurate(remoteIpAdress, remotePort, remoteRootWcf);
                IIasAuth iasClient = new IasAuthClient();
                iasClient.SetConfig(remoteIpAdress, remotePort, remoteIasAuthWcfAddress);
                CredentialDTO credential = new CredentialDTO { Login = remoteIasLogin, PassPhrase = remoteIasPassword };

                var token = iasClient.Authenticate(credential, "");
                string usrDict = iasClient.GetSDS(token);

                // Login needs both the token and the GetSDS result, so authentication must succeed
                // first.
                YasenClient.Login(token, usrDict);

                logger = Torsalin.Common.Logging.LoggerFactory.GetLogger(this);
                logger.Event = "FireCardDownloader";
            }
            catch (Exception e)
            {
                // A failure before the logger was assigned leaves it null on a first call, so it
                // is created here.
                if (logger == null)
                    logger = Torsalin.Common.Logging.LoggerFactory.GetLogger(this);
                logger.Event = "Импорт БД КФХС";
                logger.Fatal("Ошибка при загрузке базы", e);
                // The caught exception becomes the inner exception, so callers still see the
                // cause.
                throw new Exception("Ошибка при загрузке базы", e);
            }
            return null;
        }
    }
}
