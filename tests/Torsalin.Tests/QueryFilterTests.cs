using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Torsalin.Common.Querying.Filters;
using Xunit;

namespace Torsalin.Tests
{
    public class QueryFilterTests
    {
        public class Fire
        {
            public string Name { get; set; }
            public int Area { get; set; }
            public int? Code { get; set; }
        }

        private static readonly List<Fire> Fires = new List<Fire>
        {
            new Fire { Name = "North", Area = 5, Code = 1 },
            new Fire { Name = "Northeast", Area = 50, Code = null },
            new Fire { Name = "South", Area = 500, Code = 3 },
        };

        private static string[] Names(Expression<Func<Fire, bool>> predicate)
        {
            return Fires.AsQueryable().Where(predicate).Select(f => f.Name).ToArray();
        }

        [Fact]
        public void DescriptorMatchesPropertyByNameIgnoringCaseAndConvertsValue()
        {
            Assert.Equal(new[] { "Northeast", "South" }, Names(new FilterDescriptor("area", FilterCondition.More, "10").ToExpression<Fire>()));
            Assert.Equal(new[] { "North", "Northeast" }, Names(new FilterDescriptor("Name", FilterCondition.StartsWith, "North").ToExpression<Fire>()));
            Assert.Equal(new[] { "South" }, Names(new FilterDescriptor("Code", FilterCondition.Equal, 3).ToExpression<Fire>()));
        }

        [Fact]
        public void GroupJoinsChildrenWithAndOrOr()
        {
            var and = new FilterGroup(ExpressionType.And);
            and.Add(new FilterDescriptor("Name", FilterCondition.Contains, "North"));
            and.Add(new FilterDescriptor("Area", FilterCondition.LessOrEqual, 5));
            Assert.Equal(new[] { "North" }, Names(and.ToExpression<Fire>()));

            var or = new FilterGroup(ExpressionType.Or);
            or.Add(and);
            or.Add(new FilterDescriptor("Name", FilterCondition.EndsWith, "th"));
            Assert.Equal(new[] { "North", "South" }, Names(or.ToExpression<Fire>()));
        }

        [Fact]
        public void DescriptorListBecomesAndGroup()
        {
            FilterGroup group = new List<FilterDescriptor>
            {
                new FilterDescriptor("Area", FilterCondition.MoreOrEqual, 50),
                new FilterDescriptor("Name", FilterCondition.NotContains, "east"),
            };
            Assert.Equal(ExpressionType.And, group.BinaryOperation);
            Assert.Equal(new[] { "South" }, Names(group.ToExpression<Fire>()));
        }

        [Fact]
        public void NullLiteralSelectsNullStrings()
        {
            var fires = new[] { new Fire { Name = null }, new Fire { Name = "null" } }.AsQueryable();
            var predicate = new FilterDescriptor("Name", FilterCondition.Equal, "null").ToExpression<Fire>();
            Assert.Single(fires.Where(predicate));
            Assert.Null(fires.Where(predicate).Single().Name);
        }

        [Fact]
        public void OtherOperatorsAndRangeConditionsAreRefused()
        {
            Assert.Throws<NotSupportedException>(() => new FilterGroup(ExpressionType.Add));
            Assert.Throws<NotSupportedException>(() => new FilterDescriptor("Area", FilterCondition.Between, 1).ToExpression<Fire>());
        }
    }
}
