/*
 * Keeps the change state of a self-tracking entity and serializes it with the entity. That state
 * is the current ObjectState, the first original value of each edited property, and the objects
 * added to or removed from each collection property. Writes to State take effect only while
 * tracking is on or deserialization is running, and each applied change first raises
 * ObjectStateChanging. Entity classes call the two collection record methods from their fixups,
 * and an object added and then removed in one session cancels out. AcceptChanges closes a session
 * by clearing every record and forcing State to Unchanged with tracking on.
 */
namespace Data.Linking.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    [DataContract(IsReference=true)]
    public class ObjectChangeTracker
    {
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;
        /// <summary>
        /// Raised before the new state is stored, so a handler reading State still sees the old
        /// value.
        /// </summary>
        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            var handler = this.ObjectStateChanging;
            if (handler != null)
            {
                handler(this, new ObjectStateChangingEventArgs { NewState = newState });
            }
        }
    
        /// <summary>
        /// Starts as Added, so a newly constructed entity counts as an insert until AcceptChanges
        /// or a load says otherwise.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
    
        [DataMember]
        public ObjectState State
        {
            get { return _objectState; }
            set
            {
                // Writes made with tracking off are dropped silently. Example: a new entity with
                // tracking off stays Added after State = Modified. The serializer can still
                // restore a saved state, because _isDeserializing is true while it reads.
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }
    
        private bool _isDeserializing = false;
        private bool _changeTrackingEnabled = false;
        /// <summary>
        /// Not a data member, so a deserialized tracker comes back with tracking off until its
        /// owning entity turns it on.
        /// </summary>
        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set { _changeTrackingEnabled = value; }
        }
    
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections =  new ObjectsAddedToCollectionProperties();
        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get 
            {
                // The lazy creation also covers trackers built by the serializer, which skips
                // constructors and field initializers and leaves these fields null.
                if (_objectsRemovedFromCollections == null)
                {
                    _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
                }
                return _objectsRemovedFromCollections;
            }
        }

        private OriginalValuesDictionary _originalValues;
        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get 
            {
                if (_originalValues == null)
                {
                    _originalValues = new OriginalValuesDictionary();
                }
                return _originalValues;
            }
        }

        private ExtendedPropertiesDictionary _extendedProperties;
        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get 
            {
                if (_extendedProperties == null)
                {
                    _extendedProperties = new ExtendedPropertiesDictionary();
                }
                return _extendedProperties;
            }
        }

        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get 
            {
                if (_objectsAddedToCollections == null)
                {
                    _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
                }
                return _objectsAddedToCollections;
            }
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
            // Handlers are notified before anything is cleared, even when tracking is off, because
            // this call bypasses the State setter's guard.
            this.OnObjectStateChanging(ObjectState.Unchanged);
            OriginalValues.Clear();
            ObjectsAddedToCollectionProperties.Clear();
            ObjectsRemovedFromCollectionProperties.Clear();
            ChangeTrackingEnabled = true;
            // Written straight to the field, so the state becomes Unchanged whatever the guard
            // would allow.
            _objectState = ObjectState.Unchanged;
        }

        internal void RecordOriginalValue(string propertyName, object value)
        {
            // Only the first value per property is kept: calls with A and then B leave A stored.
            // Added entities record nothing, since they have no stored row to compare against.
            if (_changeTrackingEnabled && _objectState != ObjectState.Added && !OriginalValues.ContainsKey(propertyName))
            {
                OriginalValues[propertyName] = value;
            }
        }

        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                //if the object was in the deleted list remove it from that list
                if (ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName) &&
                     ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    // Re-adding an object whose removal was pending cancels that removal instead
                    // of recording an addition. A list left empty is dropped so its key
                    // disappears.
                    ObjectsRemovedFromCollectionProperties[propertyName].Remove(value);
                    if (ObjectsRemovedFromCollectionProperties[propertyName].Count == 0)
                    {
                        ObjectsRemovedFromCollectionProperties.Remove(propertyName);
                    }
                    return;
                }

                //if it's not already in the added list, add it
                if (!ObjectsAddedToCollectionProperties.ContainsKey(propertyName))
                {
                    // The added list allows duplicates, so adding X twice records X twice.
                    ObjectsAddedToCollectionProperties[propertyName] = new ObjectList();
                    ObjectsAddedToCollectionProperties[propertyName].Add(value);
                    return;
                }
                //it is already in the added list, add it again
                ObjectsAddedToCollectionProperties[propertyName].Add(value);
            }
        }

        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                //if the object was added during these change tracking sessions remove the addition
                if (ObjectsAddedToCollectionProperties.ContainsKey(propertyName) &&
                     ObjectsAddedToCollectionProperties[propertyName].Contains(value))
                {
                    // List Remove drops only the first match, so X added twice and removed once
                    // still leaves one X recorded as added. Contains and Remove compare items with
                    // Equals.
                    ObjectsAddedToCollectionProperties[propertyName].Remove(value);
                    if (ObjectsAddedToCollectionProperties[propertyName].Count == 0)
                    {
                        ObjectsAddedToCollectionProperties.Remove(propertyName);
                    }
                    return;
                }

                //if the object is not already in the deleted list add it
                if (!ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName))
                {
                    ObjectsRemovedFromCollectionProperties[propertyName] = new ObjectList();
                    ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                    return;
                }

                //if the item is not already in the deleted list, add it
                if (!ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    // Unlike additions, removals are recorded at most once per object.
                    ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                }
            }
        }
    }

    /// <summary>
    /// The contract names set the element names in the serialized XML; renaming them changes the
    /// format that stored or transmitted trackers were written in.
    /// </summary>
    [CollectionDataContract(Name = "ObjectsAddedToCollectionProperties", ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList>
    {
    
    }
    
    [CollectionDataContract(Name = "ObjectsRemovedFromCollectionProperties", ItemName = "DeletedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList>
    {
    }

    [CollectionDataContract(Name = "OriginalValuesDictionary", ItemName = "OriginalValues", KeyName = "Name", ValueName = "OriginalValue")]
    public class OriginalValuesDictionary : Dictionary<string, object>
    {
    }

    [CollectionDataContract(Name = "ExtendedPropertiesDictionary", ItemName = "ExtendedProperties", KeyName = "Name", ValueName = "ExtendedProperty")]
    public class ExtendedPropertiesDictionary : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Holds objects of any type. For classes that do not override Equals, the Contains and Remove
    /// calls above match by reference.
    /// </summary>
    [CollectionDataContract(ItemName = "ObjectValue")]
    public class ObjectList : List<Object>
    {
    }

    /// <summary>
    /// Carries the target state while the tracker still reports the old one.
    /// </summary>
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
}
