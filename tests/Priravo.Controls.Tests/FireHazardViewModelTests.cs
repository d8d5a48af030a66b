using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;
using Priravo.Controls.BrasarioFireHazardControls.ViewModel;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class FireHazardViewModelTests
    {
        [Fact]
        public void WrappersOfOneHazardAreOneSetEntry()
        {
            var id = Guid.NewGuid();
            var set = new HashSet<FireHazardViewModel>
            {
                new FireHazardViewModel(new FireHazard { Id = id }),
                new FireHazardViewModel(new FireHazard { Id = id }),
            };
            Assert.Single(set);
        }
    }
}
