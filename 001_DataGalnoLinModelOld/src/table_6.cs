/*
 * Holds one row of yearly figures keyed by a string id: a year, a string foreign key and many
 * nullable integer and decimal counters, all serialized by the data contract serializer. Each
 * scalar setter acts only when the new value differs, then calls OnPropertyChanged, which moves
 * the shared ObjectChangeTracker to Modified unless it is Added or Deleted and raises
 * PropertyChanged. The ter key and the Ter1 navigation property keep each other in step. Setting
 * Ter1 runs FixupTer1, which moves this entity between Ter table_6 collections, copies Ter1.id
 * into ter and records the original reference; setting ter to another id drops a mismatching Ter1.
 * While IsDeserializing is true, that syncing is skipped, and once deserialization finishes change
 * tracking is switched on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference makes the serializer keep object identity, so the cycle between this entity and
    /// Ter1, whose table_6 collection points back here, serializes as references instead of
    /// recursing; KnownType lets a Ter instance be read back in Ter1.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class table_6: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Key value; its setter refuses changes once the entity is tracked and past the Added
        /// state.
        /// </summary>
        private string _id;
        /// <summary>
        /// Foreign key string that FixupTer1 keeps equal to Ter1.id whenever Ter1 is set.
        /// </summary>
        private string _ter;
        /// <summary>
        /// Not nullable, so a new entity starts at 0 rather than null.
        /// </summary>
        private decimal _nYear;
        /// <summary>
        /// Nullable backing fields: null is a separate value from 0, and the lifted != in each
        /// setter treats null to 0 as a change but null to null as none.
        /// </summary>
        private Nullable<int> _nKolTek;
        private Nullable<int> _nKolSr;
        private Nullable<int> _nPrTek;
        private Nullable<int> _nPrSr;
        private Nullable<int> _nSpTek;
        private Nullable<int> _nSpSr;
        private Nullable<int> _nOtrTek;
        private Nullable<int> _nOtrSr;
        private Nullable<int> _nFTek;
        private Nullable<int> _nFSr;
        private Nullable<decimal> _nPlTek;
        private Nullable<decimal> _nPlSr;
        private Nullable<int> _nFTekSam;
        private Nullable<int> _nFSrSam;
        private Nullable<decimal> _nPlTekSam;
        private Nullable<decimal> _nPlSrSam;
        private Nullable<decimal> _nFTekOne;
        private Nullable<decimal> _nFSrOne;
        private Nullable<int> _nFTekNaz;
        private Nullable<int> _nFSrNaz;
        private Nullable<int> _nDostTek;
        private Nullable<int> _nDostSr;
        private Nullable<int> _nOtrTekThis;
        private Nullable<int> _nOtrSrThis;
        private Nullable<int> _firePHSTek;
        private Nullable<int> _firePHSSr;
        private Nullable<decimal> _plPHSTek;
        private Nullable<decimal> _plPHSSr;
    
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // Change checks use string equality, so assigning an equal string raises no event
                // and skips the key guard.
                if (_id != value)
                {
                    // With tracking on and the state Unchanged, Modified or Deleted, any new id
                    // throws before the field or state is touched; only untracked or Added
                    // entities can take a new key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        [DataMember()]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    // The old key is recorded before it is overwritten, so the tracker holds the
                    // value the entity had before this change.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // While the serializer fills members, Ter1 and ter may each be set before the
                    // other, so Ter1 is not judged against a half-restored key.
                    if (!IsDeserializing)
                    {
                        // A Ter1 whose id matches the new key is kept; otherwise it is cleared.
                        // For example, if ter is "A" and Ter1.id is "A", setting ter to "B" sets
                        // Ter1 to null, and that setter's fixup removes this entity from the old
                        // Ter's table_6.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        [DataMember()]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                // Decimal equality ignores scale, so changing 1.0m to 1.00m counts as no change
                // and raises no event.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nKolTek
        {
            get
            {
                return _nKolTek;
            }
            set
            {
                if (_nKolTek != value)
                {
                    _nKolTek = value;
                    OnPropertyChanged("nKolTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nKolSr
        {
            get
            {
                return _nKolSr;
            }
            set
            {
                if (_nKolSr != value)
                {
                    _nKolSr = value;
                    OnPropertyChanged("nKolSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nPrTek
        {
            get
            {
                return _nPrTek;
            }
            set
            {
                if (_nPrTek != value)
                {
                    _nPrTek = value;
                    OnPropertyChanged("nPrTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nPrSr
        {
            get
            {
                return _nPrSr;
            }
            set
            {
                if (_nPrSr != value)
                {
                    _nPrSr = value;
                    OnPropertyChanged("nPrSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nSpTek
        {
            get
            {
                return _nSpTek;
            }
            set
            {
                if (_nSpTek != value)
                {
                    _nSpTek = value;
                    OnPropertyChanged("nSpTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nSpSr
        {
            get
            {
                return _nSpSr;
            }
            set
            {
                if (_nSpSr != value)
                {
                    _nSpSr = value;
                    OnPropertyChanged("nSpSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nOtrTek
        {
            get
            {
                return _nOtrTek;
            }
            set
            {
                if (_nOtrTek != value)
                {
                    _nOtrTek = value;
                    OnPropertyChanged("nOtrTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nOtrSr
        {
            get
            {
                return _nOtrSr;
            }
            set
            {
                if (_nOtrSr != value)
                {
                    _nOtrSr = value;
                    OnPropertyChanged("nOtrSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFTek
        {
            get
            {
                return _nFTek;
            }
            set
            {
                if (_nFTek != value)
                {
                    _nFTek = value;
                    OnPropertyChanged("nFTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFSr
        {
            get
            {
                return _nFSr;
            }
            set
            {
                if (_nFSr != value)
                {
                    _nFSr = value;
                    OnPropertyChanged("nFSr");
                }
            }
        }
        /// <summary>
        /// The lifted comparison on nullable decimals follows the same rules: 2.0m to 2.00m is no
        /// change, while null to 0m is a change.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPlTek
        {
            get
            {
                return _nPlTek;
            }
            set
            {
                if (_nPlTek != value)
                {
                    _nPlTek = value;
                    OnPropertyChanged("nPlTek");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> nPlSr
        {
            get
            {
                return _nPlSr;
            }
            set
            {
                if (_nPlSr != value)
                {
                    _nPlSr = value;
                    OnPropertyChanged("nPlSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFTekSam
        {
            get
            {
                return _nFTekSam;
            }
            set
            {
                if (_nFTekSam != value)
                {
                    _nFTekSam = value;
                    OnPropertyChanged("nFTekSam");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFSrSam
        {
            get
            {
                return _nFSrSam;
            }
            set
            {
                if (_nFSrSam != value)
                {
                    _nFSrSam = value;
                    OnPropertyChanged("nFSrSam");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> nPlTekSam
        {
            get
            {
                return _nPlTekSam;
            }
            set
            {
                if (_nPlTekSam != value)
                {
                    _nPlTekSam = value;
                    OnPropertyChanged("nPlTekSam");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> nPlSrSam
        {
            get
            {
                return _nPlSrSam;
            }
            set
            {
                if (_nPlSrSam != value)
                {
                    _nPlSrSam = value;
                    OnPropertyChanged("nPlSrSam");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> nFTekOne
        {
            get
            {
                return _nFTekOne;
            }
            set
            {
                if (_nFTekOne != value)
                {
                    _nFTekOne = value;
                    OnPropertyChanged("nFTekOne");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> nFSrOne
        {
            get
            {
                return _nFSrOne;
            }
            set
            {
                if (_nFSrOne != value)
                {
                    _nFSrOne = value;
                    OnPropertyChanged("nFSrOne");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFTekNaz
        {
            get
            {
                return _nFTekNaz;
            }
            set
            {
                if (_nFTekNaz != value)
                {
                    _nFTekNaz = value;
                    OnPropertyChanged("nFTekNaz");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nFSrNaz
        {
            get
            {
                return _nFSrNaz;
            }
            set
            {
                if (_nFSrNaz != value)
                {
                    _nFSrNaz = value;
                    OnPropertyChanged("nFSrNaz");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nDostTek
        {
            get
            {
                return _nDostTek;
            }
            set
            {
                if (_nDostTek != value)
                {
                    _nDostTek = value;
                    OnPropertyChanged("nDostTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nDostSr
        {
            get
            {
                return _nDostSr;
            }
            set
            {
                if (_nDostSr != value)
                {
                    _nDostSr = value;
                    OnPropertyChanged("nDostSr");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nOtrTekThis
        {
            get
            {
                return _nOtrTekThis;
            }
            set
            {
                if (_nOtrTekThis != value)
                {
                    _nOtrTekThis = value;
                    OnPropertyChanged("nOtrTekThis");
                }
            }
        }
        [DataMember()]
        public Nullable<int> nOtrSrThis
        {
            get
            {
                return _nOtrSrThis;
            }
            set
            {
                if (_nOtrSrThis != value)
                {
                    _nOtrSrThis = value;
                    OnPropertyChanged("nOtrSrThis");
                }
            }
        }
        [DataMember()]
        public Nullable<int> FirePHSTek
        {
            get
            {
                return _firePHSTek;
            }
            set
            {
                if (_firePHSTek != value)
                {
                    _firePHSTek = value;
                    OnPropertyChanged("FirePHSTek");
                }
            }
        }
        [DataMember()]
        public Nullable<int> FirePHSSr
        {
            get
            {
                return _firePHSSr;
            }
            set
            {
                if (_firePHSSr != value)
                {
                    _firePHSSr = value;
                    OnPropertyChanged("FirePHSSr");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> PlPHSTek
        {
            get
            {
                return _plPHSTek;
            }
            set
            {
                if (_plPHSTek != value)
                {
                    _plPHSTek = value;
                    OnPropertyChanged("PlPHSTek");
                }
            }
        }
        [DataMember()]
        public Nullable<decimal> PlPHSSr
        {
            get
            {
                return _plPHSSr;
            }
            set
            {
                if (_plPHSSr != value)
                {
                    _plPHSSr = value;
                    OnPropertyChanged("PlPHSSr");
                }
            }
        }

        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the related Ter; its setter leaves the key, the inverse collection and the
        /// tracker's original values to FixupTer1.
        /// </summary>
        [DataMember()]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                // Reference equality means a different Ter instance with the same id still counts
                // as a change and runs fixup.
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old reference is kept so FixupTer1 can detach this entity from the old
                    // Ter and record it as the original value.
                    var previousValue = _ter1;
                    _ter1 = value;
                    // Fixup runs before the event, so listeners see ter and both collections
                    // already updated.
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion

        #region ChangeTracking
    
        #region Events
        /// <summary>
        /// The PropertyChanged event occurs when changing the value of property of an entity.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Handlers reach the private event only through the INotifyPropertyChanged interface,
            // since the event is implemented explicitly.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
    
        /// <summary>
        /// Occurs when a change is made to the value of a property of this object.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region ChangeTracker
    
        /// <summary>
        /// The tracker is a data member, so its state and original values travel with the entity
        /// when it is serialized.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read, so every code path that touches ChangeTracker gets a
                // tracker wired to HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is taken off the replaced tracker so that tracker's state changes no
                // longer clear this entity's navigation. Setting null leaves no tracker, and the
                // next read creates a fresh one.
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

        #endregion

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted acts: clearing Ter1 runs fixup, which takes this entity out
            // of the Ter's table_6 collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
    
        #region Changed and ObjectState Methods
    
        /// <summary>
        /// Property for setting and getting IsDeserializing state of entity
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Deserialization method of entity
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is filled, so the ter setter and FixupTer1 skip their syncing
            // for the whole restore.
            IsDeserializing = true;
        }

        /// <summary>
        /// Deserialization method of entity
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after every restore, whatever ChangeTrackingEnabled held
            // before; if no tracker was serialized, the getter creates one first.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Clears the navigation properties when the entity is marked as deleted
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Goes through the setter rather than the field, so fixup removes this entity from the
            // Ter's collection and records the original value.
            Ter1 = null;
        }
        /// <summary>
        /// The OnPropertyChanged method raises the event PropertyChanged to indicate that property of object has been changed.
        /// This method is called by the set accessor of each property.
        /// The PropertyChanged event identifies the property that was changed.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
           // Added and Deleted are kept; any other state becomes Modified. An Added entity whose
           // nKolTek is set stays Added. ChangeTrackingEnabled is not checked here.
           if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
           {
               ChangeTracker.State = ObjectState.Modified;
           }
           // The event is null when nothing has subscribed, so it is invoked only after this
           // check.
           if(_propertyChanged != null)
           {
               _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
           }
        }
        /// <summary>
        /// The OnNavigationPropertyChanged method raises the event PropertyChanged to indicate that Navigation property of an entity has been changed.
        /// This method is called by the set accessor of each Navigation property.
        /// The PropertyChanged event identifies navigation property that was changed.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // A navigation change raises the event without touching the state. When Ter1 carries a
            // new id, the ter assignment in FixupTer1 is what marks the entity Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion

        #region Association Fixup
    
        private void FixupTer1(Ter previousValue)
        {
            // Skipped while deserializing, so the collections, ter and original values are left as
            // the serializer sets them.
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked first, so Remove is only called when this entity is actually in
            // the old Ter's collection.
            if (previousValue != null && previousValue.table_6.Contains(this))
            {
                previousValue.table_6.Remove(this);
            }

            if (Ter1 != null)
            {
                // The check stops a second copy being added when the Ter already holds this
                // entity, for example after the collection side did the add.
                if (!Ter1.table_6.Contains(this))
                {
                    Ter1.table_6.Add(this);
                }
    
                // Goes through the ter setter: because Ter1.id equals the value, Ter1 is kept, and
                // the entity is marked Modified only if the key actually changes. Setting Ter1 to
                // null leaves ter as it was.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A switch back to the recorded original cancels out. If Ter1 goes from A to B, A
                // is recorded; if it then goes from B back to A, the stored A equals the current
                // Ter1, so the entry is removed instead of recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1") 
                        && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached Ter that is not yet tracking is started, so changes on it are
                // tracked along with this entity.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion

    }
}
