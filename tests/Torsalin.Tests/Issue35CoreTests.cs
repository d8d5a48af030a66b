using System;
using System.Collections.Generic;
using Torsalin.Common.Reporting;
using Xunit;

namespace Torsalin.Tests
{
    public class Issue35CoreTests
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
    }
}
