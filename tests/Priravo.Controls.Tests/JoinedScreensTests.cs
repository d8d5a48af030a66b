using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls;
using Priravo.Controls.FireControls.Model;
using Priravo.Controls.IsdmControls.ImportIsdm;
using Priravo.Controls.PolpControls.AvailabilityResources;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class JoinedScreensTests
    {
        private static Ter Subject(string code, string name, Okrug okrug)
        {
            return new Ter { ter1 = code, name_ter = name, Okrug = okrug };
        }

        [Fact]
        public void IsdmSubjectTreeGroupsByOkrugAndSendsTheCheckedSubjectCodes()
        {
            var central = new Okrug { cod = "1", name = "Центральный" };
            var volga = new Okrug { cod = "2", name = "Приволжский" };
            var ters = new[] { Subject("50", "Московская", central), Subject("33", "Владимирская", central), Subject("02", "Башкортостан", volga) };

            var tree = SubjectNode.Build(ters, new[] { "02" }).ToList();
            Assert.Equal(new[] { "Центральный", "Приволжский" }, tree.Select(n => n.Name));
            // A district whose every subject was checked before the reload comes back checked.
            Assert.True(tree[1].IsChecked);
            Assert.Equal(false, tree[0].IsChecked);

            // Checking a district checks its subjects; unchecking one subject leaves the district undecided.
            tree[0].IsChecked = true;
            Assert.Equal(new[] { "50", "33", "02" }, SubjectNode.CheckedCodes(tree));
            tree[0].Children[0].IsChecked = false;
            Assert.Null(tree[0].IsChecked);
            Assert.Equal(new[] { "33", "02" }, SubjectNode.CheckedCodes(tree));
        }

        [Fact]
        public void NearestSettlementIsFoundAmongThoseWithCoordinates()
        {
            var far = new Okatok { name = "Дальний", lat = 56m, lon = 38m };
            var near = new Okatok { name = "Ближний", lat = 55.31m, lon = 37.61m };
            var noCoordinates = new Okatok { name = "Без координат" };
            var data = new DataForFire { DataOkatok = new List<Okatok> { far, noCoordinates, near } };

            Assert.Same(near, FireStaticInfoControl2.CalculationCodeOkatok(55.3, 37.6, data));
            Assert.Null(FireStaticInfoControl2.CalculationCodeOkatok(55.3, 37.6, new DataForFire { DataOkatok = new List<Okatok> { noCoordinates } }));
            Assert.Null(FireStaticInfoControl2.CalculationCodeOkatok(55.3, 37.6, null));
        }

        [Fact]
        public void FireCardStaticTabRequiresForestryAndCoordinatesInRange()
        {
            var fire = new Fires { LeshozId = Guid.NewGuid(), nShirota = 55.3, nDolgota = 37.6 };
            Assert.Empty(FireStaticInfoControl2.CheckStaticFields(fire));

            fire.LeshozId = Guid.Empty;
            fire.nShirota = 91;
            fire.nDolgota = null;
            Assert.Equal(new[] { "LeshozId", "nShirota", "nDolgota" }, FireStaticInfoControl2.CheckStaticFields(fire).Select(x => x.Item1));
        }

        [Fact]
        public void ResourcesCopyWithoutDatesFailsWithAMessage()
        {
            var model = new AvailabilityResourcesCopyViewModel { BeginDate = null, EndDate = new DateTime(2020, 3, 11) };
            using (var done = new ManualResetEventSlim())
            {
                model.PropertyChanged += (s, e) => { if (e.PropertyName == "CopyOk" && model.CopyOk != null) done.Set(); };
                model.CopyCommand.Execute(null);
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            }
            Assert.Equal(false, model.CopyOk);
            Assert.Equal("Не заданы даты копирования.", model.ErrorText);
        }
    }
}
