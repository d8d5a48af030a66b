namespace Torsalin.Server
{
    /// <summary>
    /// What a service reports of the work it runs in the background (a server it hosts), besides
    /// its ServiceState.
    /// </summary>
    public enum ServiceStatus
    {
        NotRunning = 0,
        Running = 1,
        Stopped = 2
    }
}
