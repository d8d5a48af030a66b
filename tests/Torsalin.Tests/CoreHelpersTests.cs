using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Data;
using Torsalin.Common.Extensions;
using Torsalin.Common.Net;
using Torsalin.MetaData.Configuration.UI.Enums;
using Xunit;

namespace Torsalin.Tests
{
    public class CoreHelpersTests
    {
        class Row { public Row Next; public string Name; }

        class Fire : Torsalin.Common.WCF.IEntity { }
        class Meteo : Torsalin.Common.WCF.ServiceEntity { }
        class FireContext { public Fire Fire { get; set; } Meteo Meteo { get; set; } public static Fire Last { get; set; } public Row Row { get; set; } }

        [System.ComponentModel.TypeConverter(typeof(Torsalin.Common.Collections.EnumTypeConverter))]
        enum Scale { [Torsalin.Common.Collections.EnumDisplayName("ПВ-1")] Pv1, Pv2 }

        [Fact]
        public void EnumTypeConverterShowsDisplayNames()
        {
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Scale));
            Assert.Equal("ПВ-1", converter.ConvertToString(Scale.Pv1));
            Assert.Equal("Pv2", converter.ConvertToString(Scale.Pv2));
        }

        [Fact]
        public void ContextKnownTypesTakesEntitiesOfTheContextAndTheAssembly()
        {
            Assert.Equal(new[] { typeof(Fire), typeof(Meteo) }, Torsalin.Common.WCF.ContextKnownTypes.GetKnownTypesFromContext(typeof(FireContext)));
            Assert.Contains(typeof(Meteo), Torsalin.Common.WCF.ContextKnownTypes.GetKnownTypesFromAssembly(typeof(Fire).Assembly));
            Assert.DoesNotContain(typeof(Row), Torsalin.Common.WCF.ContextKnownTypes.GetKnownTypesFromAssembly(typeof(Fire).Assembly));
        }

        [Fact]
        public void NullifyStopsAtTheFirstNullStep()
        {
            var row = new Row { Next = new Row { Name = "Якутия" } };

            Assert.Equal("Якутия", Nullify.Get(row, r => r.Next, r => r.Name));
            Assert.Null(Nullify.Get(new Row(), r => r.Next, r => r.Name));
            Assert.False(Nullify.Get((Row)null, r => r.Name.Length > 0));
        }

        [Fact]
        public void IsNullOrEmptyTellsRowsFromSequences()
        {
            Assert.True(((Row)null).IsNullOrEmpty());
            Assert.False(new Row().IsNullOrEmpty());
            Assert.True(((object)new List<int>()).IsNullOrEmpty());
        }

        [Fact]
        public void SafeValueParsesEnumAttributesByName()
        {
            var device = System.Xml.Linq.XElement.Parse("<device Type=\"Friday\" Count=\"3\" />");

            Assert.Equal(DayOfWeek.Friday, device.Attribute("Type").SafeValue<DayOfWeek>());
            Assert.Equal(DayOfWeek.Monday, device.Attribute("Missing").SafeValue(DayOfWeek.Monday));
            Assert.Equal(3, device.Attribute("Count").SafeValue<int>());
        }

        [Fact]
        public void AddressIsAvailableOnlyWhileAServiceListens()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                Assert.True(NetLib.CheckAddressAvailability("127.0.0.1:" + port, 2000));
            }
            finally
            {
                listener.Stop();
            }
            Assert.False(NetLib.CheckAddressAvailability("127.0.0.1:" + port, 2000));
        }

        [Fact]
        public void DongleWatchRefusesWithoutAKey()
        {
            string reported = null;
            var done = new System.Threading.ManualResetEvent(false);
            using (var watch = new Torsalin.Security.Dongle.Client.WatchDongle(typeof(object), "net.tcp://127.0.0.1:2666/Auth"))
            {
                watch.StartWatchDongle(message => { reported = message; done.Set(); });
                Assert.True(done.WaitOne(5000));
            }
            Assert.Equal("Ключ защиты не найден.", reported);
        }

        [Fact]
        public void RangeModeSetsTheInclusiveEndOfThePeriod()
        {
            var range = new DateTimeRange2 { DateBegin = new DateTime(2026, 6, 1) };

            range.Range = DateTimeRangeType.Week;
            Assert.Equal(new DateTime(2026, 6, 7, 23, 0, 0), range.DateEnd2);

            range.DateBegin = new DateTime(2026, 6, 2);
            Assert.Equal(new DateTime(2026, 6, 8, 23, 0, 0), range.DateEnd2);
        }

        [Fact]
        public void ViewDefinitionChildrenArePropertiesThenClientMethods()
        {
            var view = new Torsalin.MetaData.Configuration.UI.ViewDefinition("Fire");
            view.Properties.Add(new Torsalin.MetaData.Configuration.UI.ViewDefinitionProperty { Name = "Number" });
            view.ClientMethods.Add(new Torsalin.MetaData.Configuration.ClientMethod { Name = "Print" });

            Assert.Equal(new[] { "Number", "Print" }, view.GetChildElements().Select(x => x.Name));
        }
    }
}
