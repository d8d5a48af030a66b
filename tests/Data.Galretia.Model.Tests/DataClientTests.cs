using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Data.Galretia.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Xunit;
using Yasen = Data.Galretia.Client.WcfYasenEntities;

namespace Data.Galretia.Model.Tests
{
    public class DataClientTests
    {
        [Theory]
        [InlineData(typeof(Yasen.IWcfContextDataService), typeof(Yasen.IWcfContextDataServiceCallback))]
        [InlineData(typeof(Data.Linking.Client.LinkingDataClient.IWcfContextDataService), typeof(Data.Linking.Client.LinkingDataClient.IWcfContextDataServiceCallback))]
        [InlineData(typeof(Data.Common.Client.WcfCommon.IWcfContextDataService), typeof(Data.Common.Client.WcfCommon.IWcfContextDataServiceCallback))]
        public void EachDataClientContractIsAValidDuplexContract(Type contract, Type callback)
        {
            ContractDescription description = ContractDescription.GetContract(contract);
            Assert.Equal(callback, description.CallbackContractType);
            Assert.NotEmpty(description.Operations);
        }

        [Fact]
        public void CallbackQueuesEachNoticeAndSignalsAndIgnoresAnEmptyOne()
        {
            var callback = new ClientContextCallback();
            var fire = new Fires { id = "F1" };

            IAsyncResult pending = callback.BeginUpdate(new Yasen.UpdateSolicit(new EntityStateEntry(fire, System.Data.EntityState.Modified)), null, null);
            Assert.NotNull(callback.EndUpdate(pending));
            Assert.True(callback.UpdateEvent.WaitOne(0));
            Assert.Same(fire, Assert.Single(callback.ChangeEvents).Entity);

            callback.Update(new Yasen.UpdateSolicit());
            Assert.Single(callback.ChangeEvents);
            Assert.False(callback.UpdateEvent.WaitOne(0));
        }

        [Fact]
        public void FiresOfAYearAreThoseWhoseFirstRecordIsOfThatYear()
        {
            var older = new Fires { id = "F1" };
            older.Dinamika.Add(new Dinamika { tDateTime = new DateTime(2023, 12, 30) });
            older.Dinamika.Add(new Dinamika { tDateTime = new DateTime(2024, 1, 2) });
            var newer = new Fires { id = "F2" };
            var last = new Dinamika { tDateTime = new DateTime(2024, 5, 3) };
            newer.Dinamika.Add(last);
            newer.Dinamika.Add(new Dinamika { tDateTime = new DateTime(2024, 5, 1) });

            Assert.Same(newer, new[] { older, newer }.SelectFiresForYear(2024).Single());
            Assert.Same(last, newer.LastDinamic());
            Assert.Equal(new DateTime(2023, 12, 30), older.FirstDinamic().tDateTime);
            Assert.Equal(5.5m, new Dinamika { nPles = 5, nPneles = 0.5m }.SquareTotal());
            Assert.Equal(5m, new Dinamika { nPles = 5 }.SquareTotal());
        }

        [Fact]
        public void FireSelectionsByStateYearAndPeriod()
        {
            var at = new DateTime(2024, 6, 1, 12, 0, 0);
            var liquidated = new Fires { id = "F1" };
            liquidated.Dinamika.Add(new Dinamika { tDateTime = at, kod = 7 });
            var localised = new Fires { id = "F2" };
            localised.Dinamika.Add(new Dinamika { tDateTime = at, kod = 5 });
            var thisYear = new Fires { id = "F3" };
            thisYear.Dinamika.Add(new Dinamika { tDateTime = DateTime.Today, kod = 1 });

            Assert.Same(liquidated, new[] { liquidated, localised }.SelectFiresActiveForDateIncludeLiquid(at).Single());
            Assert.Same(thisYear, new[] { liquidated, thisYear }.SelectFiresForCurrentYear().Single());
            Assert.Same(liquidated, new[] { liquidated, thisYear }.SelectFiresForPeriod(at.Date.AddDays(-1), at.Date).Single());
        }
    }
}
