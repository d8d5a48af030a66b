using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Microsoft.Win32.SafeHandles;

namespace Torsalin.Server.Services.WebServer
{
    /// <summary>
    /// Serves the ASP.NET site in the physical path under the virtual path on the port: the site
    /// gets its own ASP.NET application domain, whose HTTP listener hands every request to the
    /// ASP.NET runtime.
    /// </summary>
    public class ASPWebServer
    {
        private readonly int port;
        private readonly string virtualPath;
        private readonly string physicalPath;
        private readonly string authenticationServiceDataSource;
        private Host host;

        public ASPWebServer(int port, string virtualPath, string physicalPath, string authenticationServiceDataSource)
        {
            this.port = port;
            this.virtualPath = virtualPath;
            this.physicalPath = physicalPath;
            this.authenticationServiceDataSource = authenticationServiceDataSource;
        }

        /// <summary>
        /// Requests taken since the server started.
        /// </summary>
        public int RequestCount
        {
            get { return this.host == null ? 0 : this.host.RequestCount; }
        }

        /// <summary>
        /// Worker threads the requests may run on at once.
        /// </summary>
        public int MaximumNumberWorkerThreads
        {
            get
            {
                int workerThreads, completionPortThreads;
                ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
                return workerThreads;
            }
        }

        public void Start()
        {
            // A relative physical path is taken from the server's folder.
            string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.physicalPath));
            // ASP.NET loads the host class from the site's bin folder.
            string assembly = typeof(Host).Assembly.Location;
            string copy = Path.Combine(Path.Combine(site, "bin"), Path.GetFileName(assembly));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(assembly))
                File.Copy(assembly, copy, true);

            this.host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), this.virtualPath, site);
            this.host.Start(this.port, this.virtualPath, site, this.authenticationServiceDataSource);
        }

        public void Stop()
        {
            if (this.host != null)
                this.host.Stop();
        }

        /// <summary>
        /// Lives in the site's application domain: listens and passes the requests to ASP.NET.
        /// </summary>
        public class Host : MarshalByRefObject
        {
            private HttpListener listener;
            private int requestCount;

            public int RequestCount
            {
                get { return this.requestCount; }
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }

            public void Start(int port, string virtualPath, string physicalPath, string authenticationServiceDataSource)
            {
                // The pages find the authentication service's data source under this name.
                AppDomain.CurrentDomain.SetData("AuthenticationServiceDataSource", authenticationServiceDataSource);
                this.listener = new HttpListener();
                this.listener.Prefixes.Add("http://+:" + port + virtualPath.TrimEnd('/') + "/");
                this.listener.Start();
                new Thread(() => this.Listen(virtualPath, physicalPath)) { IsBackground = true, Name = "ASPWebServer" }.Start();
            }

            public void Stop()
            {
                this.listener.Close();
            }

            private void Listen(string virtualPath, string physicalPath)
            {
                while (this.listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = this.listener.GetContext();
                    }
                    catch (Exception)
                    {
                        // the listener is closed
                        return;
                    }
                    Interlocked.Increment(ref this.requestCount);
                    HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, virtualPath, physicalPath));
                }
            }
        }

        /// <summary>
        /// One request of the listener as ASP.NET reads it and writes its answer.
        /// </summary>
        private class ListenerWorkerRequest : SimpleWorkerRequest
        {
            private readonly HttpListenerRequest request;
            private readonly HttpListenerResponse response;

            public ListenerWorkerRequest(HttpListenerContext context, string virtualPath, string physicalPath)
                : base(Page(context.Request.Url.AbsolutePath, virtualPath), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
            {
                this.request = context.Request;
                this.response = context.Response;
            }

            private static string Page(string path, string virtualPath)
            {
                return Uri.UnescapeDataString(path.Substring(Math.Min(path.Length, virtualPath.TrimEnd('/').Length)).TrimStart('/'));
            }

            public override string GetHttpVerbName() { return this.request.HttpMethod; }
            public override string GetHttpVersion() { return "HTTP/" + this.request.ProtocolVersion; }
            public override string GetRemoteAddress() { return this.request.RemoteEndPoint.Address.ToString(); }
            public override int GetRemotePort() { return this.request.RemoteEndPoint.Port; }
            public override string GetLocalAddress() { return this.request.LocalEndPoint.Address.ToString(); }
            public override int GetLocalPort() { return this.request.LocalEndPoint.Port; }
            public override string GetKnownRequestHeader(int index) { return this.request.Headers[GetKnownRequestHeaderName(index)]; }
            public override string GetUnknownRequestHeader(string name) { return this.request.Headers[name]; }

            public override string[][] GetUnknownRequestHeaders()
            {
                var headers = new List<string[]>();
                foreach (string name in this.request.Headers.AllKeys)
                    if (GetKnownRequestHeaderIndex(name) < 0)
                        headers.Add(new[] { name, this.request.Headers[name] });
                return headers.ToArray();
            }

            public override byte[] GetPreloadedEntityBody() { return null; }
            public override bool IsEntireEntityBodyIsPreloaded() { return false; }
            public override int ReadEntityBody(byte[] buffer, int size) { return this.request.InputStream.Read(buffer, 0, size); }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                this.response.StatusCode = statusCode;
                this.response.StatusDescription = statusDescription;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                switch (index)
                {
                    case HeaderContentLength: this.response.ContentLength64 = long.Parse(value); break;
                    case HeaderContentType: this.response.ContentType = value; break;
                    // the listener manages the connection and the transfer itself
                    case HeaderConnection: case HeaderKeepAlive: case HeaderTransferEncoding: break;
                    default: this.response.AddHeader(GetKnownResponseHeaderName(index), value); break;
                }
            }

            public override void SendUnknownResponseHeader(string name, string value) { this.response.AppendHeader(name, value); }
            public override void SendResponseFromMemory(byte[] data, int length) { this.response.OutputStream.Write(data, 0, length); }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Send(file, offset, length);
            }

            public override void SendResponseFromFile(IntPtr handle, long offset, long length)
            {
                using (var file = new FileStream(new SafeFileHandle(handle, false), FileAccess.Read))
                    Send(file, offset, length);
            }

            private void Send(FileStream file, long offset, long length)
            {
                file.Position = offset;
                var buffer = new byte[64 * 1024];
                for (int n; length > 0 && (n = file.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0; length -= n)
                    this.response.OutputStream.Write(buffer, 0, n);
            }

            public override void FlushResponse(bool finalFlush) { this.response.OutputStream.Flush(); }
            public override void EndOfRequest() { this.response.Close(); }
        }
    }
}
