using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Carries an object's change-tracking data across the wire; IsReference keeps shared instances
    /// as one object when serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable]
    public class ObjectChangeTracker
    {
        /// <summary>
        /// Set only between the OnDeserializing and OnDeserialized callbacks, so incoming data is
        /// not recorded as new changes.
        /// </summary>
        private bool _isDeserializing;
        private ObjectState _objectState;
        private bool _changeTrackingEnabled;
        private OriginalValuesDictionary _originalValues;
        private ExtendedPropertiesDictionary _extendedProperties;
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections;
        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections;
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        /// <summary>
        /// Raised before the state field is overwritten, so handlers can still read the old State.
        /// </summary>
        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            var handler = ObjectStateChanging;
            if (handler != null)
            {
                handler(this, new ObjectStateChangingEventArgs() { NewState = newState });
            }
        }

        [DataMember]
        public ObjectState State
        {
            get
            {
                // ChangeTrackingEnabled always returns true, so this check never throws.
                if (!ChangeTrackingEnabled)
                    throw new Exception("Change Tracking is not enabled");

                return _objectState;
            }
            set
            {
                // Assigning the current state raises no event and skips the tracking check.
                if (value != _objectState)
                {
                    if (!ChangeTrackingEnabled)
                        throw new Exception("Change Tracking is not enabled");

                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }
        /// <summary>
        /// The setter stores the flag but the getter ignores it and always reports true.
        /// </summary>
        public bool ChangeTrackingEnabled
        {
            get
            {
                return true;
            }
            set
            {
                _changeTrackingEnabled = value;
            }
        }

        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get
            {
                return _objectsRemovedFromCollections;
            }
        }

        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get
            {
                return _originalValues;
            }
        }
        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get
            {
                return _extendedProperties;
            }

        }

        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get
            {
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

        /// <summary>
        /// Clears recorded collection additions and removals and sets State to Unchanged;
        /// OriginalValues are kept.
        /// </summary>
        public void AcceptChanges()
        {
            if (ObjectsAddedToCollectionProperties != null)
                ObjectsAddedToCollectionProperties.Clear();

            if (ObjectsRemovedFromCollectionProperties != null)
                ObjectsRemovedFromCollectionProperties.Clear();

            State = ObjectState.Unchanged;
        }

        /// <summary>
        /// Keeps the first value seen per property. Recording a value equal to that original drops
        /// the entry, since the property is back to where it started.
        /// </summary>
        internal void RecordOriginalValue(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled)
                {
                    if (_originalValues == null)
                        _originalValues = new OriginalValuesDictionary();

                    if (_originalValues.ContainsKey(propertyName))
                    {
                        // BinaryEquals casts both non-null values to byte[], so a non-null value
                        // of another type throws InvalidCastException here.
                        if (EqualityComparer.BinaryEquals(_originalValues[propertyName], value))
                        {
                            _originalValues.Remove(propertyName);
                        }
                    }
                    else
                    {
                        _originalValues.Add(propertyName, value);
                    }
                }
            }
        }

        /// <summary>
        /// Additions are appended in call order per property; duplicates are kept, and the list is
        /// created on first use.
        /// </summary>
        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled)
                {
                    if (_objectsAddedToCollections == null)
                        _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();

                    if (!_objectsAddedToCollections.ContainsKey(propertyName))
                    {
                        _objectsAddedToCollections.Add(propertyName, new ObjectList());
                    }

                    _objectsAddedToCollections[propertyName].Add(value);
                }
            }
        }

        /// <summary>
        /// Mirrors additions; removals are not matched against earlier additions of the same
        /// object.
        /// </summary>
        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (!_isDeserializing)
            {
                if (ChangeTrackingEnabled)
                {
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
