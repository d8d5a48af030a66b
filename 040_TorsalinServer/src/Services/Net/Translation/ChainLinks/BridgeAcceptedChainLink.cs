using System.Collections.Concurrent;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    public partial class BridgeAcceptedChainLink : BaseChainLink
    {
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
