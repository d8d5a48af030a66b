using System.Xml;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Observer;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;

namespace Torsalin.Server.Services.Processing.Selector
{
    /// <summary>
    /// The selector of a processing centre: from Start to Stop it is subscribed to the centre and
    /// hands each change (EntityStateEntry) to its observers on its own worker thread.
    /// </summary>
    public class DataSelector : ObservableSubject, IDataSelector, IContextListener
    {
        readonly IProcessingCenter processingCenter;
        readonly UserInfo userInfo = new UserInfo();
        ClientSubscription subscription;

        public DataSelector(IProcessingCenter processingCenter)
        {
            this.processingCenter = processingCenter;
            log = Logger.GetLogger(typeof(DataSelector));
            observableSubjectWorker = new AsynchronousSealedWorker(null);
        }

        public UserInfo UserInfo
        {
            get { return userInfo; }
        }

        public XmlElement Configuration { get; set; }

        public void Start()
        {
            subscription = new ClientSubscription(this);
            processingCenter.Subscribe(UserInfo, subscription, null, true);
            StartNotify();
        }

        public void Stop()
        {
            if (subscription != null)
                processingCenter.Unsubscribe(UserInfo, subscription, null, true);
            subscription = null;
            StopNotify();
        }

        public void Update(EntityStateEntry entry)
        {
            NotifyObservers(entry);
        }
    }
}
