using Data.Galretia.Model.Old;
using Priravo.Common.ViewModel;
using Xunit;

namespace Priravo.Common.Tests
{
    public class DinamikaViewModelTests
    {
        [Fact]
        public void ShowsKindAndStateOfTheReportFormFiveKindFirst()
        {
            var din = new Dinamika { Pvid = new Pvid { id_pvid = 1, name = "Низовой" } };
            var vm = new DinamikaViewModel(din);

            Assert.Equal("Низовой", vm.Pvid);
            Assert.Equal("Низовой", vm.PvidShort);
            Assert.Equal(string.Empty, vm.Sost);

            din.Pstate = new Pstate { kod = 2, name = "Действует", short_name = "Д" };
            din.cm_pvid5 = new Pvid { id_pvid = 5, name = "Верховой" };

            Assert.Equal("Верховой", vm.Pvid);
            Assert.Equal("Низовой", vm.PvidShort);
            Assert.Equal("Действует", vm.Sost);
            Assert.Equal("Д", vm.SostShort);
        }

        [Fact]
        public void EmptyKindAndCrewAndEquipmentCountsAreShown()
        {
            var vm = new DinamikaViewModel(new Dinamika { sYaPloPers_Mod = "Люди", cm_pd_Mod = 3, sYaPloMehan_Mod = "Техника", cm_pcht = 2 });

            Assert.Equal(string.Empty, vm.Pvid);
            Assert.Equal("Люди:3 ГПС:0 СПАСец.:0 Заводск. проф.охр.:0", vm.People);
            Assert.Equal("Техника:2 Мех ПСЧ:0 Техника спасат.частей:0 Техника добровол.формирований::0", vm.Technic);
            Assert.Equal(string.Empty, new DinamikaViewModel(new Dinamika()).People);
        }
    }
}
