using System.Data;
using UpdateDb.Galretia.Year2017;
using Xunit;

namespace ELNOVIK.Tests
{
    public class Migrations2017Tests
    {
        /// <summary>The recording provider with every table present.</summary>
        private class NoGroupsProvider : RecordingProvider
        {
            protected override object Scalar(string sql, params object[] args)
            {
                base.Scalar(sql, args);
                return 1;
            }
        }

        [Fact]
        public void Migration3210WithoutAirbaseGroupsSendsNoUpdateWithAnEmptyWhere()
        {
            var db = new NoGroupsProvider { Tables = sql => new DataTable() };

            new v3210UpdateMessageTypeAbonentForSendingNalet { Database = db }.Apply();

            Assert.DoesNotContain(db.Sql, s => s.Contains("lShowInQueue"));
        }
    }
}
