using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Torsalin.Common.Management;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Management.ManagementServerReference;
using Torsalin.Server.Services.FileManagement;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// S5–S14: the server's services started from the configuration shipped beside the exe,
    /// answering clients on 127.0.0.1.
    /// </summary>
    [Collection("Server")]
    public class ServerJobsTests
    {
        private class Listener : IApplicationServerListener
        {
            public void CriticalServerError(CriticalServerException exception) { }
            public void ServerStart() { }
            public void ServerStop() { }
        }

        /// <summary>
        /// Starts the server with the shipped configuration, runs the client against it, stops it.
        /// </summary>
        private static void WithServer(Action<ApplicationServer> client)
        {
            ApplicationServer server = new ApplicationServer(new Listener());
            server.Start();
            try
            {
                client(server);
            }
            finally
            {
                server.Stop();
            }
        }

        private static T Retry<T>(Func<T> call)
        {
            // Services open their listeners just after they start.
            for (int i = 0; ; i++)
            {
                try
                {
                    return call();
                }
                catch (Exception) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void S5_RemoteManagement_ListsCreatesRegistersReadsSetsAndInvokes()
        {
            WithServer(server =>
            {
                var client = new RemoteManagementServerClient(new NetTcpBinding(SecurityMode.None),
                    new EndpointAddress("net.tcp://127.0.0.1:17010/ManagementServer"));
                try
                {
                    using (new OperationContextScope(client.InnerChannel))
                    {
                        // the management session travels in a header, as ManagementContext sends it
                        OperationContext.Current.OutgoingMessageHeaders.Add(
                            new MessageHeader<Guid>(Guid.NewGuid()).GetUntypedHeader("Guid", "ns"));

                        List<string> names = Retry(() => client.GetManageableObjectNames(new GetManageableObjectNamesRequest()).GetManageableObjectNamesResult);
                        Assert.Contains("Server", names);
                        Assert.Contains("EchoTcpChannel", names);

                        Assert.True(client.GetProperty(new GetPropertyRequest("Server", "IsStarted", null)).GetPropertyResult.Value is true);
                        client.SetProperty(new SetPropertyRequest("EchoTcpChannel", new Property("BufferSize", 2048), null));
                        Assert.Equal(2048, client.GetProperty(new GetPropertyRequest("EchoTcpChannel", "BufferSize", null)).GetPropertyResult.Value);
                        Assert.Equal(string.Empty, client.InvokeOperation(new InvokeOperationRequest("EchoTcpChannel", "SaveState", new List<object>(), null)).InvokeOperationResult);

                        ManageableObjectInfo info = client.GetManageableObjectInfo(new GetManageableObjectInfoRequest("EchoTcpChannel", null)).GetManageableObjectInfoResult;
                        Assert.Contains(info.Properties, p => p.Name == "Port");
                        Assert.DoesNotContain(info.Operations, o => o.Name == "Failed");

                        client.CreateManageableObject(new CreateManageableObjectRequest("probe", "System.Object", null));
                        client.RegisterManageableObject(new RegisterManageableObjectRequest("answer", 42, null));
                        Assert.True(client.IsRegistered(new IsRegisteredRequest("probe", null)).IsRegisteredResult);
                        Assert.Equal("System.Int32", client.GetManageableObjectInfo(new GetManageableObjectInfoRequest("answer", null)).GetManageableObjectInfoResult.ClassName);
                        client.UnregisterManageableObject(new UnregisterManageableObjectRequest("probe", null));
                        Assert.False(client.IsRegistered(new IsRegisteredRequest("probe", null)).IsRegisteredResult);
                    }
                }
                finally
                {
                    client.Abort();
                }
            });
        }

        [Fact]
        public void S6_FileManager_ListsReadsUploadsDownloadsAndRemoves()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "log.txt"), "one\ntwo\nthree\n");
            WithServer(server =>
            {
                var factory = new ChannelFactory<IFileManager>(new NetTcpBinding(SecurityMode.None),
                    new EndpointAddress("net.tcp://127.0.0.1:17011/FileManager"));
                IFileManager files = factory.CreateChannel();
                try
                {
                    Assert.Equal(new List<string> { "log.txt", "sub" }, Retry(() => files.GetDirectoryContent(dir, null)));
                    Assert.Equal("one\ntwo", files.GetTxtFileString(Path.Combine(dir, "log.txt"), 0, 2));
                    Assert.NotEmpty(files.GetDisks());

#if STREAMS
                    string uploaded = Path.Combine(dir, "up", "data.bin");
                    files.UploadByFileStream(new FileStreamDescribed { AbsoluteFilePath = uploaded, FileByteStream = new MemoryStream(new byte[] { 1, 2, 3 }) });
                    Assert.Equal(3, files.GetFileSize(uploaded));
                    var copy = new MemoryStream();
                    files.GetFileStream(uploaded).CopyTo(copy);
                    Assert.Equal(new byte[] { 1, 2, 3 }, copy.ToArray());

                    files.RemoveFile(uploaded);
                    Assert.False(File.Exists(uploaded));
#endif
                }
                finally
                {
                    factory.Abort();
                    Directory.Delete(dir, true);
                }
            });
        }
    }
}
