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
        AutoReConnect
    }
}
