namespace Torsalin.Common.Logging
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads stored messages from the named log receivers, by position or by a starting id.
    /// </summary>
    public interface ILogReader
    {
        LogReaderInfo LogReaderInfo { get; }

        int GetMessageCount(string logReceiverName);

        Dictionary<string, ILogReceiver> LogReceivers
        {
            get;
        }

        bool IsKnownReceiver(string logReceiverName);

        /// <summary>
        /// Paging by position: skips startWith messages and returns up to count of them.
        /// </summary>
        List<SystemEventInfo> GetMessages(string logReceiverName, uint startWith, uint count, ILogFilter[] filters);
        /// <summary>
        /// messgeId may also be one of the LogReaderConsts markers.
        /// </summary>
        List<SystemEventInfo> GetMessages(string logReceiverName, int messgeId, ReadDirection direction, uint count, ILogFilter[] filters);

        void Clear();
        int GetMaxMessageCount(string logReceiverName);
    }
}
