using System;
using System.Data.EntityClient;
using System.Data.Metadata.Edm;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Data;
using Data.Galretia.Model.Old;
using Xunit;

namespace Data.Galretia.Model.Tests
{
    public class SelfTrackingTests
    {
        private static UserGroup TrackedGroup()
        {
            var group = new UserGroup { UserGroupId = Guid.NewGuid(), Name = "Пилоты" };
            group.MarkAsUnchanged();
            return group;
        }

        [Fact]
        public void NewEntityIsAddedAndAnEditOfALoadedOneMarksItModified()
        {
            var fresh = new UserGroup { Name = "new" };
            Assert.Equal(ObjectState.Added, fresh.ChangeTracker.State);
            Assert.False(fresh.ChangeTracker.ChangeTrackingEnabled);

            var group = TrackedGroup();
            group.Name = "Наблюдатели";
            Assert.Equal(ObjectState.Modified, group.ChangeTracker.State);
            group.AcceptChanges();
            Assert.Equal(ObjectState.Unchanged, group.ChangeTracker.State);
        }

        [Fact]
        public void StateSetWhileNotTrackedIsIgnored()
        {
            var group = new UserGroup();
            group.ChangeTracker.State = ObjectState.Deleted;
            Assert.Equal(ObjectState.Added, group.ChangeTracker.State);
        }

        [Fact]
        public void KeyOfATrackedEntityCannotChange()
        {
            var group = TrackedGroup();
            Assert.Throws<InvalidOperationException>(() => group.UserGroupId = Guid.NewGuid());
        }

        [Fact]
        public void ForeignKeyKeepsItsFirstOriginalValue()
        {
            var hazard = new FireHazard { Id = Guid.NewGuid(), OkatokId = Guid.NewGuid() };
            var first = hazard.OkatokId;
            hazard.MarkAsUnchanged();
            hazard.OkatokId = Guid.NewGuid();
            hazard.OkatokId = Guid.NewGuid();
            Assert.Equal(first, hazard.ChangeTracker.OriginalValues["OkatokId"]);
        }

        [Fact]
        public void CollectionLinksItemsBackAndRecordsAdditionsAndRemovals()
        {
            var group = TrackedGroup();
            var entry = new AccessList { AccessListId = Guid.NewGuid() };
            group.AccessList.Add(entry);
            group.AccessList.Add(entry);

            Assert.Single(group.AccessList);
            Assert.Same(group, entry.UserGroup);
            Assert.Equal(group.UserGroupId, entry.UserGroupId);
            Assert.True(entry.ChangeTracker.ChangeTrackingEnabled);
            Assert.Same(entry, group.ChangeTracker.ObjectsAddedToCollectionProperties["AccessList"].Single());

            // Removing what was added in the same session leaves no record at all.
            group.AccessList.Remove(entry);
            Assert.Null(entry.UserGroup);
            Assert.False(group.ChangeTracker.ObjectsAddedToCollectionProperties.ContainsKey("AccessList"));
            Assert.False(group.ChangeTracker.ObjectsRemovedFromCollectionProperties.ContainsKey("AccessList"));
        }

        [Fact]
        public void ClearRemovesEachItemAndDeleteClearsNavigation()
        {
            var group = new UserGroup { UserGroupId = Guid.NewGuid() };
            var a = new AccessList { AccessListId = Guid.NewGuid() };
            var b = new AccessList { AccessListId = Guid.NewGuid() };
            group.AccessList.Add(a);
            group.AccessList.Add(b);
            group.MarkAsUnchanged();

            group.AccessList.Clear();
            Assert.Null(a.UserGroup);
            Assert.Equal(2, group.ChangeTracker.ObjectsRemovedFromCollectionProperties["AccessList"].Count);

            var hazard = new FireHazard { Id = Guid.NewGuid(), Okatok = new Okatok() };
            hazard.MarkAsDeleted();
            Assert.Null(hazard.Okatok);
            Assert.Equal(ObjectState.Deleted, hazard.ChangeTracker.State);
        }

        [Fact]
        public void TrackerTravelsWithTheEntityOverDataContract()
        {
            var group = TrackedGroup();
            group.Name = "changed";
            var serializer = new DataContractSerializer(typeof(UserGroup));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, group);
            stream.Position = 0;
            var copy = (UserGroup)serializer.ReadObject(stream);

            Assert.Equal(ObjectState.Modified, copy.ChangeTracker.State);
            Assert.True(copy.ChangeTracker.ChangeTrackingEnabled);
        }

        [Fact]
        public void SettingAReferenceSetsItsForeignKeyAndAnotherKeyDropsIt()
        {
            var value = new Data.Linking.Model.Old.DataOwnerQueryValue { DataOwnerQueryValueId = Guid.NewGuid() };
            var owner = new Data.Linking.Model.Old.DataOwnerQueryAbonent { DataOwnerQueryAbonentId = Guid.NewGuid() };
            owner.DataOwnerQueryValue = value;
            Assert.Equal(value.DataOwnerQueryValueId, owner.DataOwnerQueryValueId);
            Assert.Same(owner, value.DataOwnerQueryAbonent.Single());

            owner.DataOwnerQueryValueId = Guid.NewGuid();
            Assert.Null(owner.DataOwnerQueryValue);
            Assert.Empty(value.DataOwnerQueryAbonent);
        }

        [EntityFrameworkFact]
        public void ApplyChangesPutsEachRecordedStateIntoTheContext()
        {
            using (var context = TinyModel.Open())
            {
                var group = TrackedGroup();
                var kept = new AccessList { AccessListId = Guid.NewGuid(), UserGroupId = group.UserGroupId, ObjectType = "Fires" };
                var gone = new AccessList { AccessListId = Guid.NewGuid(), UserGroupId = group.UserGroupId, ObjectType = "Ter" };
                kept.MarkAsUnchanged();
                gone.MarkAsUnchanged();
                group.AccessList.Add(kept);
                group.AccessList.Add(gone);
                group.AcceptChanges();

                group.Name = "renamed";
                var added = new AccessList { AccessListId = Guid.NewGuid(), ObjectType = "Okatok" };
                group.AccessList.Add(added);
                group.AccessList.Remove(gone);
                gone.MarkAsDeleted();

                context.UserGroup.ApplyChanges(group);

                var states = context.ObjectStateManager;
                Assert.Equal(EntityState.Modified, states.GetObjectStateEntry(group).State);
                Assert.Equal(EntityState.Unchanged, states.GetObjectStateEntry(kept).State);
                Assert.Equal(EntityState.Added, states.GetObjectStateEntry(added).State);
                Assert.Equal(EntityState.Deleted, states.GetObjectStateEntry(gone).State);
                Assert.Equal(group.UserGroupId, added.UserGroupId);
            }
        }

        [EntityFrameworkFact]
        public void ContextOpensItsMetadataAndBuildsCommandText()
        {
            using (var context = TinyModel.Open())
            {
                var id = Guid.NewGuid();
                var text = ((System.Data.Objects.ObjectQuery<AccessList>)context.AccessList.Where(a => a.UserGroupId == id)).ToTraceString();
                Assert.Contains("[AccessList]", text);
                Assert.Contains("[UserGroupId]", text);
            }
        }
    }

    /// <summary>
    /// Mono's System.Data.Entity ships without the EDM schema resources, so no metadata loads
    /// there; these tests run on the .NET Framework only.
    /// </summary>
    public sealed class EntityFrameworkFactAttribute : FactAttribute
    {
        public EntityFrameworkFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                Skip = "Mono's System.Data.Entity has no EDM schema resources to load metadata with.";
            }
        }
    }
}
