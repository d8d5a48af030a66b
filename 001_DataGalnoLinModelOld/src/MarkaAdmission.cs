/*
 * Entity that links one avia_14 to one Marka through the string keys Avia14Id and MarkaId, and
 * tracks its own changes so it can cross a DataContract serialization boundary. Setting a key
 * property drops a loaded navigation object whose id no longer matches that key. Setting a
 * navigation property runs a fixup that moves this object between the related objects'
 * MarkaAdmission collections, copies the related id into the key, and records the earlier
 * reference in the change tracker. A tracker move to Deleted clears both navigation properties,
 * and IsDeserializing suppresses fixups until deserialization has finished.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so the back references held in
    /// the avia_14 and Marka collections are written once and come back as the same instance rather
    /// than as copies.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_14))]
    [KnownType(typeof(Marka))]
    public class MarkaAdmission : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // A key may only change while tracking is off or the entity is still Added;
                    // for example, setting id from "1" to "2" on a tracked Unchanged entity throws
                    // before any field or state is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string Avia14Id
        {
            get { return _avia14Id; }
            set
            {
                if (_avia14Id != value)
                {
                    // The old key is handed to the tracker before anything else, so the value
                    // before this edit is what gets stored even if the navigation is cleared
                    // below.
                    ChangeTracker.RecordOriginalValue("Avia14Id", _avia14Id);
                    if (!IsDeserializing)
                    {
                        // When the loaded avia_14 has id "A" and the key is set to "B", the
                        // reference is dropped first; that runs Fixupavia_14, which removes this
                        // object from A's collection and leaves Avia14Id alone because avia_14 is
                        // now null.
                        if (this.avia_14 != null && this.avia_14.id != value)
                        {
                            this.avia_14 = null;
                        }
                    }
                    _avia14Id = value;
                    OnPropertyChanged("Avia14Id");
                }
            }
        }
        private string _avia14Id;
    
        [DataMember]
        public string MarkaId
        {
            get { return _markaId; }
            set
            {
                if (_markaId != value)
                {
                    ChangeTracker.RecordOriginalValue("MarkaId", _markaId);
                    if (!IsDeserializing)
                    {
                        if (this.Marka != null && this.Marka.MarkaId != value)
                        {
                            this.Marka = null;
                        }
                    }
                    _markaId = value;
                    OnPropertyChanged("MarkaId");
                }
            }
        }
        private string _markaId;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public avia_14 avia_14
        {
            get { return _avia_14; }
            set
            {
                // Navigation values are compared by reference, so assigning a different instance
                // with the same id still runs the fixup.
                if (!ReferenceEquals(_avia_14, value))
                {
                    var previousValue = _avia_14;
                    _avia_14 = value;
                    // The field is assigned before the fixup because Fixupavia_14 reads the new
                    // value through the property and gets only the old one as its argument.
                    Fixupavia_14(previousValue);
                    OnNavigationPropertyChanged("avia_14");
                }
            }
        }
        private avia_14 _avia_14;
    
        [DataMember]
        public Marka Marka
        {
            get { return _marka; }
            set
            {
                if (!ReferenceEquals(_marka, value))
                {
                    var previousValue = _marka;
                    _marka = value;
                    FixupMarka(previousValue);
                    OnNavigationPropertyChanged("Marka");
                }
            }
        }
        private Marka _marka;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are left as they are, so editing a new entity keeps it as an
            // insert and editing a deleted one does not bring it back as an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Unlike OnPropertyChanged this leaves the tracker state alone; reference changes are kept
        /// in OriginalValues by the fixup instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily, so any first read of ChangeTracker, including from a property
                // setter, yields a tracker with the delete handler attached.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so only the tracker
                // currently held can clear this object's navigation properties.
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
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Clearing both references on delete runs both fixups, so the object leaves the
                // MarkaAdmission collections of the avia_14 and Marka it was attached to.
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Serialization & Deserialization
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read so that navigation and key setters called by the
            // serializer skip fixup and do not touch the related collections.
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on only after every member has been filled in, so the values set
            // during deserialization are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Has the signature of an ObjectStateChanging handler, so it can be attached to another
        /// object's tracker and mark this one deleted when that object becomes Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.avia_14 = null;
            this.Marka = null;
        }
        
        private void Fixupavia_14(avia_14 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps a repeated fixup from trying to remove an object that is
            // already gone.
            if (previousValue != null && previousValue.MarkaAdmission.Contains(this))
            {
                previousValue.MarkaAdmission.Remove(this);
            }
    
            if (avia_14 != null)
            {
                if (!avia_14.MarkaAdmission.Contains(this))
                {
                    avia_14.MarkaAdmission.Add(this);
                }
    
                // Assigning the key through its setter records and announces it; because the new
                // avia_14 carries that same id, the setter does not clear the reference again.
                Avia14Id = avia_14.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the instance stored as original removes the entry,
                // so a change and its undo leave no original value behind.
                if (ChangeTracker.OriginalValues.ContainsKey("avia_14") 
                        && ReferenceEquals(ChangeTracker.OriginalValues["avia_14"], avia_14))
                {
                    ChangeTracker.OriginalValues.Remove("avia_14");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("avia_14", previousValue);
                }
                // A newly attached avia_14 that is not yet tracked is switched to tracking so that
                // edits made to it from now on are recorded as well.
                if (avia_14 != null && !avia_14.ChangeTracker.ChangeTrackingEnabled)
                {
                    avia_14.StartTracking();
                }
            }
        }
        
        private void FixupMarka(Marka previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MarkaAdmission.Contains(this))
            {
                previousValue.MarkaAdmission.Remove(this);
            }
    
            if (Marka != null)
            {
                if (!Marka.MarkaAdmission.Contains(this))
                {
                    Marka.MarkaAdmission.Add(this);
                }
    
                // As with avia_14, this write goes through the key setter and changes the tracker
                // state to Modified unless the entity is Added or Deleted.
                MarkaId = Marka.MarkaId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Marka") && ReferenceEquals(ChangeTracker.OriginalValues["Marka"], Marka))
                {
                    ChangeTracker.OriginalValues.Remove("Marka");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Marka", previousValue);
                }
                if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                {
                    Marka.StartTracking();
                }
            }
        }

        #endregion
    }
}
