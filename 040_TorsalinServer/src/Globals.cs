namespace Torsalin.Server.Commands
{
    /// <summary>
    /// Values the whole server shares.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Folder of the server's log files, relative to the server's folder.
        /// </summary>
        public static string LogPath = "Logs";
    }
}
