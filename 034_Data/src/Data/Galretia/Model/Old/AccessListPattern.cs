/*
 * Holds a named, described pattern for one ObjectType, keyed by AccessListPatternId, and reports
 * each real change to its change tracker and to PropertyChanged listeners. The key setter rejects
 * changes once the instance is tracked and past the Added state. Equality and hashing go by the
 * key, except during deserialization. The deserialization callbacks switch tracking on only after
 * every member has been read.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Torsalin;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the serializer write an instance seen more than once as a reference
    /// rather than as a copy.
    /// </summary>
    [KnownType(typeof(AccessListPattern))]
    [DataContract(IsReference = true)]
    public class AccessListPattern : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid AccessListPatternId
        {
            get { return _accessListPatternId; }
            set
            {
                if (_accessListPatternId != value)
                {
                    // For example, changing the key on a tracked Unchanged instance throws, while
                    // the same change on an untracked or Added instance is accepted and marks
                    // nothing beyond Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'AccessListPatternId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _accessListPatternId = value;
                    OnPropertyChanged("AccessListPatternId");
                }
            }
        }
        private System.Guid _accessListPatternId;
    
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                // The string != operator compares values, so assigning an equal string raises no
                // event and leaves the tracker state as it is.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        private string _description;
    
        [DataMember]
        public string ObjectType
        {
            get { return _objectType; }
            set
            {
                if (_objectType != value)
                {
                    _objectType = value;
                    OnPropertyChanged("ObjectType");
                }
            }
        }
        private string _objectType;

        #endregion

        #region Overriden methods

        public override bool Equals(object obj)
        {
            var other = obj as AccessListPattern;
            // Reference equality is used only when the other object is not an AccessListPattern or
            // while deserializing. Otherwise two instances that both hold Guid.Empty compare
            // equal.
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
 
            if (AccessListPatternId != other.AccessListPatternId) { return false; }
 
            return true;
        }
 
        public override int GetHashCode()
        {
            // Hashes the key alone, which matches the key comparison in Equals.
            return AccessListPatternId.GetHashCode();
        }

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged becomes Modified, while Added and Deleted are left as they are, so an
            // insert or a delete is not turned into an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// This raises only the event and never changes the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The first read creates the tracker and subscribes the deletion handler once.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker triggers it.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        /// <summary>
        /// Reacts only to the move into Deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Serialization
        protected bool IsDeserializing { get; private set; }
 
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
 
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared first and tracking is turned on last, so the key assigned during
            // reading is not checked by the key-change guard.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// The deletion handler calls this, and with no navigation properties on this type the body
        /// does nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion
    }
}
