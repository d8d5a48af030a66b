using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Xunit;

namespace Priravo.Calculation.Tests
{
    /// <summary>
    /// The ISDM list's "compare with regional fires": near in time and in distance.
    /// </summary>
    public class IsdmCompareTests
    {
        private static Fires Local(string id, double lat, double lon, DateTime found)
        {
            var f = new Fires { id = id, nShirota = lat, nDolgota = lon };
            f.Dinamika.Add(new Dinamika { id = id + "d", tDateTime = found });
            return f;
        }

        [Fact]
        public void RegionalFiresWithinRadiusAndHoursAreMatched()
        {
            var t = new DateTime(2024, 7, 1, 10, 0, 0);
            var isdm = new ISDMFire { id = "i1", fShirota = 55.0, fDolgota = 37.0, FirstFixDate = t, LastFixDate = t.AddHours(5) };
            var locals = new List<Fires>
            {
                Local("near", 55.05, 37.0, t.AddHours(6)),   // ~5.6 km, 1 h after the last fix
                Local("far", 55.5, 37.0, t),                 // ~56 km
                Local("late", 55.0, 37.01, t.AddHours(9)),   // 4 h after the last fix
                new Fires { id = "nocoord" }
            };

            var result = CalculateNearestYasenFiresFromIsdm.CompareLocalFiresToIsdm(new List<ISDMFire> { isdm }, locals, 2, 10).Single();

            Assert.Same(isdm, result.Item1);
            Assert.Equal(new[] { "near" }, result.Item2.Select(f => f.id));
        }
    }
}
