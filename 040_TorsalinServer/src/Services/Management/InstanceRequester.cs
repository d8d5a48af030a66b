namespace Torsalin.Server.Services.Management
{
    /// <summary>
    /// Stand-in for the instance check of the management server, whose implementation is not in
    /// the project: like every licence stand-in it refuses.
    /// </summary>
    public static class InstanceRequester
    {
        public static bool Check()
        {
            return false;
        }
    }
}
