using System;
using System.Collections;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Controls.DictionaryControls;
using Priravo.Controls.IsdmControls.ImportIsdm;
using Priravo.Controls.Model;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class RulesTests
    {
        [Fact]
        public void DictionaryDatesSortByMonthAndDayWhateverTheYear()
        {
            IComparer comparer = new MonthDaySortComparer();
            Assert.True(comparer.Compare(new DateTime(1999, 3, 15), new DateTime(1980, 4, 2)) < 0);
            Assert.Equal(0, comparer.Compare(new DateTime(2001, 5, 1), new DateTime(2010, 5, 1)));
            // 29 February stays comparable, after 28 February of any year.
            Assert.True(comparer.Compare(new DateTime(2012, 2, 29), new DateTime(2013, 2, 28)) > 0);
        }

        [Fact]
        public void ScheduleItemsGetDistinctIdsAndReportOnlyRealTimeChanges()
        {
            var first = new ScheduleItem(new DateTime(2020, 1, 1, 8, 0, 0));
            var second = new ScheduleItem(new DateTime(2020, 1, 1, 8, 0, 0));
            Assert.NotEqual(first.Id, second.Id);

            int changes = 0;
            first.PropertyChanged += (s, e) => { if (e.PropertyName == "Time") changes++; };
            first.Time = new DateTime(2020, 1, 1, 8, 0, 0);
            Assert.Equal(0, changes);
            first.Time = new DateTime(2020, 1, 1, 9, 30, 0);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void Form28RowShowsTheDateAsTextAndNamesOfItsTerritory()
        {
            var form = new avia_21_day { id = "f1", dDate = new DateTime(2016, 7, 5), nKol = 3 };
            var row = new Form28Decorator(form);
            Assert.Equal("05.07.2016", row.dDate);
            Assert.Null(row.Territory);
            Assert.Null(row.Prinad);
            Assert.Equal(3, row.nKol);

            form.Ter = new Ter1 { name = "Район" };
            Assert.Equal("Район", new Form28Decorator(form).Territory);
            Assert.Throws<ArgumentNullException>(() => new Form28Decorator(null));
        }
    }
}
