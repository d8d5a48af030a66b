namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Receives each message passed on by a log receiver it is added to.
    /// </summary>
    public interface ILogListener
    {
        string Name { get; }
        void NewMessage(string sourceName, LoggingLevel loggingLevel, object message);
    }
}
