using System;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Handler of a client context's state changes (IClientContext.StateChanges).
    /// </summary>
    public delegate void StateEventHandler(object sender, ClientContextStateChangedEventArgs e);

    /// <summary>
    /// The state a client context has moved to.
    /// </summary>
    public class ClientContextStateChangedEventArgs : EventArgs
    {
        public ClientContextStateChangedEventArgs(ClientContextState state)
        {
            State = state;
        }

        public ClientContextState State { get; private set; }
    }
}
