using System.Collections.Concurrent;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    public partial class BridgeAcceptedChainLink : BaseChainLink
    {
        #region Constructors

        public BridgeAcceptedChainLink(byte chainId, int bufferLength, Logger log)
            : base(chainId, bufferLength, log)
        {
        }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Closing a bridge needs no extra work on this side.
        /// </summary>
        protected override void DoAfterClientClose()
        {
        }

        #endregion
    }
}
