using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;
using Priravo.Common.Logic;
using Xunit;

namespace Priravo.Common.Tests
{
    public class FireHelperTests
    {
        private static NaletWork Work(DateTime? flight, decimal sliv)
        {
            return new NaletWork { nSliv = sliv, Nalet = new Nalet { dPolet = flight, VS = new VS { Marka = new Marka { Marka1 = "Ан-2" } } } };
        }

        [Fact]
        public void FireCardListsForcesOfEachDynamicsAndAircraftByFlightDate()
        {
            var first = new Dinamika { id = "D1", tDateTime = new DateTime(2026, 5, 1) };
            var second = new Dinamika { id = "D2", tDateTime = new DateTime(2026, 5, 3) };
            first.PeopleWork.Add(new PeopleWork { PeopleWorkId = Guid.NewGuid(), PeopleType = new PeopleType { ShortName = "ПХС 1" }, Working = 5 });
            first.PeopleWork.Add(new PeopleWork { PeopleWorkId = Guid.NewGuid(), PeopleType = new PeopleType { ShortName = "АПС" } });
            first.TechnicWork.Add(new TechnicWork { TechnicType = new TechnicType { ShortName = "АЦ" }, Amount = 2 });

            Assert.Equal("( АПС - 0 )( ПХС1 - 5 )", FireHelper.GetPeopleOfDinamika(first));
            Assert.Equal("( АЦ - 2 )", FireHelper.GetTehnicOfDinamika(first));
            Assert.Equal("", FireHelper.GetPeopleOfDinamika(second));

            var vs = FireHelper.GetVS(new[] { second, first }, new[]
            {
                Work(new DateTime(2026, 5, 2), 1), Work(new DateTime(2026, 5, 2), 1),
                Work(new DateTime(2026, 5, 4), 3), Work(new DateTime(2026, 4, 30), 9), Work(null, 7)
            });
            Assert.Equal(2, vs.Count);
            Assert.Equal("Ан-2 x 1", vs["D1"]);
            Assert.Equal("Ан-2 x 3", vs["D2"]);
        }

        [Fact]
        public void RepetitionFlagsAreCheckedOnlyWithoutTerritoryCheckAndStaySet()
        {
            var apc = new PeopleType { ShortName = "АПС" };
            var fire = new Fires();
            var din = new Dinamika();
            din.PeopleWork.Add(new PeopleWork { PeopleWorkId = Guid.NewGuid(), PeopleType = apc });
            din.PeopleWork.Add(new PeopleWork { PeopleWorkId = Guid.NewGuid(), PeopleType = apc });
            fire.Dinamika.Add(din);
            var types = new List<PeopleType> { apc, new PeopleType { ShortName = "ПХС" } };

            FireHelper.CheckFirePeopleTechnicType(fire, types, new List<TechnicType>());
            Assert.Null(fire.IsIncludedPlotPeopleRepitation);

            // Against "АПС" no work differs, so the flag turns true and stays so for "ПХС".
            FireHelper.CheckFirePeopleTechnicType(fire, types, new List<TechnicType>(), true);
            Assert.True(fire.IsIncludedPlotPeopleRepitation);
            Assert.Null(fire.IsIncludedPlotTechicRepitation);
        }
    }
}
