using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Torsalin.Updater.Loader.UpdateSystem
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "UpdateSystem.IUpdater")]
    public interface IUpdater
    {
        [OperationContract(Action = "http://tempuri.org/IUpdater/CheckNeedUpdate", ReplyAction = "http://tempuri.org/IUpdater/CheckNeedUpdateResponse")]
        UpdaterCheckAnswer CheckNeedUpdate(UpdateProgramInfo request);
        
        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IUpdater/CheckNeedUpdate", ReplyAction="http://tempuri.org/IUpdater/CheckNeedUpdateResponse")]
        System.IAsyncResult BeginCheckNeedUpdate(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);
        
        UpdaterCheckAnswer EndCheckNeedUpdate(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/GetUpdates", ReplyAction = "http://tempuri.org/IUpdater/GetUpdatesResponse")]
        UpdaterAnswer GetUpdates(UpdateProgramInfo request);

        [OperationContract(AsyncPattern=true, Action="http://tempuri.org/IUpdater/GetUpdates", ReplyAction="http://tempuri.org/IUpdater/GetUpdatesResponse")]
        System.IAsyncResult BeginGetUpdates(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);
        
        UpdaterAnswer EndGetUpdates(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/CheckNeedUpdateArchive", ReplyAction = "http://tempuri.org/IUpdater/CheckNeedUpdateArchiveResponse")]
        UpdaterCheckAnswer CheckNeedUpdateArchive(UpdateProgramInfo request);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/CheckNeedUpdateArchive", ReplyAction = "http://tempuri.org/IUpdater/CheckNeedUpdateArchiveResponse")]
        System.IAsyncResult BeginCheckNeedUpdateArchive(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);

        UpdaterCheckAnswer EndCheckNeedUpdateArchive(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/GetUpdatesArchive", ReplyAction = "http://tempuri.org/IUpdater/GetUpdatesArchiveResponse")]
        UpdaterAnswer GetUpdatesArchive(UpdateProgramInfo request);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/GetUpdatesArchive", ReplyAction = "http://tempuri.org/IUpdater/GetUpdatesArchiveResponse")]
        System.IAsyncResult BeginGetUpdatesArchive(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);

        UpdaterAnswer EndGetUpdatesArchive(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/CheckNeedIASUpdate", ReplyAction = "http://tempuri.org/IUpdater/CheckNeedIASUpdateResponse")]
        UpdaterCheckAnswer CheckNeedIASUpdate(UpdateProgramInfo request);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/CheckNeedIASUpdate", ReplyAction = "http://tempuri.org/IUpdater/CheckNeedIASUpdateResponse")]
        System.IAsyncResult BeginCheckNeedIASUpdate(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);

        UpdaterCheckAnswer EndCheckNeedIASUpdate(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/UpdateIAS", ReplyAction = "http://tempuri.org/IUpdater/UpdateIASResponse")]
        UpdateIASResponse UpdateIAS(UpdateProgramInfo request);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/UpdateIAS", ReplyAction = "http://tempuri.org/IUpdater/UpdateIASResponse")]
        System.IAsyncResult BeginUpdateIAS(UpdateProgramInfo request, System.AsyncCallback callback, object asyncState);

        UpdateIASResponse EndUpdateIAS(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/GetIASUpdateResult", ReplyAction = "http://tempuri.org/IUpdater/GetIASUpdateResultResponse")]
        IASUpdateResult GetIASUpdateResult();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/GetIASUpdateResult", ReplyAction = "http://tempuri.org/IUpdater/GetIASUpdateResultResponse")]
        System.IAsyncResult BeginGetIASUpdateResult(System.AsyncCallback callback, object asyncState);

        IASUpdateResult EndGetIASUpdateResult(System.IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IUpdater/CleanUpLastIASUpdateResult", ReplyAction = "http://tempuri.org/IUpdater/CleanUpLastIASUpdateResultResponse")]
        void CleanUpLastIASUpdateResult();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IUpdater/CleanUpLastIASUpdateResult", ReplyAction = "http://tempuri.org/IUpdater/CleanUpLastIASUpdateResultResponse")]
        System.IAsyncResult BeginCleanUpLastIASUpdateResult(System.AsyncCallback callback, object asyncState);

        void EndCleanUpLastIASUpdateResult(System.IAsyncResult result);
    }
}
