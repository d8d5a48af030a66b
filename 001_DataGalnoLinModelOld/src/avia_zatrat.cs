/*
 * Defines a serializable self-tracking record keyed by the string id, holding a reference ter to a
 * Ter entity, a large set of nullable decimal values, edit stamps, an active flag and a month/year
 * pair. Every primitive setter does nothing when the value is unchanged, and otherwise raises
 * PropertyChanged through OnPropertyChanged, which also moves the attached ObjectChangeTracker to
 * Modified unless it is Added or Deleted. The foreign key ter and the navigation property Ter1 are
 * kept in step in both directions: setting ter drops a Ter1 whose id differs, and setting Ter1
 * calls FixupTer1, which moves this object between the two Ter.avia_zatrat collections and copies
 * Ter1.id into ter. The OnDeserializing/OnDeserialized hooks turn that fixup off while members are
 * being filled and switch change tracking on once deserialization ends. When the tracker reports a
 * change to Deleted, the Ter1 link is cleared.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true makes the DataContractSerializer write object references instead of copies,
    /// which the Ter1 ↔ Ter.avia_zatrat cycle needs to serialize without endless recursion;
    /// KnownType lets the serializer accept Ter instances in the graph.
    /// </summary>
    [ KnownType(typeof(Ter)) ]
    [ DataContract(IsReference=true) ]
    public class avia_zatrat : System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: once tracking is enabled, it can be changed only while the tracker state
        /// is Added.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // String != compares text, not references, so assigning the same text is a no-op
                // that raises no event and does not trip the key check below.
                if (_id != value)
                {
                    // Example: after deserialization OnDeserializedMethod has enabled tracking, so
                    // changing id on a loaded object in any state other than Added throws, while a
                    // newly created object (tracking not yet enabled) accepts the change.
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
    
        /// <summary>
        /// Foreign key to Ter; FixupTer1 also writes it whenever Ter1 is assigned, so both paths
        /// pass through this setter.
        /// </summary>
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // Called before _ter is overwritten, so the tracker receives the old value.
                    // Only this primitive property and the Ter1 link record original values; the
                    // other setters only mark the state.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // During deserialization ter and Ter1 can be filled in either order, so the
                    // consistency check is skipped to keep a correct Ter1 from being dropped.
                    if (!IsDeserializing)
                    {
                        // A navigation that points at a different id would contradict the new key.
                        // Setting Ter1 to null runs FixupTer1, which removes this object from that
                        // Ter's collection and, with Ter1 now null, leaves ter alone.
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
    
        /// <summary>
        /// Plain value property: it reports a change and marks the object Modified, but records no
        /// original value.
        /// </summary>
        [DataMember]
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
    
        /// <summary>
        /// Nullable&lt;decimal&gt; != treats null and 0 as different, so replacing null with 0
        /// raises a change. Decimal equality ignores scale, so setting 1.00 over 1.0 is a no-op and
        /// the stored value keeps its old scale. The same holds for every n… decimal property
        /// below.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZOsub
        {
            get { return _nZOsub; }
            set
            {
                if (_nZOsub != value)
                {
                    _nZOsub = value;
                    OnPropertyChanged("nZOsub");
                }
            }
        }
        private Nullable<decimal> _nZOsub;
    
        [DataMember]
        public Nullable<decimal> nZLsub
        {
            get { return _nZLsub; }
            set
            {
                if (_nZLsub != value)
                {
                    _nZLsub = value;
                    OnPropertyChanged("nZLsub");
                }
            }
        }
        private Nullable<decimal> _nZLsub;
    
        [DataMember]
        public Nullable<decimal> nZKsub
        {
            get { return _nZKsub; }
            set
            {
                if (_nZKsub != value)
                {
                    _nZKsub = value;
                    OnPropertyChanged("nZKsub");
                }
            }
        }
        private Nullable<decimal> _nZKsub;
    
        [DataMember]
        public Nullable<decimal> nAOsub
        {
            get { return _nAOsub; }
            set
            {
                if (_nAOsub != value)
                {
                    _nAOsub = value;
                    OnPropertyChanged("nAOsub");
                }
            }
        }
        private Nullable<decimal> _nAOsub;
    
        [DataMember]
        public Nullable<decimal> nALsub
        {
            get { return _nALsub; }
            set
            {
                if (_nALsub != value)
                {
                    _nALsub = value;
                    OnPropertyChanged("nALsub");
                }
            }
        }
        private Nullable<decimal> _nALsub;
    
        [DataMember]
        public Nullable<decimal> nAKsub
        {
            get { return _nAKsub; }
            set
            {
                if (_nAKsub != value)
                {
                    _nAKsub = value;
                    OnPropertyChanged("nAKsub");
                }
            }
        }
        private Nullable<decimal> _nAKsub;
    
        [DataMember]
        public Nullable<decimal> nZObud
        {
            get { return _nZObud; }
            set
            {
                if (_nZObud != value)
                {
                    _nZObud = value;
                    OnPropertyChanged("nZObud");
                }
            }
        }
        private Nullable<decimal> _nZObud;
    
        [DataMember]
        public Nullable<decimal> nZLbud
        {
            get { return _nZLbud; }
            set
            {
                if (_nZLbud != value)
                {
                    _nZLbud = value;
                    OnPropertyChanged("nZLbud");
                }
            }
        }
        private Nullable<decimal> _nZLbud;
    
        [DataMember]
        public Nullable<decimal> nZKbud
        {
            get { return _nZKbud; }
            set
            {
                if (_nZKbud != value)
                {
                    _nZKbud = value;
                    OnPropertyChanged("nZKbud");
                }
            }
        }
        private Nullable<decimal> _nZKbud;
    
        [DataMember]
        public Nullable<decimal> nAObud
        {
            get { return _nAObud; }
            set
            {
                if (_nAObud != value)
                {
                    _nAObud = value;
                    OnPropertyChanged("nAObud");
                }
            }
        }
        private Nullable<decimal> _nAObud;
    
        [DataMember]
        public Nullable<decimal> nALbud
        {
            get { return _nALbud; }
            set
            {
                if (_nALbud != value)
                {
                    _nALbud = value;
                    OnPropertyChanged("nALbud");
                }
            }
        }
        private Nullable<decimal> _nALbud;
    
        [DataMember]
        public Nullable<decimal> nAKbud
        {
            get { return _nAKbud; }
            set
            {
                if (_nAKbud != value)
                {
                    _nAKbud = value;
                    OnPropertyChanged("nAKbud");
                }
            }
        }
        private Nullable<decimal> _nAKbud;
    
        [DataMember]
        public Nullable<decimal> nZOvne
        {
            get { return _nZOvne; }
            set
            {
                if (_nZOvne != value)
                {
                    _nZOvne = value;
                    OnPropertyChanged("nZOvne");
                }
            }
        }
        private Nullable<decimal> _nZOvne;
    
        [DataMember]
        public Nullable<decimal> nZLvne
        {
            get { return _nZLvne; }
            set
            {
                if (_nZLvne != value)
                {
                    _nZLvne = value;
                    OnPropertyChanged("nZLvne");
                }
            }
        }
        private Nullable<decimal> _nZLvne;
    
        [DataMember]
        public Nullable<decimal> nZKvne
        {
            get { return _nZKvne; }
            set
            {
                if (_nZKvne != value)
                {
                    _nZKvne = value;
                    OnPropertyChanged("nZKvne");
                }
            }
        }
        private Nullable<decimal> _nZKvne;
    
        [DataMember]
        public Nullable<decimal> nAOvne
        {
            get { return _nAOvne; }
            set
            {
                if (_nAOvne != value)
                {
                    _nAOvne = value;
                    OnPropertyChanged("nAOvne");
                }
            }
        }
        private Nullable<decimal> _nAOvne;
    
        [DataMember]
        public Nullable<decimal> nALvne
        {
            get { return _nALvne; }
            set
            {
                if (_nALvne != value)
                {
                    _nALvne = value;
                    OnPropertyChanged("nALvne");
                }
            }
        }
        private Nullable<decimal> _nALvne;
    
        [DataMember]
        public Nullable<decimal> nAKvne
        {
            get { return _nAKvne; }
            set
            {
                if (_nAKvne != value)
                {
                    _nAKvne = value;
                    OnPropertyChanged("nAKvne");
                }
            }
        }
        private Nullable<decimal> _nAKvne;
    
        [DataMember]
        public Nullable<decimal> nZOrez
        {
            get { return _nZOrez; }
            set
            {
                if (_nZOrez != value)
                {
                    _nZOrez = value;
                    OnPropertyChanged("nZOrez");
                }
            }
        }
        private Nullable<decimal> _nZOrez;
    
        [DataMember]
        public Nullable<decimal> nZLrez
        {
            get { return _nZLrez; }
            set
            {
                if (_nZLrez != value)
                {
                    _nZLrez = value;
                    OnPropertyChanged("nZLrez");
                }
            }
        }
        private Nullable<decimal> _nZLrez;
    
        [DataMember]
        public Nullable<decimal> nZKrez
        {
            get { return _nZKrez; }
            set
            {
                if (_nZKrez != value)
                {
                    _nZKrez = value;
                    OnPropertyChanged("nZKrez");
                }
            }
        }
        private Nullable<decimal> _nZKrez;
    
        [DataMember]
        public Nullable<decimal> nAOrez
        {
            get { return _nAOrez; }
            set
            {
                if (_nAOrez != value)
                {
                    _nAOrez = value;
                    OnPropertyChanged("nAOrez");
                }
            }
        }
        private Nullable<decimal> _nAOrez;
    
        [DataMember]
        public Nullable<decimal> nALrez
        {
            get { return _nALrez; }
            set
            {
                if (_nALrez != value)
                {
                    _nALrez = value;
                    OnPropertyChanged("nALrez");
                }
            }
        }
        private Nullable<decimal> _nALrez;
    
        [DataMember]
        public Nullable<decimal> nAKrez
        {
            get { return _nAKrez; }
            set
            {
                if (_nAKrez != value)
                {
                    _nAKrez = value;
                    OnPropertyChanged("nAKrez");
                }
            }
        }
        private Nullable<decimal> _nAKrez;
    
        [DataMember]
        public Nullable<decimal> nZOneo
        {
            get { return _nZOneo; }
            set
            {
                if (_nZOneo != value)
                {
                    _nZOneo = value;
                    OnPropertyChanged("nZOneo");
                }
            }
        }
        private Nullable<decimal> _nZOneo;
    
        [DataMember]
        public Nullable<decimal> nZLneo
        {
            get { return _nZLneo; }
            set
            {
                if (_nZLneo != value)
                {
                    _nZLneo = value;
                    OnPropertyChanged("nZLneo");
                }
            }
        }
        private Nullable<decimal> _nZLneo;
    
        [DataMember]
        public Nullable<decimal> nZKneo
        {
            get { return _nZKneo; }
            set
            {
                if (_nZKneo != value)
                {
                    _nZKneo = value;
                    OnPropertyChanged("nZKneo");
                }
            }
        }
        private Nullable<decimal> _nZKneo;
    
        [DataMember]
        public Nullable<decimal> nAOneo
        {
            get { return _nAOneo; }
            set
            {
                if (_nAOneo != value)
                {
                    _nAOneo = value;
                    OnPropertyChanged("nAOneo");
                }
            }
        }
        private Nullable<decimal> _nAOneo;
    
        [DataMember]
        public Nullable<decimal> nALneo
        {
            get { return _nALneo; }
            set
            {
                if (_nALneo != value)
                {
                    _nALneo = value;
                    OnPropertyChanged("nALneo");
                }
            }
        }
        private Nullable<decimal> _nALneo;
    
        [DataMember]
        public Nullable<decimal> nAKneo
        {
            get { return _nAKneo; }
            set
            {
                if (_nAKneo != value)
                {
                    _nAKneo = value;
                    OnPropertyChanged("nAKneo");
                }
            }
        }
        private Nullable<decimal> _nAKneo;
    
        /// <summary>
        /// Nullable&lt;DateTime&gt; equality compares ticks only, so a value that differs from the
        /// stored one only in DateTimeKind is treated as unchanged and not stored.
        /// </summary>
        [DataMember]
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
    
        [DataMember]
        public string cEdit
        {
            get { return _cEdit; }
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
    
        /// <summary>
        /// Three-state flag: null, false and true are each distinct values for the change check.
        /// </summary>
        [DataMember]
        public Nullable<bool> lAct
        {
            get { return _lAct; }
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
        /// Non-nullable, so a new object starts at 0. Assigning 0 before any other value raises no
        /// event and leaves the state untouched.
        /// </summary>
        [DataMember]
        public decimal month
        {
            get { return _month; }
            set
            {
                if (_month != value)
                {
                    _month = value;
                    OnPropertyChanged("month");
                }
            }
        }
        private decimal _month;
    
        /// <summary>
        /// Same as month: defaults to 0, and setting 0 first is a no-op.
        /// </summary>
        [DataMember]
        public decimal year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private decimal _year;

        #endregion

        #region Navigation Properties
    
    	/// <summary>
    	/// Navigation side of the ter key. FixupTer1 keeps the reverse collection and the key in
    	/// step with it.
    	/// </summary>
    	[DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                // Reference comparison: a different Ter instance with the same id still counts as
                // a change and goes through the fixup.
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old reference is kept so FixupTer1 can take this object out of the
                    // previous Ter's collection after the field already holds the new one.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    // Raises only the notification. The Modified state for a changed link comes
                    // from the ter setter that FixupTer1 calls when the key actually differs.
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion

    	#region InstanceEvents
        
    	/// <summary>
    	/// Shared by every primitive setter. Added and Deleted are left as they are, so a new
    	/// object stays Added and a deleted one stays Deleted; any other state becomes Modified.
    	/// The method itself does not check ChangeTrackingEnabled.
    	/// </summary>
    	protected virtual void OnPropertyChanged(string propertyName)
    	{
    	    if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
    	    {
    	        ChangeTracker.State = ObjectState.Modified;
    	    }
    	    // The private event is null when nothing has subscribed, so the call is guarded.
    	    if (_propertyChanged != null)
    	    {
    	        _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    	    }
    	}
    	
    	protected virtual void OnNavigationPropertyChanged(string propertyName)
    	{
    	    if (_propertyChanged != null)
    	    {
    	        _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    	    }
    	}

        /// <summary>
        /// Explicit interface implementation: listeners must subscribe through an
        /// INotifyPropertyChanged reference, and their handlers are stored in the private
        /// _propertyChanged event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion
    	
        #region ChangeTracking
    
        /// <summary>
        /// Created lazily, so the getter never returns null, even after null has been assigned.
        /// Serialized with the entity, so state and original values travel with it.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // Hooks the state-change event so a move to Deleted clears the navigation
                    // link.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooks the old tracker before replacing it, so it no longer calls into this
                // object.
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
    
        /// <summary>
        /// On a move to Deleted, ClearNavigationProperties sets Ter1 to null. Through FixupTer1
        /// this removes the object from its Ter's avia_zatrat collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The ter setter and
        /// FixupTer1 read it to skip cross-object fixup while members are only partly filled.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is filled, so every setter that runs during deserialization
            // sees the flag set.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Deserialized objects therefore come back tracked, which makes id read-only unless
            // the state is Added, and makes FixupTer1 record original values from then on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual so a derived class can clear further links. Here only Ter1 is reset, which
        /// triggers its fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter1 = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Runs after _ter1 already holds the new value. It updates the reverse collections first,
        /// then the key, then the tracker's record of the original link.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            // Skipped during deserialization; the serializer has already rebuilt both sides of the
            // link from the stream.
            if (IsDeserializing)
            {
                return;
            }
    
            // Takes this object out of the old Ter's collection so it is not listed under two Ter
            // objects.
            if (previousValue != null && previousValue.avia_zatrat.Contains(this))
            {
                previousValue.avia_zatrat.Remove(this);
            }
    
            if (Ter1 != null)
            {
                // The Contains check keeps the object from appearing twice in the new Ter's
                // collection.
                if (!Ter1.avia_zatrat.Contains(this))
                {
                    Ter1.avia_zatrat.Add(this);
                }
                // Goes through the ter property, so the old key is recorded and the state is
                // marked. Because Ter1.id now equals the new value, the ter setter's mismatch
                // check leaves Ter1 in place.
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
            // Original link values are kept only while tracking is on, so links set before
            // tracking starts are not recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the link starts at A, and changing it to B records A. Changing it back
                // to A then matches the stored value, so the entry is removed and no pending link
                // change remains.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    // Otherwise the previous reference is passed to the tracker as the link's
                    // original value.
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached Ter that is not yet tracked is started, so the object on the
                // other end of the link is tracked along with this one.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Ter1).StartTracking();
                }
            }
        }

        #endregion

    }
}
