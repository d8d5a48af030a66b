using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Galretia.Model.Old;
using Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class PolpSaveTests
    {
        /// <summary>Answers interface calls with a handler.</summary>
        private class Fake<T> : RealProxy
        {
            private readonly Func<IMethodCallMessage, object> handler;

            public Fake(Func<IMethodCallMessage, object> handler) : base(typeof(T)) { this.handler = handler; }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(handler(call), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void NewFirePreventionAndLiabilityRecordsAreInsertedOnceThenUpdated()
        {
            // The states the context is asked to store, in order: no rows exist yet, so each card makes a new one.
            var states = new List<ObjectState>();
            var context = new Fake<IClientContext>(c =>
            {
                if (c.MethodName == "GetList")
                    return Activator.CreateInstance(typeof(List<>).MakeGenericType(((MethodInfo)c.MethodBase).ReturnType.GetGenericArguments()));
                if (c.MethodName == "SaveObject")
                    foreach (var o in c.GetArg(0) as IEnumerable<object> ?? new[] { c.GetArg(0) })
                        states.Add(((IObjectWithChangeTracker)o).ChangeTracker.State);
                return null;
            });
            RC.RegisterContext<YasenOldEntities>(context.Object);
            RC.Register<IEntityMonitor>(new Fake<IEntityMonitor>(c => null).Object);
            try
            {
                var liability = new FireLiabilityPartViewModel();
                liability.LoadData(Guid.NewGuid());
                liability.FireLiability.ViolationCount = 1;
                Assert.True(liability.Save(), liability.ErrorMessage);
                liability.FireLiability.ViolationCount = 2;
                Assert.True(liability.Save(), liability.ErrorMessage);

                var prevention = new FirePreventionPartViewModel();
                prevention.LoadData(Guid.NewGuid());
                prevention.FirePrevention.MobGrpAmountPlan = 1;
                Assert.True(prevention.Save(), prevention.ErrorMessage);
                prevention.FirePrevention.MobGrpAmountPlan = 2;
                Assert.True(prevention.Save(), prevention.ErrorMessage);

                // The second save of a card updates the row the first one inserted.
                Assert.Equal("Added Modified Added Modified", string.Join(" ", states));
            }
            finally
            {
                RC.UnregisterContext<YasenOldEntities>();
                RC.Unregister<IEntityMonitor>();
            }
        }
    }
}
