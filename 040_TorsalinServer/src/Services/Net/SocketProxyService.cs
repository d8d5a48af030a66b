/*
 * Wraps a TcpSocketProxy as a server service. InitializeService turns the string settings into
 * addresses and ports and builds the proxy. StartService and StopService then start and stop that
 * proxy, and UnInitializeService disposes it. InitializeService has to run before those three,
 * since each of them uses the proxy field it sets.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using Torsalin.Common.Logging;
using System.Net;

namespace Torsalin.Server.Services.Net
{
    /// <summary>
    /// Ж: Прокси-сервис. Перенаправляет Localhost локального ip-адреса и порта
    /// на удаленный (remote) ip-адрес и порт.
    /// </summary>
    public sealed class SocketProxyService : ServiceBasis, IDisposable
    {
        /// <summary>
        /// The endpoint settings are held as strings and read only in InitializeService, so a
        /// change made after that takes effect only at the next initialization.
        /// </summary>
        string LocalPort_;
        string LocalAddress_;
        string RemotePort_;
        string RemoteAddress_;
        bool DumpAllToLog_;

        Logger log;
        
        TcpSocketProxy proxy;

        public string  LocalPort
        {
            get { return LocalPort_; }
            set{  LocalPort_ = value;}
        }
        public string  LocalAddress
        {
            get { return LocalAddress_; }
            set{  LocalAddress_ = value;}
        }
        public string  RemotePort
        {
            get { return RemotePort_; }
            set{  RemotePort_ = value;}
        }
        public string  RemoteAddress
        {
            get { return RemoteAddress_; }
            set{  RemoteAddress_ = value;}
        }
        public bool  DumpAllToLog
        {
            get { return DumpAllToLog_; }
            set{  DumpAllToLog_ = value;}
        }


        protected override void InitializeService()
        {
            log = new Logger("SocketProxyService");
        
            int localPort = 0, remotePort = 0;
            string localAddress = "";
            string remoteAddress = "";

            // A port string that fails to parse leaves the port at 0 with no error; for example
            // "80a" gives 0.
            int.TryParse(LocalPort_, out localPort);
            localAddress = LocalAddress_;
            int.TryParse(RemotePort_, out remotePort);
            remoteAddress = RemoteAddress_;
        
            log.Debug(
               "local('{0}:{1}') <-> remote('{2}:{3}')",
               localAddress, localPort,
               remoteAddress, remotePort);
        
            proxy = new TcpSocketProxy(getIpAddress(localAddress), localPort,
                getIpAddress(remoteAddress), remotePort);

            proxy.DumpAllToLog = DumpAllToLog;
        }

        private IPAddress getIpAddress(string address)
        {
            IPAddress ip;
            bool success = IPAddress.TryParse(address, out ip);
            if(success==false)
            {
                var addr=Dns.GetHostAddresses(address);
                ip = addr.Where(x=>x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).FirstOrDefault();
            }
            return ip;
        }

        protected override void StartService()
        {
            proxy.Start();
        }

        protected override void StopService()
        {
            proxy.Stop();
        }

        protected override void UnInitializeService()
        {
            proxy.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
