using System;
using Priravo.Common.Model;
using Xunit;

namespace Priravo.Common.Tests
{
    public class PriravoAssociationTests
    {
        const string Xml = "<association><okrugCode>5</okrugCode><subjectCode>65</subjectCode><branchType>{0}</branchType><abonentNumber>65001</abonentNumber></association>";

        [Fact]
        public void ReadsTheBranchTypeByItsNameAsTheScreensTestIt()
        {
            var assoc = new PriravoAssociation(string.Format(Xml, "Okrug"));

            Assert.Equal(PriravoBranchType.Okrug, assoc.BranchType);
            Assert.Equal("65", assoc.SubjectCode);
            Assert.True(assoc.IsMobile);
            Assert.Null(assoc.AviabaseCode);
        }

        [Fact]
        public void UnknownBranchTypeName_Throws()
        {
            Assert.Throws<ArgumentException>(() => new PriravoAssociation(string.Format(Xml, "okrug")));
        }
    }
}
