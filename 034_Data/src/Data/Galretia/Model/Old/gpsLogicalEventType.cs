/*
 * Holds an event type record with a key, a nullable short, a name and a flag, following the same
 * self-tracking pattern as gpsEvent. Scalar setters raise PropertyChanged and move the tracker to
 * Modified unless it is Added or Deleted. The key id is frozen once tracking is on outside Added.
 * The type has no links, so the Deleted handler calls a clear step that does nothing here.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true lets the serializer write one shared instance once when several records
    /// refer to it.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(gpsLogicalEventType))]
    public class gpsLogicalEventType: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id
        {
            get { return _id;                    }
            set
            {
                // The value comparison means re-assigning the same id does nothing. A real change
                // throws once tracking is on and the state is anything but Added.
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;

        [DataMember]
        public Nullable<short> id_in_mobis
        {
            get { return _id_in_mobis;                    }
            set
            {
                // The lifted comparison on Nullable<short> treats null and null as equal and null
                // and 0 as different, so only a real change marks the entity Modified.
                if (_id_in_mobis != value)
                {
                    _id_in_mobis = value;
                    OnPropertyChanged("id_in_mobis");
                }
            }
        }
        private Nullable<short> _id_in_mobis;

        [DataMember]
        public string cName
        {
            get { return _cName;                    }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        private string _cName;

        [DataMember]
        public bool lAct
        {
            get { return _lAct;                    }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private bool _lAct;
        #endregion
    
        /// <summary>
        /// Equality is by ordinal id match when this id is set. It falls back to reference identity
        /// for a non-matching type, during deserialization, or for a null id, and GetHashCode
        /// follows the same split.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as gpsLogicalEventType;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            if (this.id == null)
              return base.Equals(obj);
            return this.id.Equals(other.id);
        }
    
        public override int GetHashCode()
        {
            if (this.id == null)
              return base.GetHashCode();
            return this.id.GetHashCode();
        }
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted keep their state and any other state becomes Modified, even while
        /// tracking is off. Reading ChangeTracker creates the tracker if needed.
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
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first read, and the setter moves the Deleted handler to
            // the newly assigned tracker.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking switches on right after deserialization, so key changes on a received
            // record are checked from then on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// The body is empty because this type has no links. It still runs when the tracker moves
        /// to Deleted, and a subclass can override it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion
    }
}
