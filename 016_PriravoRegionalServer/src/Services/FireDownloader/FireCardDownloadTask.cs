using Priravo.Common.ContextCalculation;
using Priravo.Common.ContextCalculation.DTO;
using System;
using System.Runtime.InteropServices;
using Priravo.Common.ItkOs.Bridge.SessionPoints;
using Priravo.Common.ItkOs.Bridge.SessionPoints.Messages;
using Priravo.Common.ItkOs.Bridge.Transaction;
using Priravo.Common.ItkOs.Bridge.Transaction.DTO;
using Priravo.Common.Message;
using Priravo.Common.Model;
using Priravo.Common.Model.Common;
using Priravo.Common.Model.RequestResult;
using Priravo.Common.Transaction;
using Priravo.Server.Model;
using Priravo.Server.ShevutInfo;
using Torsalin.Common.Backup;
using Torsalin.Common.Communication.BidirectionBinding;
using Torsalin.Common.Environment;
using Torsalin.Common.Model;
using Torsalin.Common.Model.Authorization;
using Torsalin.Common.Name;
using Torsalin.Common.Utility.Diagnostics;
using Torsalin.Server.ItkOs.Bridge.Transaction;
using Torsalin.Server.Services.Activation;
using Torsalin.Server.Services.Processing.MessageDriven;
using Yasen.Common.Model.Db;

namespace Priravo.Regional.Server.Services.FireDownloader
{
    /// <summary>
    /// The fixed Guid identifies this task type; changing it makes it a different task to anything
    /// that looks tasks up by this identifier.
    /// </summary>
    [Guid("29D26083-DFA4-4EE1-B9BE-26C635463828")]
    internal sealed class FireCardDownloadTask : MessageDrivenTask, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// These addresses and credentials are plain settable properties with no validation, so
        /// null or empty values are accepted.
        /// </summary>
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
        /// <summary>
        /// Both dispose methods do nothing, so the disposed flag is never set.
        /// </summary>
        public void Dispose()
        {
        }
        protected override void Dispose(bool disposing)
        {
        }
        protected override object ProcessRequest(object request)
        {
            // The request must be a Commands value; any other type throws InvalidCastException
            // here.
            switch ((Commands)request)
            {
                case Commands.None:
                    break;
                default:
                    break;
            }
            // Every command currently yields a null result.
            return null;
        }
    }
}
