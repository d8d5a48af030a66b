/*
 * Duplex contract for manual updating: CheckUpdates and LoadUpdates take a program name and return
 * nothing, with replies able to arrive through ICallbackUpdaterManual.
 */
using System.ServiceModel;

namespace Torsalin.Updater.Service.Interfaces
{
    [ServiceContract(CallbackContract = typeof(ICallbackUpdaterManual))]
    internal interface IUpdaterManual
    {
        [OperationContract]
        void CheckUpdates(string programName);

        [OperationContract]
        void LoadUpdates(string programName);

        [OperationContract]
        void Ping();
    }
}
