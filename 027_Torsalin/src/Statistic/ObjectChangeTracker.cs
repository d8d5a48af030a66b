/*
 * Holds one entity's change-tracking state: its ObjectState, the first-seen values of changed
 * properties, and per-collection-property lists of objects added or removed. Changes are recorded
 * only while tracking is on and no deserialization is in progress; the OnDeserializing and
 * OnDeserialized callbacks bracket that window with a flag. An addition and a removal of the same
 * object in the same property cancel each other, so the stores hold only net changes.
 * AcceptChanges clears the three change stores, keeps ExtendedProperties, and sets Unchanged,
 * closing one cycle of recording. ObjectStateChanging handlers hear of a new state before it is
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    [DataContract(IsReference = true)]
    [Serializable]
    public class ObjectChangeTracker
    {
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; while set, the State
        /// setter accepts any value and the Record methods do nothing.
        /// </summary>
        private bool _isDeserializing;
        /// <summary>
        /// A new tracker starts as Added, so RecordOriginalValue keeps nothing until the state
        /// moves on, e.g. through AcceptChanges or MarkAsUnchanged.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
        /// <summary>
        /// Defaults to false, so a new tracker ignores State sets and records no changes until
        /// something turns it on.
        /// </summary>
        private bool _changeTrackingEnabled;
        /// <summary>
        /// These stores stay null until first needed; the getters and Record methods create them on
        /// demand.
        /// </summary>
        private OriginalValuesDictionary _originalValues;
        private ExtendedPropertiesDictionary _extendedProperties;
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections;
        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections;
        /// <summary>
        /// Raised before the new state is stored, so handlers can still read the old State.
        /// </summary>
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            // Copying the delegate to a local keeps a handler removed between the null check and
            // the call from causing a null invocation.
            var handler = ObjectStateChanging;
            if (handler != null)
            {
                handler(this, new ObjectStateChangingEventArgs() { NewState = newState });
            }
        }

        /// <summary>
        /// Serialized; on reading, the setter takes the stored value because the deserializing flag
        /// is set, even though tracking is still off.
        /// </summary>
        [DataMember]
        public ObjectState State
        {
            get
            {
                return _objectState;
            }
            set
            {
                // A new state is taken only while tracking is on or while the object is being
                // deserialized; otherwise the set is ignored.
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }
        /// <summary>
        /// Turned on by StartTracking, the MarkAs methods, AcceptChanges and deserialization.
        /// </summary>
        public bool ChangeTrackingEnabled
        {
            get
            {
                return _changeTrackingEnabled;
            }
            set
            {
                _changeTrackingEnabled = value;
            }
        }

        /// <summary>
        /// Created on first read, so callers never get null.
        /// </summary>
        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get
            {
                if (_objectsRemovedFromCollections == null)
                    _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
                return _objectsRemovedFromCollections;
            }
        }

        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get
            {
                if (_originalValues == null)
                    _originalValues = new OriginalValuesDictionary();
                return _originalValues;
            }
        }
        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get
            {
                if (_extendedProperties == null)
                    _extendedProperties = new ExtendedPropertiesDictionary();
                return _extendedProperties;
            }

        }

        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get
            {
                if (_objectsAddedToCollections == null)
                    _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
                return _objectsAddedToCollections;
            }
        }

        /// <summary>
        /// Runs before members are read, opening the window in which State accepts stored values
        /// and Record calls are skipped.
        /// </summary>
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

        /// <summary>
        /// Clears the original values and the recorded collection additions and removals, sets
        /// State to Unchanged and turns tracking on.
        /// </summary>
        public void AcceptChanges()
        {
            // The event fires before the stores are cleared, and fires even when tracking was off.
            OnObjectStateChanging(ObjectState.Unchanged);
            OriginalValues.Clear();
            ObjectsAddedToCollectionProperties.Clear();
            ObjectsRemovedFromCollectionProperties.Clear();
            ChangeTrackingEnabled = true;
            // Assigned to the field rather than through State, so the event is not raised a second
            // time.
            _objectState = ObjectState.Unchanged;
        }

        /// <summary>
        /// Records nothing for an added object. Keeps the first value seen per property since the
        /// last AcceptChanges.
        /// </summary>
        public void RecordOriginalValue(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled && _objectState != ObjectState.Added)
                {
                    if (_originalValues == null)
                        _originalValues = new OriginalValuesDictionary();

                    // Only the first value is kept: with tracking on and state Unchanged,
                    // recording Name as "a" then "b" leaves "a".
                    if (!_originalValues.ContainsKey(propertyName))
                    {
                        _originalValues.Add(propertyName, value);
                    }
                }
            }
        }

        /// <summary>
        /// Adding back an object recorded as removed drops that removal; other additions are
        /// appended in call order per property, the list created on first use.
        /// </summary>
        public void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled)
                {
                    // The && order matters: Remove runs only when a list exists, and its result
                    // decides whether this call undoes an earlier removal. E.g. removing X then
                    // adding X back leaves neither store holding X.
                    if (_objectsRemovedFromCollections != null && _objectsRemovedFromCollections.ContainsKey(propertyName)
                        && _objectsRemovedFromCollections[propertyName].Remove(value))
                    {
                        // An emptied list's key is dropped, so the store holds only properties
                        // with pending changes.
                        if (_objectsRemovedFromCollections[propertyName].Count == 0)
                            _objectsRemovedFromCollections.Remove(propertyName);
                        return;
                    }

                    if (_objectsAddedToCollections == null)
                        _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();

                    if (!_objectsAddedToCollections.ContainsKey(propertyName))
                    {
                        _objectsAddedToCollections.Add(propertyName, new ObjectList());
                    }

                    // No duplicate check here, so adding the same object twice without a removal
                    // records it twice.
                    _objectsAddedToCollections[propertyName].Add(value);
                }
            }
        }

        /// <summary>
        /// Mirrors additions: removing an object recorded as added drops that addition.
        /// </summary>
        public void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled)
                {
                    // E.g. adding Y then removing Y cancels out; removing Z never recorded as
                    // added appends Z to the removed list.
                    if (_objectsAddedToCollections != null && _objectsAddedToCollections.ContainsKey(propertyName)
                        && _objectsAddedToCollections[propertyName].Remove(value))
                    {
                        if (_objectsAddedToCollections[propertyName].Count == 0)
                            _objectsAddedToCollections.Remove(propertyName);
                        return;
                    }

                    if (_objectsRemovedFromCollections == null)
                        _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();

                    if (!_objectsRemovedFromCollections.ContainsKey(propertyName))
                    {
                        _objectsRemovedFromCollections.Add(propertyName, new ObjectList());
                    }

                    _objectsRemovedFromCollections[propertyName].Add(value);
                }
            }
        }
    }
}
