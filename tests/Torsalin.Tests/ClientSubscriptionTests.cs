using System.Collections.Generic;
using System.Data;
using System.Linq;
using Torsalin.Common.Querying;
using Xunit;

namespace Torsalin.Tests
{
    public class ClientSubscriptionTests
    {
        private class Listener : IContextListener
        {
            public readonly List<EntityStateEntry> Received = new List<EntityStateEntry>();
            public void Update(EntityStateEntry entry) { Received.Add(entry); }
        }

        private static DataMessage Message(string from)
        {
            return new DataMessage { MessageHeader = new DataMessageHeader { MessageFrom = from } };
        }

        [Fact]
        public void QuerySubscriptionPassesOnlyMatchingEntitiesWithCapturedValue()
        {
            var listener = new Listener();
            var subscription = new ClientSubscription(listener);
            string sender = "ManagerISDM";
            subscription.SetQuery<DataMessage>(q => q.Where(x => x.MessageHeader.MessageFrom == sender));
            sender = "changed after subscribing";

            Assert.True(subscription.Update(new EntityStateEntry(Message("ManagerISDM"), EntityState.Added)));
            subscription.Update(new EntityStateEntry(Message("Other"), EntityState.Added));
            subscription.Update(new EntityStateEntry("not a message", EntityState.Added));

            Assert.Single(listener.Received);
            Assert.Equal("ManagerISDM", ((DataMessage)listener.Received[0].Entity).MessageHeader.MessageFrom);
        }

        [Fact]
        public void TypeSubscriptionPassesEveryEntityOfTheType()
        {
            var listener = new Listener();
            var subscription = new ClientSubscription(listener);
            // No query: the whole table of the type.
            subscription.SetQuery<DataMessage>();

            Assert.True(subscription.Update(new EntityStateEntry(Message("a"), EntityState.Modified)));
            subscription.Update(new EntityStateEntry("other type", EntityState.Modified));

            Assert.Single(listener.Received);
        }
    }
}
