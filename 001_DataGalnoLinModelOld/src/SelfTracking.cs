namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Holds an entity's state, original values and collection edits, and travels with the entity
    /// when it is serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;
        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            if (ObjectStateChanging != null)
            {
                ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = newState });
            }
        }

        private ObjectState _objectState = ObjectState.Added;
        private bool _isDeserializing;
        private bool _changeTrackingEnabled;
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections;
        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections;
        private OriginalValuesDictionary _originalValues;
        private ExtendedPropertiesDictionary _extendedProperties;

        [DataMember]
        public ObjectState State
        {
            get { return _objectState; }
            set
            {
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }

        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set { _changeTrackingEnabled = value; }
        }

        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get { return _objectsRemovedFromCollections ?? (_objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties()); }
        }

        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get { return _originalValues ?? (_originalValues = new OriginalValuesDictionary()); }
        }

        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get { return _extendedProperties ?? (_extendedProperties = new ExtendedPropertiesDictionary()); }
        }

        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get { return _objectsAddedToCollections ?? (_objectsAddedToCollections = new ObjectsAddedToCollectionProperties()); }
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            _isDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _isDeserializing = false;
        }

        public void AcceptChanges()
        {
            OnObjectStateChanging(ObjectState.Unchanged);
            OriginalValues.Clear();
            ObjectsAddedToCollectionProperties.Clear();
            ObjectsRemovedFromCollectionProperties.Clear();
            ChangeTrackingEnabled = true;
            _objectState = ObjectState.Unchanged;
        }

        internal void RecordOriginalValue(string propertyName, object value)
        {
            if (_changeTrackingEnabled && _objectState != ObjectState.Added && !OriginalValues.ContainsKey(propertyName))
            {
                OriginalValues[propertyName] = value;
            }
        }

        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled && !Forget(ObjectsRemovedFromCollectionProperties, propertyName, value))
            {
                Remember(ObjectsAddedToCollectionProperties, propertyName, value, true);
            }
        }

        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled && !Forget(ObjectsAddedToCollectionProperties, propertyName, value))
            {
                Remember(ObjectsRemovedFromCollectionProperties, propertyName, value, false);
            }
        }

        // An addition cancels an earlier removal of the same object and the other way round;
        // an emptied list is dropped so a present key always means a pending change.
        private static bool Forget(Dictionary<string, ObjectList> lists, string propertyName, object value)
        {
            ObjectList list;
            if (!lists.TryGetValue(propertyName, out list) || !list.Remove(value)) return false;
            if (list.Count == 0) lists.Remove(propertyName);
            return true;
        }

        private static void Remember(Dictionary<string, ObjectList> lists, string propertyName, object value, bool allowRepeat)
        {
            ObjectList list;
            if (!lists.TryGetValue(propertyName, out list)) lists[propertyName] = list = new ObjectList();
            if (allowRepeat || !list.Contains(value)) list.Add(value);
        }
    }

    [CollectionDataContract(Name = "ObjectsAddedToCollectionProperties", ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList> { }

    [CollectionDataContract(Name = "ObjectsRemovedFromCollectionProperties", ItemName = "DeletedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList> { }

    [CollectionDataContract(Name = "OriginalValuesDictionary", ItemName = "OriginalValues", KeyName = "Name", ValueName = "OriginalValue")]
    public class OriginalValuesDictionary : Dictionary<string, object> { }

    [CollectionDataContract(Name = "ExtendedPropertiesDictionary", ItemName = "ExtendedProperties", KeyName = "Name", ValueName = "ExtendedProperty")]
    public class ExtendedPropertiesDictionary : Dictionary<string, object> { }

    [CollectionDataContract(ItemName = "ObjectValue")]
    public class ObjectList : List<object> { }

    /// <summary>
    /// Describes an entity that carries its own change tracker.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }

    /// <summary>
    /// Carries the state about to be set. The event fires before the tracker stores that state.
    /// </summary>
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }

    [Flags]
    public enum ObjectState
    {
        Unchanged = 0x1,
        Added = 0x2,
        Modified = 0x4,
        Deleted = 0x8
    }

    /// <summary>
    /// A collection that holds each item once; Clear removes the items one by one so the owner's
    /// fixup sees every removal.
    /// </summary>
    [CollectionDataContract]
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }

    public static class ObjectWithChangeTrackerExtensions
    {
        public static T MarkAsDeleted<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            return trackingItem.MarkAs(ObjectState.Deleted);
        }

        public static T MarkAsAdded<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            return trackingItem.MarkAs(ObjectState.Added);
        }

        public static T MarkAsModified<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            return trackingItem.MarkAs(ObjectState.Modified);
        }

        public static T MarkAsUnchanged<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            return trackingItem.MarkAs(ObjectState.Unchanged);
        }

        private static T MarkAs<T>(this T trackingItem, ObjectState state) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null) throw new ArgumentNullException("trackingItem");
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = state;
            return trackingItem;
        }

        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null) throw new ArgumentNullException("trackingItem");
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        public static void StopTracking(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null) throw new ArgumentNullException("trackingItem");
            trackingItem.ChangeTracker.ChangeTrackingEnabled = false;
        }

        public static void AcceptChanges(this IObjectWithChangeTracker trackingItem)
        {
            if (trackingItem == null) throw new ArgumentNullException("trackingItem");
            trackingItem.ChangeTracker.AcceptChanges();
        }

        /// <summary>
        /// A key may change only while the entity is not tracked or is Added.
        /// </summary>
        internal static void CheckKeyChange(IObjectWithChangeTracker owner, string propertyName)
        {
            if (owner.ChangeTracker.ChangeTrackingEnabled && owner.ChangeTracker.State != ObjectState.Added)
            {
                throw new InvalidOperationException("The property '" + propertyName + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
            }
        }

        /// <summary>
        /// Replaces a collection property's collection, moving the fixup handler to the new one;
        /// a tracked entity's collection can't be replaced.
        /// </summary>
        internal static TrackableCollection<T> SetCollection<T>(IObjectWithChangeTracker owner, TrackableCollection<T> current, TrackableCollection<T> value, System.Collections.Specialized.NotifyCollectionChangedEventHandler fixup)
        {
            if (current != null && owner.ChangeTracker.ChangeTrackingEnabled)
            {
                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
            }
            if (current != null) current.CollectionChanged -= fixup;
            if (value != null) value.CollectionChanged += fixup;
            return value;
        }

        /// <summary>
        /// Reference fixup of an entity: keeps the first value replaced since tracking started
        /// (a change back to it cancels the record) and starts tracking the new target.
        /// </summary>
        internal static void RecordReferenceChange(IObjectWithChangeTracker owner, string propertyName, IObjectWithChangeTracker previousValue, IObjectWithChangeTracker value)
        {
            var tracker = owner.ChangeTracker;
            if (!tracker.ChangeTrackingEnabled) return;
            if (tracker.OriginalValues.ContainsKey(propertyName) && tracker.OriginalValues[propertyName] == (object)value)
            {
                tracker.OriginalValues.Remove(propertyName);
            }
            else
            {
                tracker.RecordOriginalValue(propertyName, previousValue);
            }
            if (value != null && !value.ChangeTracker.ChangeTrackingEnabled)
            {
                value.StartTracking();
            }
        }

        /// <summary>
        /// Collection fixup of an entity: links added items back to the owner, unlinks removed
        /// ones and records both while the owner is tracked. Moves and deserialization pass.
        /// </summary>
        internal static void RecordCollectionChange<T>(IObjectWithChangeTracker owner, bool isDeserializing, string propertyName, System.Collections.Specialized.NotifyCollectionChangedEventArgs e, Action<T> link, Action<T> unlink) where T : IObjectWithChangeTracker
        {
            if (isDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move) return;
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.Cast<T>())
                {
                    if (link != null) link(item);
                    if (owner.ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled) item.StartTracking();
                        owner.ChangeTracker.RecordAdditionToCollectionProperties(propertyName, item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.Cast<T>())
                {
                    if (unlink != null) unlink(item);
                    if (owner.ChangeTracker.ChangeTrackingEnabled)
                    {
                        owner.ChangeTracker.RecordRemovalFromCollectionProperties(propertyName, item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the changes recorded in a graph of self-tracking entities into an ObjectContext, and
    /// keeps the keys of not loaded references of loaded entities.
    /// </summary>
    public static class SelfTrackingEntitiesContextExtensions
    {
        public static void ApplyChanges<TEntity>(this ObjectSet<TEntity> objectSet, TEntity entity) where TEntity : class, IObjectWithChangeTracker
        {
            if (objectSet == null) throw new ArgumentNullException("objectSet");
            objectSet.Context.ApplyChanges(objectSet.EntitySet.EntityContainer.Name + "." + objectSet.EntitySet.Name, entity);
        }

        public static void ApplyChanges<TEntity>(this ObjectContext context, string entitySetName, TEntity entity) where TEntity : IObjectWithChangeTracker
        {
            if (context == null) throw new ArgumentNullException("context");
            if (String.IsNullOrEmpty(entitySetName)) throw new ArgumentException("String parameter cannot be null or empty.", "entitySetName");
            if (entity == null) throw new ArgumentNullException("entity");

            bool lazyLoading = context.ContextOptions.LazyLoadingEnabled;
            context.ContextOptions.LazyLoadingEnabled = false;
            try
            {
                var graph = new List<IObjectWithChangeTracker>();
                Collect(entity, graph);
                var manager = context.ObjectStateManager;
                // Adding puts each entity, and all it reaches, into the context as Added.
                foreach (var item in graph)
                {
                    ObjectStateEntry entry;
                    if (!manager.TryGetObjectStateEntry(item, out entry))
                    {
                        context.AddObject((object)item == (object)entity ? entitySetName : GetEntitySetName(context, item.GetType()), item);
                    }
                }
                // Stored entities get their permanent keys first, then their recorded state.
                foreach (var item in graph.Where(x => x.ChangeTracker.State != ObjectState.Added))
                {
                    manager.ChangeObjectState(item, EntityState.Unchanged);
                    RestoreReferenceKeys(context, item);
                }
                foreach (var item in graph)
                {
                    ApplyRelationships(context, item);
                }
                foreach (var item in graph)
                {
                    switch (item.ChangeTracker.State)
                    {
                        case ObjectState.Modified:
                            manager.ChangeObjectState(item, EntityState.Modified);
                            ApplyOriginalValues(manager.GetObjectStateEntry(item), item);
                            break;
                        case ObjectState.Deleted:
                            ApplyOriginalValues(manager.GetObjectStateEntry(item), item);
                            context.DeleteObject(item);
                            break;
                    }
                }
            }
            finally
            {
                context.ContextOptions.LazyLoadingEnabled = lazyLoading;
            }
        }

        /// <summary>
        /// Keeps in the tracker the keys of the entity's references that are not loaded, so
        /// ApplyChanges can restore the relationship of an entity sent back without them.
        /// </summary>
        public static void StoreReferenceKeyValues(this ObjectContext context, IObjectWithChangeTracker entity)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            ObjectStateEntry entry;
            if (!context.ObjectStateManager.TryGetObjectStateEntry(entity, out entry)) return;
            var relationships = context.ObjectStateManager.GetRelationshipManager(entity);
            foreach (var navigation in IndependentReferences(context, entity.GetType()))
            {
                var reference = relationships.GetRelatedEnd(navigation.RelationshipType.FullName, navigation.ToEndMember.Name) as EntityReference;
                if (reference == null || reference.EntityKey == null || reference.EntityKey.EntityKeyValues == null) continue;
                foreach (var keyValue in reference.EntityKey.EntityKeyValues)
                {
                    entity.ChangeTracker.ExtendedProperties[ReferenceKeyName(navigation, keyValue.Key)] = keyValue.Value;
                }
            }
        }

        private static void RestoreReferenceKeys(ObjectContext context, IObjectWithChangeTracker entity)
        {
            var relationships = context.ObjectStateManager.GetRelationshipManager(entity);
            foreach (var navigation in IndependentReferences(context, entity.GetType()))
            {
                var reference = relationships.GetRelatedEnd(navigation.RelationshipType.FullName, navigation.ToEndMember.Name) as EntityReference;
                if (reference == null || reference.EntityKey != null) continue;
                var target = ((AssociationEndMember)navigation.ToEndMember).GetEntityType();
                var values = new List<EntityKeyMember>();
                foreach (var member in target.KeyMembers)
                {
                    object value;
                    if (!entity.ChangeTracker.ExtendedProperties.TryGetValue(ReferenceKeyName(navigation, member.Name), out value)) break;
                    values.Add(new EntityKeyMember(member.Name, value));
                }
                if (values.Count == target.KeyMembers.Count && values.Count > 0)
                {
                    var set = context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, DataSpace.CSpace).BaseEntitySets
                        .OfType<EntitySet>().First(s => target.IsAssignableFrom(s.ElementType) || s.ElementType.IsAssignableFrom(target));
                    reference.EntityKey = new EntityKey(set.EntityContainer.Name + "." + set.Name, values);
                }
            }
        }

        // Relationships without foreign key properties (many to many) follow the collection edits
        // the tracker recorded; the rest follow the foreign key values.
        private static void ApplyRelationships(ObjectContext context, IObjectWithChangeTracker entity)
        {
            var type = GetCSpaceEntityType(context, entity.GetType());
            foreach (var navigation in type.NavigationProperties)
            {
                var association = navigation.RelationshipType as AssociationType;
                if (association == null || association.IsForeignKey || navigation.ToEndMember.RelationshipMultiplicity != RelationshipMultiplicity.Many) continue;
                ObjectList added, removed;
                entity.ChangeTracker.ObjectsAddedToCollectionProperties.TryGetValue(navigation.Name, out added);
                entity.ChangeTracker.ObjectsRemovedFromCollectionProperties.TryGetValue(navigation.Name, out removed);
                var current = entity.GetType().GetProperty(navigation.Name).GetValue(entity, null) as IEnumerable;
                foreach (var target in (current ?? new object[0]).Cast<object>())
                {
                    var other = target as IObjectWithChangeTracker;
                    bool isNew = entity.ChangeTracker.State == ObjectState.Added || (other != null && other.ChangeTracker.State == ObjectState.Added) || (added != null && added.Contains(target));
                    context.ObjectStateManager.ChangeRelationshipState(entity, target, navigation.Name, isNew ? EntityState.Added : EntityState.Unchanged);
                }
                foreach (var target in (removed ?? new ObjectList()))
                {
                    context.ObjectStateManager.ChangeRelationshipState(entity, target, navigation.Name, EntityState.Unchanged);
                    context.ObjectStateManager.ChangeRelationshipState(entity, target, navigation.Name, EntityState.Deleted);
                }
            }
        }

        private static void ApplyOriginalValues(ObjectStateEntry entry, IObjectWithChangeTracker entity)
        {
            var originals = entry.GetUpdatableOriginalValues();
            foreach (var original in entity.ChangeTracker.OriginalValues)
            {
                int ordinal;
                try { ordinal = originals.GetOrdinal(original.Key); }
                catch (IndexOutOfRangeException) { continue; }
                if (!(original.Value is IObjectWithChangeTracker))
                {
                    originals.SetValue(ordinal, original.Value ?? DBNull.Value);
                }
            }
        }

        // The graph is what the entity reaches through its properties, plus what its tracker
        // holds: removed collection items and replaced references, which are often deleted.
        private static void Collect(IObjectWithChangeTracker entity, List<IObjectWithChangeTracker> graph)
        {
            if (entity == null || graph.Contains(entity)) return;
            graph.Add(entity);
            var related = new List<object>();
            foreach (var property in entity.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length > 0 || property.Name == "ChangeTracker") continue;
                if (typeof(IObjectWithChangeTracker).IsAssignableFrom(property.PropertyType) ||
                    (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string) && property.PropertyType.IsGenericType))
                {
                    related.Add(property.GetValue(entity, null));
                }
            }
            related.AddRange(entity.ChangeTracker.ObjectsRemovedFromCollectionProperties.Values);
            related.AddRange(entity.ChangeTracker.ObjectsAddedToCollectionProperties.Values);
            related.AddRange(entity.ChangeTracker.OriginalValues.Values);
            foreach (var value in related)
            {
                var items = value as IEnumerable;
                if (value is IObjectWithChangeTracker) Collect((IObjectWithChangeTracker)value, graph);
                else if (items != null && !(value is string)) foreach (var item in items.OfType<IObjectWithChangeTracker>().ToList()) Collect(item, graph);
            }
        }

        private static IEnumerable<NavigationProperty> IndependentReferences(ObjectContext context, Type clrType)
        {
            var type = GetCSpaceEntityType(context, clrType);
            if (type == null) return new NavigationProperty[0];
            return type.NavigationProperties.Where(n => n.ToEndMember.RelationshipMultiplicity != RelationshipMultiplicity.Many &&
                n.RelationshipType is AssociationType && !((AssociationType)n.RelationshipType).IsForeignKey);
        }

        private static string ReferenceKeyName(NavigationProperty navigation, string keyMember)
        {
            return navigation.RelationshipType.FullName + "." + navigation.ToEndMember.Name + "." + keyMember;
        }

        private static EntityType GetCSpaceEntityType(ObjectContext context, Type clrType)
        {
            var workspace = context.MetadataWorkspace;
            workspace.LoadFromAssembly(clrType.Assembly);
            for (var t = clrType; t != null; t = t.BaseType)
            {
                EntityType ospaceType;
                StructuralType cspaceType;
                if (workspace.TryGetItem(t.FullName, DataSpace.OSpace, out ospaceType) && workspace.TryGetEdmSpaceType(ospaceType, out cspaceType))
                {
                    return (EntityType)cspaceType;
                }
            }
            return null;
        }

        private static string GetEntitySetName(ObjectContext context, Type clrType)
        {
            var type = GetCSpaceEntityType(context, clrType);
            if (type == null) throw new InvalidOperationException("The type '" + clrType.FullName + "' is not an entity type of the model.");
            var set = context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, DataSpace.CSpace).BaseEntitySets
                .OfType<EntitySet>().First(s => s.ElementType.IsAssignableFrom(type));
            return set.EntityContainer.Name + "." + set.Name;
        }

        private static bool IsAssignableFrom(this EntityTypeBase baseType, EntityTypeBase type)
        {
            for (var t = type; t != null; t = t.BaseType as EntityTypeBase)
            {
                if (t == baseType) return true;
            }
            return false;
        }
    }
}
