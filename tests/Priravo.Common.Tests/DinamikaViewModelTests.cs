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
    }
}
