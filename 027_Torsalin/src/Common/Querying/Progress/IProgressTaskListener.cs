namespace Torsalin.Common.Querying.Progress
{
    /// <summary>
    /// Прослушиватель сообщений и галов серверных программных 
    /// </summary>
    public interface IProgressTaskListener : IContextListener, IClientContextDepended
    {
        /// <summary>
        /// Cancels a server task by the name it was registered under.
        /// </summary>
        void CancelTask(string name);
    }
}
