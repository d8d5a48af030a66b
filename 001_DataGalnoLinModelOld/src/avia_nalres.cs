/*
 * Represents one avia_nalres row, keyed by id and linked to a Ter through ter_id, as a
 * self-tracking entity for DataContract transport. Apart from the key and link, the fields are
 * plain values: year and month are non-nullable decimals, a set of nullable decimal counts
 * follows, and the edit stamp and lAct flag come last. Every scalar setter compares first, then
 * stores the value and calls OnPropertyChanged, which flags the tracker Modified and raises
 * PropertyChanged. Setting Ter runs FixupTer to move the object between Ter.avia_nalres
 * collections and copy the Ter key into ter_id. Setting ter_id to a key that differs from the
 * loaded Ter drops that Ter. Both fixups are held back while IsDeserializing is true.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Reference preservation lets the Ter and its avia_nalres collection point at each other in
    /// one serialized graph without looping.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class avia_nalres: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _ter_id;
        private decimal _year;
        private decimal _month;
        private Nullable<decimal> _sub_buld;
        private Nullable<decimal> _sub_pm;
        private Nullable<decimal> _sub_rukovod;
        private Nullable<decimal> _sub_letnab;
        private Nullable<decimal> _sub_porashut;
        private Nullable<decimal> _sub_desant;
        private Nullable<decimal> _sub_nazemrab;
        private Nullable<decimal> _storon_buld;
        private Nullable<decimal> _storon_pm;
        private Nullable<decimal> _storon_rab;
        private Nullable<decimal> _vs;
        private Nullable<System.DateTime> _dEdit;
        private string _cEdit;
        private bool _lAct;

        #region Primitive Properties
    
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // Changing the primary key of a tracked row in a state other than Added
                    // throws, so set id before tracking starts or while the row is new.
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
        public string ter_id
        {
            get
            {
                return _ter_id;
            }
            set
            {
                if (_ter_id != value)
                {
                    // The replaced foreign key goes to RecordOriginalValue before it is
                    // overwritten.
                    ChangeTracker.RecordOriginalValue("ter_id", _ter_id);
                    // A loaded Ter whose id no longer matches the new key is detached first. Its
                    // fixup removes this row from Ter.avia_nalres and leaves ter_id alone, so
                    // there is no loop back into this setter.
                    if (!IsDeserializing && Ter != null && Ter.id != value)
                    {
                        Ter = null;
                    }
                    _ter_id = value;
                    OnPropertyChanged("ter_id");
                }
            }
        }
    
        [DataMember()]
        public decimal year
        {
            get
            {
                return _year;
            }
            set
            {
                // year and month are non-nullable and start at 0, so assigning 0 to a fresh object
                // raises no event and leaves the state untouched.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
    
        [DataMember()]
        public decimal month
        {
            get
            {
                return _month;
            }
            set
            {
                if (_month != value)
                {
                    _month = value;
                    OnPropertyChanged("month");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_buld
        {
            get
            {
                return _sub_buld;
            }
            set
            {
                // decimal equality ignores scale, so replacing 1.0 with 1.00 counts as no change
                // and raises nothing, even though the stored scale stays as before; null to null
                // is also no change.
                if (_sub_buld != value)
                {
                    _sub_buld = value;
                    OnPropertyChanged("sub_buld");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_pm
        {
            get
            {
                return _sub_pm;
            }
            set
            {
                if (_sub_pm != value)
                {
                    _sub_pm = value;
                    OnPropertyChanged("sub_pm");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_rukovod
        {
            get
            {
                return _sub_rukovod;
            }
            set
            {
                if (_sub_rukovod != value)
                {
                    _sub_rukovod = value;
                    OnPropertyChanged("sub_rukovod");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_letnab
        {
            get
            {
                return _sub_letnab;
            }
            set
            {
                if (_sub_letnab != value)
                {
                    _sub_letnab = value;
                    OnPropertyChanged("sub_letnab");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_porashut
        {
            get
            {
                return _sub_porashut;
            }
            set
            {
                if (_sub_porashut != value)
                {
                    _sub_porashut = value;
                    OnPropertyChanged("sub_porashut");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_desant
        {
            get
            {
                return _sub_desant;
            }
            set
            {
                if (_sub_desant != value)
                {
                    _sub_desant = value;
                    OnPropertyChanged("sub_desant");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> sub_nazemrab
        {
            get
            {
                return _sub_nazemrab;
            }
            set
            {
                if (_sub_nazemrab != value)
                {
                    _sub_nazemrab = value;
                    OnPropertyChanged("sub_nazemrab");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> storon_buld
        {
            get
            {
                return _storon_buld;
            }
            set
            {
                if (_storon_buld != value)
                {
                    _storon_buld = value;
                    OnPropertyChanged("storon_buld");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> storon_pm
        {
            get
            {
                return _storon_pm;
            }
            set
            {
                if (_storon_pm != value)
                {
                    _storon_pm = value;
                    OnPropertyChanged("storon_pm");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> storon_rab
        {
            get
            {
                return _storon_rab;
            }
            set
            {
                if (_storon_rab != value)
                {
                    _storon_rab = value;
                    OnPropertyChanged("storon_rab");
                }
            }
        }
    
        [DataMember()]
        public Nullable<decimal> vs
        {
            get
            {
                return _vs;
            }
            set
            {
                if (_vs != value)
                {
                    _vs = value;
                    OnPropertyChanged("vs");
                }
            }
        }
    
        [DataMember()]
        public Nullable<System.DateTime> dEdit
        {
            get
            {
                return _dEdit;
            }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
    
        [DataMember()]
        public string cEdit
        {
            get
            {
                return _cEdit;
            }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
    
        [DataMember()]
        public bool lAct
        {
            get
            {
                return _lAct;
            }
            set
            {
                // lAct is a plain bool here and defaults to false until assigned.
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }

        #endregion

        #region Navigation Properties
    
        [DataMember()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                // Compared by reference, so a separate Ter object with the same id still counts as
                // a new value and runs the full fixup.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    // Collections and ter_id are updated before listeners hear about the change.
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Only an Unchanged or Modified row becomes Modified. New rows keep Added, and deleted
            // rows keep Deleted, so the eventual save still inserts or deletes them.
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
        /// Raises the event without touching tracker state; FixupTer's write to ter_id is what
        /// marks the row Modified when the key changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #region INotifyPropertyChanged
        /// <summary>
        /// Explicit interface implementation: the event is reachable only after casting the entity
        /// to INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion

        #region ChangeTracking
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is built lazily and wired to HandleObjectStateChanging, so the
                // state-change hook exists as soon as anything reads ChangeTracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the old tracker before taking the new one keeps exactly one
                // tracker able to trigger navigation clearing.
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
            // Only a transition to Deleted matters here; clearing Ter then pulls this row out of
            // the parent's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Guards FixupTer and the ter_id setter so serializer-assigned values do not trigger
        /// relationship fixup or clear Ter.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is read, so every later setter call from the serializer sees
            // IsDeserializing set.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clearing the flag first and then enabling tracking means only edits made after
            // deserialization are tracked.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual, so a subclass can clear more references when the row is deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps the link consistent after Ter changes. It leaves the old parent's collection,
        /// joins the new one, and syncs ter_id. Then it updates the tracker's record of the
        /// original Ter and starts tracking on the new parent.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            // While the graph is still being read, Ter.avia_nalres may not be populated, so
            // collection edits and key copying wait.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep each collection free of duplicates, even when fixup is
            // reached from both ends of the relationship.
            if (previousValue != null && previousValue.avia_nalres.Contains(this))
            {
                previousValue.avia_nalres.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.avia_nalres.Contains(this))
                {
                    Ter.avia_nalres.Add(this);
                }
                // Writes through the setter. Because the value equals Ter.id, Ter is kept, and the
                // row becomes Modified only if the key differed.
                ter_id = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Suppose the tracker holds parent P under "Ter" and the row is then given P
                // again. The reference is back where it started, so the entry is removed. In any
                // other case the replaced parent is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // An attached parent that is not yet tracking is started, so both ends of the link
                // record changes.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion

    }
}
