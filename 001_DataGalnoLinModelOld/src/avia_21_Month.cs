/*
 * A data object that keeps a record of its own changes. It holds scalar values and two references,
 * Prinad and Ter1, and each reference is paired with a key string (pri_kpri and ter). Setting a
 * scalar marks the object Modified through OnPropertyChanged. Setting a reference runs a fixup
 * that moves this object between the avia_21_Month collections of the related objects, copies the
 * related id into the key string and logs the previous reference in the ChangeTracker.
 * Deserialization callbacks pause the fixups until the object is fully read and then switch
 * tracking on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// KnownType lets the data contract serializer accept Prinad and Ter objects in the reference
    /// properties. IsReference=true keeps object identity, so the links between this object and the
    /// collections on Prinad and Ter serialize as references rather than repeating forever.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_21_Month : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember()]
        public string id
        {
            get { return _id; }
            set
            {
                // Assigning the value already held does nothing: there is no state change and no
                // event.
                if (_id != value)
                {
                    // This is a key guard. While tracking is on, id may change only in the Added
                    // state, and any other state throws. Before OnDeserializedMethod turns
                    // tracking on, any id can be assigned.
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
    
        [DataMember()]
        public string cOKPO
        {
            get { return _cOKPO; }
            set
            {
                if (_cOKPO != value)
                {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
    
        [DataMember()]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        [DataMember()]
        public int cKod
        {
            get { return _cKod; }
            set
            {
                if (_cKod != value)
                {
                    _cKod = value;
                    OnPropertyChanged("cKod");
                }
            }
        }
        private int _cKod;
    
        [DataMember()]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old key is handed to the tracker before it is overwritten. This also
                    // happens during deserialization, because this line sits outside the
                    // IsDeserializing check.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // A loaded Ter1 whose id no longer matches the new key is dropped. For
                        // example, if Ter1.id is "5" and ter is set to "7", Ter1 becomes null. If
                        // ter is set to "5", Ter1 stays. During deserialization this check is
                        // skipped, because members may arrive in any order.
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
        private string _ter;
    
        [DataMember()]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    if (!IsDeserializing)
                    {
                        // This is the same rule for Prinad. Setting Prinad to null runs
                        // FixupPrinad, which takes this object out of the old Prinad's collection
                        // and leaves pri_kpri to be set below.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        [DataMember()]
        public Nullable<int> nKol
        {
            get
            {
                return _nKol;
            }
            set
            {
                // The comparison is lifted to nullables, so null against null counts as equal,
                // while null against 0 counts as a change and raises an event.
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        [DataMember()]
        public Nullable<decimal> nPl
        {
            get
            {
                return _nPl;
            }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
    
        [DataMember()]
        public Nullable<decimal> nPl_Verh
        {
            get
            {
                return _nPl_Verh;
            }
            set
            {
                if (_nPl_Verh != value)
                {
                    _nPl_Verh = value;
                    OnPropertyChanged("nPl_Verh");
                }
            }
        }
        private Nullable<decimal> _nPl_Verh;
    
        [DataMember()]
        public Nullable<decimal> nPl_podz
        {
            get
            {
                return _nPl_podz;
            }
            set
            {
                if (_nPl_podz != value)
                {
                    _nPl_podz = value;
                    OnPropertyChanged("nPl_podz");
                }
            }
        }
        private Nullable<decimal> _nPl_podz;
    
        [DataMember()]
        public Nullable<decimal> nPl_nepokr
        {
            get
            {
                return _nPl_nepokr;
            }
            set
            {
                if (_nPl_nepokr != value)
                {
                    _nPl_nepokr = value;
                    OnPropertyChanged("nPl_nepokr");
                }
            }
        }
        private Nullable<decimal> _nPl_nepokr;
    
        [DataMember()]
        public Nullable<decimal> nPl_neles
        {
            get
            {
                return _nPl_neles;
            }
            set
            {
                if (_nPl_neles != value)
                {
                    _nPl_neles = value;
                    OnPropertyChanged("nPl_neles");
                }
            }
        }
        private Nullable<decimal> _nPl_neles;
    
        [DataMember()]
        public Nullable<System.DateTime> dEdit
        {
            get { return _dEdit; }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<System.DateTime> _dEdit;
    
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
        private string _cEdit;
    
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
        private Nullable<bool> _lAct;
    
        [DataMember()]
        public Nullable<int> nLikv
        {
            get
            {
                return _nLikv;
            }
            set
            {
                if (_nLikv != value)
                {
                    _nLikv = value;
                    OnPropertyChanged("nLikv");
                }
            }
        }
        private Nullable<int> _nLikv;
    
        [DataMember()]
        public Nullable<decimal> LikvFirstDay
        {
            get
            {
                return _likvFirstDay;
            }
            set
            {
                if (_likvFirstDay != value)
                {
                    _likvFirstDay = value;
                    OnPropertyChanged("LikvFirstDay");
                }
            }
        }
        private Nullable<decimal> _likvFirstDay;
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The change check uses reference identity. A different Prinad object with the same id
        /// still counts as a change and runs the fixup.
        /// </summary>
        [DataMember()]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    // The old reference is captured before the field is overwritten, so
                    // FixupPrinad can detach this object from it.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // Unlike OnPropertyChanged, this does not touch the state. The state only
                    // becomes Modified if the fixup changes pri_kpri.
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMember()]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion
        #region Change Tracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// The event is implemented explicitly, so handlers can only subscribe through an
        /// INotifyPropertyChanged reference. The backing delegate stays private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// The state is set before the event is raised, so handlers already see Modified. Added and
        /// Deleted are left as they are, so a new object still reads as Added and a deleted one as
        /// Deleted.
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
        /// This only raises the event. Reference changes are recorded in the tracker by the fixup
        /// methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is serialized with the object, so its state and original values travel with
        /// it.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first read. Because every key setter and
                // OnPropertyChanged read ChangeTracker, the first change to those properties is
                // enough to create one.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
        
            set
            {
                // The handler is unsubscribed from a tracker that is being replaced, so the old
                // tracker can no longer clear this object's references on deletion.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
        
                _changeTracker = value;
        
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Moving to Deleted clears both references. Through the fixups, this takes the object
            // out of the related objects' collections before the deletion takes effect.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Serialization & Deserialization
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // This is set before any member is read, which turns off the fixups and the
            // key-mismatch checks in the ter and pri_kpri setters.
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // This runs after all members are read. Tracking is switched on from here, and from
            // then on the id is locked unless the state is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// The method is virtual so that a derived type can clear further references when the
        /// object is deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Prinad = null;
            Ter1 = null;
        }
    
        private void FixupPrinad(Prinad previousValue)
        {
            // During deserialization the collections and keys come from the data stream, so
            // syncing them here is skipped.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check means removal is only attempted when this object is actually in
            // the old Prinad's collection.
            if (previousValue != null && previousValue.avia_21_Month.Contains(this))
            {
                previousValue.avia_21_Month.Remove(this);
            }
    
            if (Prinad != null)
            {
                // The Contains check keeps this object in the new Prinad's collection only once.
                if (!Prinad.avia_21_Month.Contains(this))
                {
                    Prinad.avia_21_Month.Add(this);
                }
                // The key is copied from the new reference. Because Prinad.id then equals the
                // value being set, the pri_kpri setter keeps Prinad instead of clearing it.
                // Setting Prinad to null leaves pri_kpri unchanged.
                pri_kpri = Prinad.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the value stored as its original, the entry is
                // removed so no change stays pending. For example, with X stored as the original,
                // setting Prinad back to X removes the entry. Otherwise the previous reference is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached Prinad that is not yet tracking is started, so later changes to
                // it are recorded as well.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // This detaches the object from the old Ter's collection, and only if it is actually
            // in that collection.
            if (previousValue != null && previousValue.avia_21_Month.Contains(this))
            {
                previousValue.avia_21_Month.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_21_Month.Contains(this))
                {
                    Ter1.avia_21_Month.Add(this);
                }
                // Copying Ter1.id into ter makes the ter setter see a matching id, so Ter1
                // survives the key update.
                ter = Ter1.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference put back to its recorded original cancels the pending entry. Any
                // other change logs the previous Ter.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
        #endregion
    }
}
