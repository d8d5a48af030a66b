namespace Torsalin.Server.Services.WebServer
{
    /// <summary>
    /// The web server's section: the port, the virtual path and the folder of its files, and the
    /// authentication service its pages use.
    /// </summary>
    public class WebConfiguration
    {
        public int Port { get; set; }
        public string VirtualPath { get; set; }
        public string PhysicalPath { get; set; }
        public string AuthenticationServiceDataSource { get; set; }
    }
}
