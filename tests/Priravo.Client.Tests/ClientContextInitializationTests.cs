using System;
using Priravo.Client.Initialization;
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Environment;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The data contexts step and the territories the regional settings step reads.
    /// </summary>
    public class ClientContextInitializationTests : IDisposable
    {
        public void Dispose()
        {
            if (RC.IsRegistered<IPriravoAssociation>())
                RC.Unregister<IPriravoAssociation>();
        }

        [Fact]
        public void ContextsStep_WithoutThePathManager_StopsWithItsMessage()
        {
            if (RC.IsRegistered<IPathManager>())
                RC.Unregister<IPathManager>();

            var result = new ClientContextInitialization().Execute(null);

            Assert.False(result.Result);
            Assert.Equal("Ошибка работы с менеджером путей, обратитесь к разработчику", result.ErrorMessage);
        }

        [Fact]
        public void Territories_OfAUserWithNoDistrictSubjectOrCentralBranch_AreNone()
        {
            RC.Register<IPriravoAssociation>(new PriravoAssociation { BranchType = PriravoBranchType.Okrug });

            Assert.Empty(ReportFiltersDataProvider.GetTers(2020));
        }
    }
}
