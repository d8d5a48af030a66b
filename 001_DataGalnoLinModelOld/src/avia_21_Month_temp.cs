/*
 * Mirrors the month record in a second data object with its own change tracking. It adds a
 * nullable dDate, an intime flag and an id_avia_21_month string. Prinad and Ter1 are linked back
 * through their avia_21_Month_temp collections, kept in step with the pri_kpri and ter keys by the
 * fixup methods. Scalar setters mark the object Modified. The tracker clears both references when
 * the object is being deleted. Fixups stay off between the OnDeserializing and OnDeserialized
 * callbacks, and tracking starts after the second one.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// The known types let the serializer accept Prinad and Ter in the reference properties.
    /// IsReference keeps shared objects and back-links as references in the output.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_21_Month_temp : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember()]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // When tracking is on and the object is not Added, changing the key throws. An
                    // object that has just been read can still receive its id, because tracking
                    // only starts in OnDeserializedMethod.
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
        public Nullable<System.DateTime> dDate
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
        private Nullable<System.DateTime> _dDate;
    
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
                    // The previous key value goes to the tracker first, whether or not
                    // deserialization is under way.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // A Ter1 whose id differs from the new key is detached. Setting Ter1 to
                        // null then takes this object out of that Ter's avia_21_Month_temp
                        // collection, but it does not write ter, so this setter is not re-entered.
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
                        // If the new key no longer matches the attached Prinad, the reference is
                        // dropped. For example, with Prinad.id "A", setting pri_kpri to "B" nulls
                        // Prinad, while setting it to "A" keeps Prinad.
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
    
        /// <summary>
        /// This is a nullable flag. It has three states (null, true and false), and each change
        /// between them raises an event.
        /// </summary>
        [DataMember()]
        public Nullable<bool> intime
        {
            get
            {
                return _intime;
            }
            set
            {
                if (_intime != value)
                {
                    _intime = value;
                    OnPropertyChanged("intime");
                }
            }
        }
        private Nullable<bool> _intime;
    
        [DataMember()]
        public string id_avia_21_month
        {
            get { return _id_avia_21_month; }
            set
            {
                if (_id_avia_21_month != value)
                {
                    _id_avia_21_month = value;
                    OnPropertyChanged("id_avia_21_month");
                }
            }
        }
        private string _id_avia_21_month;
    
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
    
        [DataMember()]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                // Identity comparison means that assigning an equal but separate Prinad instance
                // still goes through FixupPrinad.
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // Raising the event does not change the state. The state changes only when the
                    // fixup writes a new value into pri_kpri.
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
        /// Subscriptions go through the explicit interface member, and the delegate itself is
        /// private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added object stays Added and a Deleted one stays Deleted. Any other state becomes
            // Modified before listeners are told.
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
    
        #endregion
        #region ChangeTracking
    
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, together with the deletion handler, the first
                // time anything reads it.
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
                // tracker can trigger ClearNavigationProperties.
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
            // Only a move to Deleted reacts here. Clearing both references runs the fixups, which
            // remove this object from the Prinad and Ter collections.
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
            // While this flag is set, the fixups return at once and the key setters do not drop
            // references.
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared and tracking is turned on, so edits made after loading are
            // recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Association Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            Prinad = null;
            Ter1 = null;
        }
    
        private void FixupPrinad(Prinad previousValue)
        {
            // While data is being read, the collections and keys are set straight from the stream,
            // so no syncing happens here.
            if (IsDeserializing)
            {
                return;
            }
    
            // The object is taken out of the old Prinad's collection only when it is actually
            // listed there.
            if (previousValue != null && previousValue.avia_21_Month_temp.Contains(this))
            {
                previousValue.avia_21_Month_temp.Remove(this);
            }
    
            if (Prinad != null)
            {
                // Adding only when the object is missing keeps each entry in the new Prinad's
                // collection unique.
                if (!Prinad.avia_21_Month_temp.Contains(this))
                {
                    Prinad.avia_21_Month_temp.Add(this);
                }
                // pri_kpri is set to Prinad.id. Because the values then match, the pri_kpri setter
                // does not clear the new reference.
                pri_kpri = Prinad.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original reference removes the pending entry, because
                // == compares references here. Any other change records the previous value.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A related object that is not tracking yet is started, so edits across the linked
                // objects are recorded.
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
    
            // This leaves the old Ter's collection, provided this object is in it.
            if (previousValue != null && previousValue.avia_21_Month_temp.Contains(this))
            {
                previousValue.avia_21_Month_temp.Remove(this);
            }
    
            if (Ter1 != null)
            {
                // The object is added to Ter1's collection only if it is not already there, so it
                // is never listed twice.
                if (!Ter1.avia_21_Month_temp.Contains(this))
                {
                    Ter1.avia_21_Month_temp.Add(this);
                }
                // The ter key follows Ter1.id. Because the values match, the ter setter keeps the
                // reference. Setting Ter1 to null leaves ter as it is.
                ter = Ter1.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference put back to the value stored as original drops the entry, and any
                // other change stores the previous Ter.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // Starts tracking on a newly attached Ter that is not yet tracking, so its later
                // changes are recorded too.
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
