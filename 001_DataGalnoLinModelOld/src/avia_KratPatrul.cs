/*
 * Represents one avia_KratPatrul row as a self-tracking entity that can pass through DataContract
 * serialization and still report its own edits. Each scalar setter ignores an equal value;
 * otherwise it stores the value and calls OnPropertyChanged, which marks the shared ChangeTracker
 * Modified and raises PropertyChanged. The Ter reference and the id_ter key are kept in step from
 * both sides. Assigning Ter runs FixupTer, which moves this object between Ter collections and
 * copies Ter.id into id_ter. Assigning a non-matching id_ter drops the loaded Ter. The
 * deserialization callbacks hold back this fixup until the graph is complete, then switch tracking
 * on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// IsReference makes the serializer write shared references once, so the cycle between this
    /// object and the Ter collection that holds it can be serialized; KnownType lets a Ter instance
    /// appear in the Ter member.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class avia_KratPatrul: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _id_ter;
        private Nullable<System.DateTime> _dDate;
        private Nullable<double> _fRas;
        private Nullable<double> _fNaz;
        private Nullable<double> _fFact;
        private Nullable<System.DateTime> _dEdit;
        private string _cEdit;
        private Nullable<bool> _lAct;
        private Nullable<double> _fPerFactRas;
        private Nullable<double> _fPerAviaFire;
        private string _cLogin;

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
                    // The key may only change while tracking is off or the entity is still Added;
                    // for a tracked Modified or Unchanged row the setter throws before touching
                    // _id, so no event is raised.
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
        public string id_ter
        {
            get
            {
                return _id_ter;
            }
            set
            {
                if (_id_ter != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the prior
                    // value is still available there after the change.
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    // If a loaded Ter carries a different id, keeping it would leave reference and
                    // key disagreeing, so it is cleared first; that assignment runs FixupTer,
                    // which takes this object out of Ter's collection without writing id_ter back.
                    // The check is skipped while deserializing, because Ter may not be filled in
                    // yet.
                    if (!IsDeserializing && Ter != null && Ter.id != value)
                    {
                        Ter = null;
                    }
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
    
        [DataMember()]
        public Nullable<System.DateTime> dDate
        {
            get
            {
                return _dDate;
            }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
    
        [DataMember()]
        public Nullable<double> fRas
        {
            get
            {
                return _fRas;
            }
            set
            {
                // The != here uses lifted nullable comparison: null to null counts as equal and
                // raises nothing, null to 0 counts as a change, and NaN never equals itself, so
                // assigning NaN again raises the event each time.
                if (_fRas != value)
                {
                    _fRas = value;
                    OnPropertyChanged("fRas");
                }
            }
        }
    
        [DataMember()]
        public Nullable<double> fNaz
        {
            get
            {
                return _fNaz;
            }
            set
            {
                if (_fNaz != value)
                {
                    _fNaz = value;
                    OnPropertyChanged("fNaz");
                }
            }
        }
    
        [DataMember()]
        public Nullable<double> fFact
        {
            get
            {
                return _fFact;
            }
            set
            {
                if (_fFact != value)
                {
                    _fFact = value;
                    OnPropertyChanged("fFact");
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
        public Nullable<bool> lAct
        {
            get
            {
                return _lAct;
            }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
    
        [DataMember()]
        public Nullable<double> fPerFactRas
        {
            get
            {
                return _fPerFactRas;
            }
            set
            {
                if (_fPerFactRas != value)
                {
                    _fPerFactRas = value;
                    OnPropertyChanged("fPerFactRas");
                }
            }
        }
    
        [DataMember()]
        public Nullable<double> fPerAviaFire
        {
            get
            {
                return _fPerAviaFire;
            }
            set
            {
                if (_fPerAviaFire != value)
                {
                    _fPerAviaFire = value;
                    OnPropertyChanged("fPerAviaFire");
                }
            }
        }
    
        [DataMember()]
        public string cLogin
        {
            get
            {
                return _cLogin;
            }
            set
            {
                if (_cLogin != value)
                {
                    _cLogin = value;
                    OnPropertyChanged("cLogin");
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
                // Only a different object instance counts as a change; assigning the same Ter
                // again skips fixup and notification.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    // Fixup runs before the notification, so a PropertyChanged listener already
                    // sees the collections and id_ter matching the new Ter.
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        /// <summary>
        /// State moves to Modified only from states other than Added and Deleted, so a new row
        /// stays Added and a deleted one stays Deleted when its fields are edited.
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
    
        /// <summary>
        /// Unlike OnPropertyChanged this leaves the tracker state alone; a reference change marks
        /// the row Modified only through the id_ter write that FixupTer performs.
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
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface to attach handlers.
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
                // The tracker is created on first access, so reading ChangeTracker never returns
                // null unless null was assigned through the setter.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooking the old tracker stops a replaced instance from still clearing this
                // object's navigation when its state turns Deleted.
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
            // When the entity is being deleted its Ter is cleared, which through FixupTer removes
            // it from that Ter's avia_KratPatrul collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; FixupTer and the
        /// id_ter setter read it to skip relationship work on a half-built graph.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after the whole object is read, so values set by the
            // serializer are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }
        #endregion

        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            // During deserialization both ends of the link arrive separately from the stream, so
            // the collections and key are left as read.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_KratPatrul.Contains(this))
            {
                previousValue.avia_KratPatrul.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.avia_KratPatrul.Contains(this))
                {
                    Ter.avia_KratPatrul.Add(this);
                }
                // Goes through the id_ter setter; since Ter.id equals the new value, that setter
                // does not clear Ter again. It raises an event only if the key actually differs.
                id_ter = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // For example, if Ter moves from A to B and an entry for "Ter" holding A exists,
                // assigning A again matches that entry, so it is removed and the reference counts
                // as unchanged; otherwise the previous reference is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly attached Ter that is not yet tracked is started, so edits made through
                // it are recorded too.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion

    }
}
