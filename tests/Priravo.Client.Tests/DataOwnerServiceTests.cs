using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Galretia.Model.Old;
using Data.Linking.Model.Old;
using DataOwnerQuery = Data.Linking.Model.Old.DataOwnerQuery;
using DataOwnerQueryAbonent = Data.Linking.Model.Old.DataOwnerQueryAbonent;
using DataOwnerQueryValue = Data.Linking.Model.Old.DataOwnerQueryValue;
using Priravo.Client.Linking;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The owners of a record (021's DataOwnerService) come from the value rows of the table's
    /// own rules: the linking context holds the rules and their values, the Yasen context the fire.
    /// </summary>
    public class DataOwnerServiceTests : IDisposable
    {
        private class Context : RealProxy
        {
            public readonly List<object> Rows = new List<object>();

            public Context() : base(typeof(IClientContext)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                if (call.MethodName == "GetDOD")
                    result = new ObjectDefinition { PrimaryKeyProperty = new ObjectDefinitionProperty { Name = "id" } };
                else if (call.Args[0] is Type)
                    result = Filter((Type)call.Args[0], (FilterGroup)call.Args[1]);
                else if (call.Args[0] is FilterGroup)
                    result = Filter(call.MethodBase.GetGenericArguments()[0], (FilterGroup)call.Args[0]);
                else
                {
                    // q => q.Where(...) over the rows of the type instead of the database's set
                    var type = call.MethodBase.GetGenericArguments()[0];
                    var query = (LambdaExpression)call.Args[0];
                    var set = Expression.Constant(Filter(type, null).AsQueryable(), typeof(IQueryable<>).MakeGenericType(type));
                    var body = new DictionaryCopyTests.Swap { From = query.Parameters[0], To = set }.Visit(query.Body);
                    result = Activator.CreateInstance(typeof(List<>).MakeGenericType(type), Expression.Lambda(body).Compile().DynamicInvoke());
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            private IList Filter(Type type, FilterGroup filters)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                // no filter at all reads the whole set, as a query without conditions does
                var match = filters == null || filters.Children.Count == 0 ? null
                    : ((LambdaExpression)typeof(FilterGroup).GetMethod("ToExpression").MakeGenericMethod(type).Invoke(filters, null)).Compile();
                foreach (var row in Rows.Where(type.IsInstanceOfType))
                    if (match == null || (bool)match.DynamicInvoke(row))
                        list.Add(row);
                return list;
            }
        }

        private readonly Context context = new Context();

        public DataOwnerServiceTests()
        {
            RC.RegisterContext<LinkingEntities>((IClientContext)context.GetTransparentProxy());
            RC.RegisterContext<YasenOldEntities>((IClientContext)context.GetTransparentProxy());
        }

        public void Dispose()
        {
            RC.UnregisterContext<LinkingEntities>();
            RC.UnregisterContext<YasenOldEntities>();
        }

        private void Rule(string propertyName, string value, string abonent)
        {
            var rule = new DataOwnerQuery { DataOwnerQueryId = Guid.NewGuid(), EntityType = "fires", Property1Name = propertyName };
            var values = new DataOwnerQueryValue { DataOwnerQueryId = rule.DataOwnerQueryId, Property1Value = value };
            values.DataOwnerQueryAbonent.Add(new DataOwnerQueryAbonent { C_Abonent = new Abonent { cVip = abonent } });
            context.Rows.Add(rule);
            context.Rows.Add(values);
        }

        [Fact]
        public void OwnersComeOnlyFromTheValuesOfTheRuleThatMatches()
        {
            context.Rows.Add(new Fires { id = "1", cPrim = "north", cNumProtocol = "17" });
            Rule("cPrim", "north", "101");
            Rule("cNumProtocol", "north", "202");
            Rule(null, "south", "303");

            Assert.Equal(new[] { "101" }, new DataOwnerService().GetDataOwner("fires", "1"));
        }
    }
}
