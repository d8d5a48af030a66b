using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Torsalin.Interfaces.Logging;
using Torsalin.Server;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Xunit;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Служба магистрали, как её запускает сервер, регистрирует разборщик ЯСЕНЬ и отвечает на 127.0.0.1.
    /// </summary>
    [Collection("RC")]
    public class LinkingServicePublisherTests
    {
        /// <summary>Центр обработки, журнал и контекст связи (соединение с SQL Server не открывается).</summary>
        private class Answer<T> : RealProxy
        {
            readonly Func<IMethodCallMessage, object> answer;
            public Answer(Func<IMethodCallMessage, object> answer = null) : base(typeof(T)) { this.answer = answer; }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(answer == null ? null : answer(call), null, 0, call.LogicalCallContext, call);
            }
        }

        static void Call(object service, string method)
        {
            typeof(ServiceBasis).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
        }

        [Fact]
        public void StartsOnTheHostAndAnswersPing()
        {
            const string url = "net.tcp://127.0.0.1:17190/";
            var hosts = new ServiceHostManager { Name = "LinkingPublisherHost", ServiceUrl = url };
            hosts.Start();
            var factory = new Answer<IEfContextFactory>(c => new SqlConnection("Data Source=127.0.0.1;Initial Catalog=Linking;Integrated Security=True")).Object;
            RC.Register<IContextDataService>(new Answer<IContextDataService>(c => factory).Object, "Linking");
            RC.Register<ILog>(new Answer<ILog>().Object);
            RC.Register<IProcessingCenter>(new Answer<IProcessingCenter>().Object, "YasenCenter");
            var service = new LinkingServicePublisher { ServiceHostName = "LinkingPublisherHost", BindingName = "netTcpBinding", AddressName = "Linking",
                YasenContextName = "Yasen", YasenProcessingCenterName = "YasenCenter", LinkingContextName = "Linking" };
            Call(service, "InitializeService");
            Call(service, "StartService");
            try
            {
                Assert.IsType<YasenDataParser>(RC.Get<IDataParserAndNotifier>());
                var channel = new ChannelFactory<ILinkingService>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(url + "Linking"));
                channel.CreateChannel().Ping();
                channel.Abort();
            }
            finally
            {
                Call(service, "StopService");
                hosts.Stop();
                RC.Unregister<IContextDataService>("Linking");
                RC.Unregister<ILog>();
                RC.Unregister<IProcessingCenter>("YasenCenter");
                RC.Unregister<IChannelManager>();
                RC.Unregister<IDataMaterializer>();
                RC.Unregister<IChannelSwitcher>();
            }
            Assert.False(RC.IsRegistered<IDataParserAndNotifier>());
        }
    }
}
