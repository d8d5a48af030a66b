/*
 * Holds the connection settings for a remote service (root, client-context and auth addresses,
 * plus a login and password) and answers message-driven requests. ProcessRequest reads each
 * request as a Commands value and returns null whatever the command. Both Dispose methods have
 * empty bodies.
 */
using System;
using System.Runtime.InteropServices;
using Priravo.Common.Model;
using Priravo.Server.Model;
using Torsalin.Common.Environment;
using Torsalin.Server.Services.Processing.MessageDriven;

namespace Priravo.Regional.Server.Services.FireDownloader
{
    [Guid("29D26083-DFA4-4EE1-B9BE-26C635463828")]
    internal sealed class FireCardDownloadTask : MessageDrivenTask, IDisposable
    {
        private bool disposed;

        public string RemoteRootWcf
        {
            get;
            set;
        }
        public string RemoteClientContextWcfAddress
        {
            get;
            set;
        }
        public string RemoteAuthWcfAddress
        {
            get;
            set;
        }
        public string RemoteLogin
        {
            get; set;
        }
        public string RemotePassword
        {
            get; set;
        }

        public FireCardDownloadTask()
        {
        }
        public void Dispose()
        {
        }
        protected override void Dispose(bool disposing)
        {
        }
        protected override object ProcessRequest(object request)
        {
            // The cast unboxes the request, so a null request or a boxed value of a different type
            // throws before the switch is reached.
            switch ((Commands)request)
            {
                case Commands.None:
                    break;
                default:
                    break;
            }
            // None and every other command take this same path.
            return null;
        }
    }
}
