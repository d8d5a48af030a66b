/*
 * Defines a serializable entity holding a string key and a byte-array payload, with change
 * notification and a per-object change tracker. A change to either property notifies listeners and
 * moves the tracker to Modified unless it is Added or Deleted. The key cannot change once tracking
 * is on, except in Added. Deserialization turns tracking on when it completes. There are no
 * relationships, so deleting clears nothing.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference=true)]
    public class DongleData : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: changing it throws once tracking is on, unless the tracker is in Added,
        /// the same rule as on other keys.
        /// </summary>
        [DataMember()]
        public string DongleDataId
        {
            get { return _dongleDataId; }
            set
            {
                if (_dongleDataId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'DongleDataId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _dongleDataId = value;
                    OnPropertyChanged("DongleDataId");
                }
            }
        }
        private string _dongleDataId;
    
        /// <summary>
        /// != on byte[] compares references. Assigning a new array with identical bytes counts as a
        /// change, while editing the existing array in place neither notifies nor marks the object
        /// Modified.
        /// </summary>
        [DataMember()]
        public byte[] Data
        {
            get { return _data; }
            set
            {
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }
        private byte[] _data;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Marks Unchanged or Modified objects as Modified and keeps Added or Deleted, whether or
        /// not tracking is enabled.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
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
    
        /// <summary>
        /// The tracker is created lazily and serialized with the object; replacing it moves the
        /// Deleted handler from the old tracker to the new one.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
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
        /// Calls ClearNavigationProperties when the state becomes Deleted; here that method has no
        /// body.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after the serializer has filled the fields, so every deserialized object starts out
        /// tracked.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// No navigation properties exist, so there is nothing to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion
    }
}
