using System;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Client.ViewModel;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The air patrol list's rows: a payment group names its worker through the patrol's pilot it points at.
    /// </summary>
    public class NaletModelTests
    {
        [Fact]
        public void PaymentGroup_NamesTheWorkerOfThePilotItPointsAt()
        {
            var nalet = new Nalet { id = "n1" };
            nalet.NaletLich.Add(new NaletLich { id = "l1", LS = new LS { id = "s1", cNomer = "12", cName = "Иванов И.И." } });
            nalet.NaletLich.Add(new NaletLich { id = "l2", LS = new LS { id = "s2", cNomer = "13", cName = "Петров П.П." } });
            nalet.NaletGruppa.Add(new NaletGruppa { id = "g1", id_naletlich = "l2" });
            nalet.NaletGruppa.Add(new NaletGruppa { id = "g2", id_naletlich = "none" });

            // (NaletModel itself also wraps the works, whose model holds WPF images: not under Mono.)
            Assert.Equal(new[] { "12 Иванов И.И.", "13 Петров П.П." }, nalet.NaletLich.Select(x => new NaletLichModel(x).WorkerFio));
            var group = new NaletGruppaModel(nalet.NaletGruppa.Single(x => x.id == "g1"));
            Assert.Equal("13 Петров П.П.", group.WorkerFio);
            Assert.Equal("Петров П.П.", group.WorkerFioWithoutNumber);
            Assert.Null(new NaletGruppaModel(nalet.NaletGruppa.Single(x => x.id == "g2")).WorkerFio);
        }

        [Fact]
        public void PaymentGroupTimesAreMinutesAndTheReportFlagIsTheColumn()
        {
            var gruppa = new NaletGruppa { id = "g1", n1 = 90, n3 = 15, ConsiderInReport = 0 };
            var model = new NaletGruppaModel(gruppa) { ConsiderInReport = true };

            Assert.Equal(TimeSpan.FromMinutes(90), model.FlightTimeGrp1);
            Assert.Equal(TimeSpan.FromMinutes(15), model.FlightTimeGrp3);
            Assert.Equal(TimeSpan.Zero, model.FlightTimeGrp2);
            Assert.Equal(1m, gruppa.ConsiderInReport);
        }
    }
}
