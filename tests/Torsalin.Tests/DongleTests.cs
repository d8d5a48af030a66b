using System;
using System.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle;
using Torsalin.Security.Dongle.Client;
using Xunit;

namespace Torsalin.Tests
{
    public class DongleTests
    {
        private class AnsweringDongle : IDongleWrapper
        {
            public byte[] ReadDongleData() { return new byte[] { 1, 2, 3 }; }
            public void WriteDongleData(byte[] data) { }
            public bool Ping() { return true; }
            public DongleType DongleType { get { return DongleType.File; } }
            public string GetDongleError() { return "нет ключа"; }
        }

        [Fact]
        public void CheckFailsWithoutKeyDeviceAndWithoutCrypter()
        {
            using (var controller = new DongleDbController())
                Assert.False(controller.CheckDongle());

            RC.Register<IDongleWrapper>(new AnsweringDongle());
            try
            {
                using (var controller = new DongleDbController())
                {
                    Assert.False(controller.CheckDongle());
                    Assert.Null(controller.CurrentDongleData);
                    Assert.Throws<InvalidOperationException>(() => controller.WriteDataToDongle(new System.Xml.Linq.XElement("k")));
                }
            }
            finally
            {
                RC.Unregister<IDongleWrapper>();
            }
        }

        [Fact]
        public void WatchReportsTheMissingKey()
        {
            string error = null;
            using (var removed = new ManualResetEvent(false))
            using (var controller = new DongleDbController())
            {
                controller.StartWatchDongle(new Action<string>(e => { error = e; removed.Set(); }));
                Assert.True(removed.WaitOne(5000));
            }
            Assert.Equal("Ключ защиты не найден.", error);
        }
    }
}
