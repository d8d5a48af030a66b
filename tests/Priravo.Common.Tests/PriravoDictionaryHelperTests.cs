using System;
using Priravo.Common.Helpers;
using Xunit;

namespace Priravo.Common.Tests
{
    public class PriravoDictionaryHelperTests
    {
        /// <summary>
        /// A dictionary row copied to a new year keeps its key's tail and takes the year's prefix.
        /// </summary>
        [Fact]
        public void KeyForYearAndTerritory_EncodesThemInTheFirstGroup()
        {
            var old = new Guid("11111111-2222-3333-4444-555555555555");

            Assert.Equal(new Guid("00031255-2222-3333-4444-555555555555"), old.GetGuidForYearAndTer((short)2013, "01"));
        }

        [Fact]
        public void NewSubDistrictCodes_AreTwoLettersFrom27()
        {
            Assert.Equal("AA", PriravoDictionaryHelper.IntToChar(27));
            Assert.Equal("Z", PriravoDictionaryHelper.IntToChar(26));
        }
    }
}
