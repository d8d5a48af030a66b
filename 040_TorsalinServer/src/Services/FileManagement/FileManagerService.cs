using System.ServiceModel;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;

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
            _hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(ServiceHostName);
            _hostManager.PublishEndpoint(typeof(IFileManager), fileManager, BindingName, BehaviorName, AddressName);
        }

        protected override void StopService()
        {
            _hostManager.CloseEndpoint(AddressName);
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
