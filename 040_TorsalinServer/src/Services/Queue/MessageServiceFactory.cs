using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Queue
{
    /// <summary>
    /// The server's message queue as the channels find it: the queue service registers itself
    /// in RC when it starts.
    /// </summary>
    public static class MessageServiceFactory
    {
        public static IMService MessageService
        {
            get { return RC.Get<IMService>(); }
        }
    }
}
