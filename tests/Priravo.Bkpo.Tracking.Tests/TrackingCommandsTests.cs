using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Galretia.Model.Old;
using Priravo.Bkpo.Tracking;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Queue;
using Xunit;

namespace Priravo.Bkpo.Tracking.Tests
{
    /// <summary>
    /// Команды клиента трекинга (сообщение TrackingClient -> TrackingService) выполняются
    /// обработчиком сервиса и отвечают ServerReply.
    /// </summary>
    [Collection("RC")]
    public class TrackingCommandsTests : IDisposable
    {
        private class AnyCall<T> : RealProxy
        {
            public AnyCall() : base(typeof(T)) { }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        static readonly Assembly Tracking = typeof(TrackingManager).Assembly;
        static readonly Type HelperType = Tracking.GetType("Priravo.Bkpo.Tracking.TrackingHelper");

        static void Rc(string method, params object[] args)
        {
            foreach (var m in typeof(RC).GetMethods())
                if (m.Name == method && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == args.Length)
                {
                    m.MakeGenericMethod(HelperType).Invoke(null, args);
                    return;
                }
        }

        readonly TrackingManager trackingManager;
        readonly TrackingProcess process;
        readonly IMethod worker = (IMethod)Activator.CreateInstance(Tracking.GetType("Priravo.Bkpo.Tracking.TrackingDataMessageWorker"));

        public TrackingCommandsTests()
        {
            var helper = Activator.CreateInstance(HelperType);
            HelperType.GetField("abonentCache", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(helper, new List<C_Abonent> { new C_Abonent { id = "bkpo-1", cVip = "00007" } });
            Rc("Register", helper);
            RC.Register<IMService>(new AnyCall<IMService>().Object);
            trackingManager = new TrackingManager(null, 30);
            RC.Register<TrackingManager>(trackingManager);
            // конструктор процесса читает заряд батареи (окно Windows Forms), здесь его нет
            process = (TrackingProcess)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TrackingProcess));
            process.LocalAbonentNumber = -1;
            RC.Register<TrackingProcess>(process);
        }

        public void Dispose()
        {
            RC.Unregister<TrackingProcess>();
            RC.Unregister<TrackingManager>();
            trackingManager.Dispose();
            RC.Unregister<IMService>();
            Rc("Unregister");
        }

        DataMessage Command(string name, string value)
        {
            var message = new DataMessage
            {
                MessageHeader = new DataMessageHeader { MessageFrom = "TrackingClient", MessageTo = "TrackingService" },
                MessageBody = "<Tracking><ClientCommand name=\"" + name + "\" value=\"" + value + "\" /></Tracking>"
            };
            return (DataMessage)worker.Process(message, null);
        }

        [Fact]
        public void ClientCommandsSetAndReadTrackingSettings()
        {
            Assert.Null(Command("SetMaxFixSpeed", "120"));
            Assert.Null(Command("SetLocalAbonentId", Data.Gis.Model.Utility.Helpers.GetByteId("bkpo-1")));

            var reply = Command("GetMaxFixSpeed", "null");

            Assert.Equal(120, process.MaxFixSpeed);
            Assert.Equal(7, process.LocalAbonentNumber);
            Assert.Equal("TrackingServiceToClient", reply.MessageHeader.MessageTo);
            Assert.Contains("name=\"MaxFixSpeed\" value=\"120\"", (string)reply.MessageBody);
        }

        [Fact]
        public void CommandForUnknownAbonentIsRefused()
        {
            Assert.ThrowsAny<Exception>(() => Command("SetLocalAbonentId", Data.Gis.Model.Utility.Helpers.GetByteId("nobody")));
            Assert.Equal(-1, process.LocalAbonentNumber);
        }
    }
}
