using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Galretia.Model.Old;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.Tracking;
using Priravo.Bkpo.Tracking.Bpla;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Queue;
using Xunit;

namespace Priravo.Bkpo.Tracking.Tests
{
    /// <summary>
    /// Приём телеметрии БПЛА по UDP от наземной станции (тестовый отправитель на 127.0.0.1)
    /// и выгрузка полётного задания на станцию.
    /// </summary>
    [Collection("RC")]
    public class BplaTelemetryTests : IDisposable
    {
        /// <summary>Очередь сообщений сервера: принимает любые вызовы.</summary>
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

        static int FreeUdpPort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        readonly TrackingManager trackingManager;

        /// <summary>Помощник трекинга (internal) регистрируется так же, как его регистрирует сервис.</summary>
        static readonly Type HelperType = typeof(TrackingManager).Assembly.GetType("Priravo.Bkpo.Tracking.TrackingHelper");

        static void Rc(string method, params object[] args)
        {
            foreach (var m in typeof(RC).GetMethods())
                if (m.Name == method && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == args.Length)
                {
                    m.MakeGenericMethod(HelperType).Invoke(null, args);
                    return;
                }
        }

        public BplaTelemetryTests()
        {
            // абонент БПЛА, который в сервере читается из БД
            var helper = Activator.CreateInstance(HelperType);
            HelperType.GetField("abonentCache", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(helper, new List<C_Abonent> { new C_Abonent { id = "bpla-1", cVip = "00042" } });
            Rc("Register", helper);
            RC.Register<IMService>(new AnyCall<IMService>().Object);
            trackingManager = new TrackingManager(null, 30);
            RC.Register<TrackingManager>(trackingManager);
        }

        public void Dispose()
        {
            trackingManager.Dispose();
            RC.Unregister<TrackingManager>();
            RC.Unregister<IMService>();
            Rc("Unregister");
        }

        [Fact]
        public void ReaderAcknowledgesTelemetryAndSendsFlightTaskToStation()
        {
            using (var station = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                station.Client.ReceiveTimeout = 5000;
                var device = new NsuDevice { NsuAddress = IPAddress.Loopback, NsuPort = ((IPEndPoint)station.Client.LocalEndPoint).Port, LocalPort = FreeUdpPort() };
                device.BplaDevices.Add(new BplaDevice { BplaVip = "00042", MinTimeSpan = TimeSpan.Zero });
                var manager = new BplaManager(new List<NsuDevice> { device });
                Assert.Single(manager.GetBplaAbonents());
                manager.StartAll();
                try
                {
                    // заголовок 5 байт и 19 байт данных: флаг актуальности, 55° и 37° в 1/10000 минуты, скорость 10 м/с
                    var packet = new byte[24];
                    packet[1] = 0; packet[2] = 0; packet[3] = 1; packet[4] = 7;
                    packet[5] = 0x04;
                    Array.Copy(new byte[] { 0x01, 0xF7, 0x8A, 0x40 }, 0, packet, 6, 4);
                    Array.Copy(new byte[] { 0x01, 0x51, 0xAA, 0xA0 }, 0, packet, 10, 4);
                    packet[5 + 11] = 10;
                    packet[5 + 17] = 0x20;

                    var nsu = new IPEndPoint(IPAddress.Loopback, device.LocalPort);
                    byte[] ack = null;
                    IPEndPoint from = null;
                    for (int i = 0; i < 20 && ack == null; i++)
                    {
                        station.Send(packet, packet.Length, nsu);
                        try { ack = station.Receive(ref from); } catch (SocketException) { }
                    }

                    Assert.Equal(new byte[] { 0xAA, 0, 0, 1, 7 }, ack);

                    manager.SendFlightTask("PG(55,5;37,5); #1\r\nPG(55,6;37,6); #2\r\nPG(55,7;37,7); #3");
                    byte[] task = station.Receive(ref from);
                    Assert.Equal(0x55, task[0]);
                    Assert.Equal(1, task[4]);        // номер задания
                    Assert.Equal(0x05, task[5]);
                    Assert.Equal(3, task[6]);        // три точки
                    Assert.Equal(5 + 2 + 3 * 8, task.Length);
                }
                finally
                {
                    manager.StopAll();
                }
            }
        }
    }
}
