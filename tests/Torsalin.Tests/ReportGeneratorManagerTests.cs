using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torsalin.Common.Reporting;
using Xunit;

namespace Torsalin.Tests
{
    public class ReportGeneratorManagerTests
    {
        private class NamedReport : IReportGenerator
        {
            public string Execute(Dictionary<string, object> args)
            {
                if (args.ContainsKey("fail"))
                    throw new InvalidOperationException("нет данных");
                return "report-" + args["region"] + ".xlsx";
            }
            public string Title { get { return "Отчёт"; } }
            public string Description { get { return ""; } }
        }

        [Fact]
        public void RegisteredReportRunsByNameInBothModes()
        {
            using (var manager = new ReportGeneratorManager())
            {
                manager.Register("Form8AviaReport", new[] { "Regional" }, new NamedReport());
                Assert.True(manager.Exists("form8aviareport"));
                Assert.Single(manager.GetReportGenerators("regional"));
                Assert.Empty(manager.GetReportGenerators("Common"));

                var args = new Dictionary<string, object> { { "region", 7 } };
                Assert.Equal("report-7.xlsx", manager.Execute("Form8AviaReport", args));
                Assert.Null(manager.Execute("Unknown", args));

                string file = null;
                Exception error = null;
                using (var done = new ManualResetEvent(false))
                {
                    manager.Execute("Form8AviaReport", args, (f, e) => { file = f; error = e; done.Set(); }, null);
                    Assert.True(done.WaitOne(5000));
                }
                Assert.Equal("report-7.xlsx", file);
                Assert.Null(error);

                manager.Unregister("FORM8AVIAREPORT");
                Assert.False(manager.Exists("Form8AviaReport"));
            }
        }

        [Fact]
        public void AsyncRunHandsTheGeneratorErrorToTheCallback()
        {
            using (var manager = new ReportGeneratorManager())
            {
                manager.Register("Failing", typeof(NamedReport), "Common");
                Exception error = null;
                string file = "unset";
                using (var done = new ManualResetEvent(false))
                {
                    manager.Execute("Failing", new Dictionary<string, object> { { "fail", true } }, (f, e) => { file = f; error = e; done.Set(); }, null);
                    Assert.True(done.WaitOne(5000));
                }
                Assert.Null(file);
                Assert.IsType<InvalidOperationException>(error);
            }
        }
    }
}
