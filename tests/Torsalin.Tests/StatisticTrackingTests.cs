using Torsalin.Statistic;
using Xunit;

namespace Torsalin.Tests
{
    public class StatisticTrackingTests
    {
        [Fact]
        public void TrackedClientRecordsOriginalValueAndBecomesModified()
        {
            var first = System.Guid.NewGuid();
            var client = new StatClient { StatServerId = first };
            Assert.Equal(ObjectState.Added, client.ChangeTracker.State);

            client.MarkAsUnchanged();
            client.StatServerId = System.Guid.NewGuid();
            client.StatServerId = null;

            Assert.Equal(ObjectState.Modified, client.ChangeTracker.State);
            Assert.Equal(first, client.ChangeTracker.OriginalValues["StatServerId"]);

            client.AcceptChanges();
            Assert.Equal(ObjectState.Unchanged, client.ChangeTracker.State);
            Assert.Empty(client.ChangeTracker.OriginalValues);
        }

        [Fact]
        public void UntrackedObjectKeepsItsState()
        {
            var client = new StatClient();
            client.ChangeTracker.State = ObjectState.Deleted;
            client.StatServerId = System.Guid.NewGuid();

            Assert.Equal(ObjectState.Added, client.ChangeTracker.State);
            Assert.Empty(client.ChangeTracker.OriginalValues);
        }

        [Fact]
        public void CollectionChangesAreRecordedAndCancelOut()
        {
            var client = new StatClient();
            client.StartTracking();
            var first = new StatEventInfo { Key = "a" };
            var second = new StatEventInfo { Key = "b" };

            client.StatEventInfo.Add(first);
            client.StatEventInfo.Add(second);
            client.StatEventInfo.Add(first);
            Assert.Equal(2, client.StatEventInfo.Count);
            Assert.Same(client, first.StatClient);
            Assert.Equal(2, client.ChangeTracker.ObjectsAddedToCollectionProperties["StatEventInfo"].Count);

            client.StatEventInfo.Remove(second);
            Assert.Null(second.StatClient);
            Assert.Single(client.ChangeTracker.ObjectsAddedToCollectionProperties["StatEventInfo"]);
            Assert.False(client.ChangeTracker.ObjectsRemovedFromCollectionProperties.ContainsKey("StatEventInfo"));
        }

        [Fact]
        public void DeletingClientDetachesItsEvents()
        {
            var server = new StatServer();
            var client = new StatClient();
            var info = new StatEventInfo();
            client.StatEventInfo.Add(info);
            client.StatServer = server;
            Assert.Contains(client, server.StatClient);

            client.MarkAsDeleted();

            Assert.Empty(client.StatEventInfo);
            Assert.Null(info.StatClient);
            Assert.Null(client.StatServer);
            Assert.DoesNotContain(client, server.StatClient);
        }
    }
}
