using System.ServiceModel;
using Torsalin.Common.Service.CallbackContract;
using Torsalin.Common.Service.ServiceContract;
using Torsalin.Common.WCF;
using Torsalin.Common.WCF.Proxy;
using Torsalin.Common.WCF.Config.Host;
using Torsalin.Server.Transfers;

namespace Torsalin.Server.Services.FileManagement
{
    public class FileManagerService : ServiceBasis
    {
        private string _serviceHostName;
        private string _bindingName;
        private string _behaviorName;
        private string _addressName;
        private ServiceHostManager _hostManager;
        private FileManager fileManager;

        public FileManager FileManager
        {
            get
            {
                return fileManager;
            }
        }

        public string ServiceHostName { get => _serviceHostName; set => _serviceHostName = value; }
        public string BindingName { get => _bindingName; set => _bindingName = value; }
        public string BehaviorName { get => _behaviorName; set => _behaviorName = value; }
        public string AddressName { get => _addressName; set => _addressName = value; }

        protected override void InitializeService()
        {
            fileManager = new FileManager();
        }

        protected override void StartService()
        {
            _hostManager = new ServiceHostManager(null, null, ServiceHostName, BindingName, BehaviorName, AddressName);
            _hostManager.OpenHosting(fileManager);
        }

        protected override void StopService()
        {
            _hostManager.CloseHosting(true);
        }

        protected override void UnInitializeService()
        {
            fileManager = null;
        }

        public string GetTxtFileString(string filepath, long fromLetter, int readLines)
        {
            if (FileManager != null)
                return FileManager.GetTxtFileString(filepath, fromLetter, readLines);

            return null;
        }
    }
}
