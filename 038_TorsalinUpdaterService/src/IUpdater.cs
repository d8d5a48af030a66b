/*
 * Declares the WCF service contract that an update client calls with an UpdateProgramInfo. There
 * is a check operation returning UpdaterCheckAnswer and a fetch operation returning UpdaterAnswer,
 * each in a plain and an archive form. It also has three IAS operations: a check, a
 * one-way-looking void UpdateIAS, and a result query plus cleanup that take no program info.
 */
using UpdateProgramInfo = Torsalin.Updater.Loader.UpdateSystem.UpdateProgramInfo;
using UpdaterCheckAnswer = Torsalin.Updater.Loader.UpdateSystem.UpdaterCheckAnswer;
using System.ServiceModel;
using Torsalin.Server.Updater;

namespace Torsalin.Updater.Service
{
    [ServiceContract]
    public interface IUpdater
    {
        [OperationContract]
        UpdaterCheckAnswer CheckNeedUpdate(UpdateProgramInfo systemInfo);

        [OperationContract]
        UpdaterAnswer GetUpdates(UpdateProgramInfo systemInfo);

        [OperationContract]
        UpdaterCheckAnswer CheckNeedUpdateArchive(UpdateProgramInfo systemInfo);

        [OperationContract]
        UpdaterAnswer GetUpdatesArchive(UpdateProgramInfo systemInfo);

        [OperationContract]
        UpdaterCheckAnswer CheckNeedIASUpdate(UpdateProgramInfo systemInfo);

        [OperationContract]
        void UpdateIAS(UpdateProgramInfo systemInfo);

        [OperationContract]
        IASUpdateResult GetIASUpdateResult();

        [OperationContract]
        void CleanUpLastIASUpdateResult();
    }
}
