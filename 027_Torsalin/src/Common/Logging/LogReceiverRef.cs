namespace Torsalin.Common.Logging
{
    /// <summary>
    /// A writer's reference to a receiver as the logging-writer XML names it: the receiver's name,
    /// the lowest level passed on, whether every writer gets it, and the level below which a
    /// failing receiver is ignored.
    /// </summary>
    public class LogReceiverRefInfo
    {
        public string Name { get; set; }
        public LoggingLevel RecieveLevel { get; set; }
        public bool IsDefault { get; set; }
        public LoggingLevel FailureRecieveLevel { get; set; }
    }

    /// <summary>
    /// A writer's reference to a live receiver.
    /// </summary>
    public class LogReceiverRef : LogReceiverRefInfo
    {
        public LogReceiverRef(LogReceiverRefInfo info, ILogReceiver receiver)
        {
            Name = info.Name;
            RecieveLevel = info.RecieveLevel;
            IsDefault = info.IsDefault;
            FailureRecieveLevel = info.FailureRecieveLevel;
            Receiver = receiver;
        }

        public ILogReceiver Receiver { get; private set; }
    }
}
