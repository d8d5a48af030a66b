using System.Net.Sockets;
using Torsalin.Common.Logging;
using Torsalin.Server.Services.Net.Translation.ChainLinks;

namespace Torsalin.Server.Services.Net.Translation
{
    /// <summary>
    /// Outbound side: opens a bridged link per chain id, creating links on demand when data arrives
    /// for an unknown chain.
    /// </summary>
    public class ConnnectionCreator : BaseConnectionWorker
    {
        #region BaseConnectionWorker methods

        public override void Start()
        {
            base.Start();

            // The main chain is created at start; the others only appear through
            // DoIfChainNotExist.
            CreateAndAddChainLink(ServerController.ChainIdMain);

            Logger.Instance.Info("Creating 'main' chain ...");
        }

        #endregion

        #region Mehtods which will be called from "Main" chain link"

        protected override BaseChainLink DoIfChainNotExist(byte chainId)
        {
            return CreateAndAddChainLink(chainId);
        }

        #endregion

        #region Private methods

        BaseChainLink CreateAndAddChainLink(byte chainId)
        {
            var newBridge = new BridgedChainLink(chainId, Logger.Instance);

            newBridge.DataGot = DataGot;
            newBridge.Disconnected = Disconnected;

            Logger.Instance.Info(GetLogMessage("Creating bridge client..."));

            // Started before it is added, so a concurrent lookup for this id can miss it and
            // create a second link.
            newBridge.Start();
            chainLinks.TryAdd(chainId, newBridge);

            return newBridge;
        }

        #endregion
    }
}
