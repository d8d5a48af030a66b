/*
 * Callback contract through which the service pushes a ManualUpdateAnswer to the client one-way.
 */
using System.ServiceModel;
using Torsalin.Updater.Loader;

namespace Torsalin.Updater.Service.Interfaces
{
    internal interface ICallbackUpdaterManual
    {
        [OperationContract(IsOneWay = true)]
        void UpdaterAnswer(ManualUpdateAnswer manualUpdateAnswer);
    }
}
