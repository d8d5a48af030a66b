using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Security.Policy;
using System.ServiceModel;

namespace Torsalin.Updater.Loader.ManualUpdater
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "ManualUpdater.IUpdaterManual", CallbackContract = typeof(IUpdaterManualCallback))]
    public interface IUpdaterManual
    {
        [OperationContract(Action = "http://tempuri.org/IUpdaterManual/CheckUpdates", ReplyAction = "http://tempuri.org/IUpdaterManual/CheckUpdatesResponse")]
        void CheckUpdates(string programName);
        
        [OperationContract(Action = "http://tempuri.org/IUpdaterManual/LoadUpdates", ReplyAction = "http://tempuri.org/IUpdaterManual/LoadUpdatesResponse")]
        void LoadUpdates(string programName);

        [OperationContract(Action = "http://tempuri.org/IUpdaterManual/Ping", ReplyAction = "http://tempuri.org/IUpdaterManual/PingResponse")]
        void Ping();
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface IUpdaterManualCallback
    {
        [OperationContract(IsOneWay=true, Action="http://tempuri.org/IUpdaterManual/UpdaterAnswer")]
        void UpdaterAnswer(ManualUpdateAnswer manualUpdateAnswer);
    }
}
