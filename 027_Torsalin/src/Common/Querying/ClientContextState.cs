namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Several disconnected values record why the connection dropped.
    /// </summary>
    public enum ClientContextState
    {
        /// <summary>
        /// Initial state before any connection attempt.
        /// </summary>
        Disconnected,
        Connecting,
        CanNotConnect,
        DisconnectedBecauseCanNotConnect,
        DisconnectedBecauseCanNotPing,
        Connected,
        AutoReConnect,
        // States ClientContext moves through: Empty before the first Open, Open while the
        // service answers, Closed after CloseConnection or a dropped channel.
        Empty,
        Open,
        Closed
    }
}
