using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.Common.Reporting;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Serialization;
using Xunit;

namespace Torsalin.Tests
{
    public class ReportScheduleAndKnownTypesTests
    {
        public class PlainNameReport : IReportGenerator
        {
            public string Execute(Dictionary<string, object> args) { return "plain.xlsx"; }
            public string Title { get { return "Отчёт"; } }
            public string Description { get { return ""; } }
        }

        [Fact]
        public void GeneratorRegisteredByPlainTypeNameRuns()
        {
            using (var manager = new ReportGeneratorManager())
            {
                manager.Register("Plain", new[] { "Common" }, typeof(PlainNameReport).FullName);
                Assert.Equal("plain.xlsx", manager.Execute("Plain", new Dictionary<string, object>()));
            }
        }

        [Fact]
        public void DailyScheduleDoesNotRunAfterItsEndDate()
        {
            var daily = new DailySchedule(null, new DateTime(2024, 3, 10), null, new TimeSpan(18, 0, 0), 0, true);
            Assert.Null(daily.NextExecution(new DateTime(2024, 3, 11, 17, 0, 0)));
        }

        [DataContract]
        public class KnownTypesHolder
        {
            [DataMember]
            public object Item { get; set; }
        }

        [DataContract]
        public class KnownTypesItem
        {
            [DataMember]
            public int Number { get; set; }
        }

        [Fact]
        public void KnownTypesOfALaterCallAreUsed()
        {
            XmlSerializationHelper.Obj2XmlDataContractSerializer(new KnownTypesHolder());

            var writer = new DataContractSerializer(typeof(KnownTypesHolder), new[] { typeof(KnownTypesItem) });
            string xml;
            using (var stream = new System.IO.MemoryStream())
            {
                writer.WriteObject(stream, new KnownTypesHolder { Item = new KnownTypesItem { Number = 7 } });
                xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }

            var read = (KnownTypesHolder)XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(KnownTypesHolder), xml, new[] { typeof(KnownTypesItem) });
            Assert.Equal(7, ((KnownTypesItem)read.Item).Number);
        }
    }
}
