using System;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.Tests
{
    public class ReferenceCollectorTests
    {
        public interface IRcService { }
        public class RcService : IRcService { }
        public interface IRcRepository<T> { }
        public class RcRepository<T> : IRcRepository<T> { }

        [Fact]
        public void ClassRegistrationIsCreatedOnceAndNamesStandApart()
        {
            RC.Register<IRcService, RcService>();
            var named = new RcService();
            RC.Register<IRcService>(named, "second");

            var first = RC.Get<IRcService>();
            Assert.IsType<RcService>(first);
            Assert.Same(first, RC.Get<IRcService>());
            Assert.Same(named, RC.Get<IRcService>("second"));
            Assert.Equal(2, RC.FindAll<IRcService>().Count);

            RC.Unregister<IRcService>();
            Assert.False(RC.IsRegistered<IRcService>());
            Assert.True(RC.IsRegistered<IRcService>("second"));
            Assert.Null(RC.Get<IRcService>());

            RC.UnregisterAll<IRcService>();
            Assert.Empty(RC.FindAll<IRcService>());
        }

        [Fact]
        public void GenericRegistrationClosesOverTheRequestedArgument()
        {
            RC.RegisterGeneric(typeof(IRcRepository<>), typeof(RcRepository<>));

            var repository = RC.GetGeneric(typeof(IRcRepository<>), typeof(string));

            Assert.IsType<RcRepository<string>>(repository);
            Assert.Same(repository, RC.Get<IRcRepository<string>>());
            Assert.Null(RC.GetGeneric(typeof(IComparable<>), typeof(int)));
        }
    }
}
