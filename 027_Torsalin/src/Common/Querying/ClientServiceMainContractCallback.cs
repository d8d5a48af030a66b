namespace Torsalin.Common.Querying
{
    /// <summary>
    /// The callback instance of a client context that hands notices to one listener.
    /// </summary>
    public class ClientServiceMainContractCallback
    {
        public IContextListener Listener { get; set; }
    }
}
