/*
 * Represents a serializable entity with self-tracking of changes. It has a string key `id`, three
 * string foreign keys (`pri_kpri`, `ter`, `alo`) that each pair with a navigation property
 * (`Prinad`, `Ter1`, `ALO1`), a set of nullable counts and amounts, and a decimal `nYear`. Every
 * scalar setter ends in `OnPropertyChanged`, which moves the tracker to Modified and raises
 * `PropertyChanged`. Setting a navigation runs a fixup that keeps the related object's `avia_4`
 * collection, the matching foreign key and the tracker's original values in step. While data
 * contract deserialization runs, `IsDeserializing` turns these cross-updates off, and tracking is
 * switched on once it ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    /// <summary>
    /// The `KnownType` attributes let the data contract serializer accept the three related entity
    /// types in the graph. `IsReference=true` writes repeated objects as references, so the cycle
    /// between this entity and each related object's `avia_4` collection serializes without
    /// looping.
    /// </summary>
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContractAttribute(IsReference=true)]
    public class avia_4 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        [DataMemberAttribute()]
        public string id
        {
            get { return _id; }
            set
            {
                // Assigning the same string again does nothing: no exception, no state change and
                // no event.
                if (_id != value)
                {
                    // A key change is refused only while tracking is on and the object is not
                    // Added. A new Added object may have its id reassigned, while a tracked
                    // Unchanged or Modified one throws before `_id` is touched, so the old key
                    // stays in place.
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
    
        [DataMemberAttribute()]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    // The pre-change foreign key is handed to the tracker before the field is
                    // overwritten; plain numeric properties below do not do this.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // The check is skipped during deserialization, when key and navigation members
                    // are being filled in from the stream and must not reset each other.
                    if (!IsDeserializing)
                    {
                        // An attached `Prinad` whose id no longer matches the new key is detached,
                        // so the object and the key cannot disagree. For example, with `Prinad.id`
                        // "A", setting `pri_kpri` to "B" first sets `Prinad` to null, whose fixup
                        // removes this entity from the old `avia_4` collection, and only then
                        // stores "B". If the new value equals `Prinad.id`, the navigation is kept.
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
    
        [DataMemberAttribute()]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // Same pattern as `pri_kpri`, here paired with the `Ter1` navigation.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // A loaded `Ter1` with a different id is set to null, which runs
                        // `FixupTer1` to detach this entity from its `avia_4` collection.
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
    
        [DataMemberAttribute()]
        public string alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    // Same pattern again, with `alo` paired with the `ALO1` navigation.
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        // A mismatching `ALO1` is dropped through its setter, so `FixupALO1`
                        // removes this entity from the old parent's collection before the new key
                        // is stored.
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("alo");
                }
            }
        }
        private string _alo;
    
        [DataMemberAttribute()]
        public Nullable<int> nVoznKol
        {
            get { return _nVoznKol; }
            set
            {
                // Lifted `!=` on `Nullable<int>` treats null and 0 as different, so replacing null
                // with 0 is a real change that marks the object Modified.
                if (_nVoznKol != value)
                {
                    // The numeric properties only store and notify; no original value is recorded
                    // for them, so the tracker learns only that the object became Modified.
                    _nVoznKol = value;
                    OnPropertyChanged("nVoznKol");
                }
            }
        }
        private Nullable<int> _nVoznKol;
    
        [DataMemberAttribute()]
        public Nullable<int> nVoznKolAss
        {
            get { return _nVoznKolAss; }
            set
            {
                if (_nVoznKolAss != value)
                {
                    _nVoznKolAss = value;
                    OnPropertyChanged("nVoznKolAss");
                }
            }
        }
        private Nullable<int> _nVoznKolAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nVoznPl
        {
            get { return _nVoznPl; }
            set
            {
                // Decimal comparison is by numeric value, so 1.50 replacing 1.5 counts as no
                // change and raises nothing.
                if (_nVoznPl != value)
                {
                    _nVoznPl = value;
                    OnPropertyChanged("nVoznPl");
                }
            }
        }
        private Nullable<decimal> _nVoznPl;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nVoznPlAss
        {
            get { return _nVoznPlAss; }
            set
            {
                if (_nVoznPlAss != value)
                {
                    _nVoznPlAss = value;
                    OnPropertyChanged("nVoznPlAss");
                }
            }
        }
        private Nullable<decimal> _nVoznPlAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nVoznPokr
        {
            get { return _nVoznPokr; }
            set
            {
                if (_nVoznPokr != value)
                {
                    _nVoznPokr = value;
                    OnPropertyChanged("nVoznPokr");
                }
            }
        }
        private Nullable<decimal> _nVoznPokr;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nVoznPokrAss
        {
            get { return _nVoznPokrAss; }
            set
            {
                if (_nVoznPokrAss != value)
                {
                    _nVoznPokrAss = value;
                    OnPropertyChanged("nVoznPokrAss");
                }
            }
        }
        private Nullable<decimal> _nVoznPokrAss;
    
        [DataMemberAttribute()]
        public Nullable<int> nObnAv
        {
            get { return _nObnAv; }
            set
            {
                // Same store-and-notify pattern as the other numeric values.
                if (_nObnAv != value)
                {
                    _nObnAv = value;
                    OnPropertyChanged("nObnAv");
                }
            }
        }
        private Nullable<int> _nObnAv;
    
        [DataMemberAttribute()]
        public Nullable<int> nObnAvAss
        {
            get { return _nObnAvAss; }
            set
            {
                if (_nObnAvAss != value)
                {
                    _nObnAvAss = value;
                    OnPropertyChanged("nObnAvAss");
                }
            }
        }
        private Nullable<int> _nObnAvAss;
    
        [DataMemberAttribute()]
        public Nullable<int> nPotushKol
        {
            get { return _nPotushKol; }
            set
            {
                if (_nPotushKol != value)
                {
                    _nPotushKol = value;
                    OnPropertyChanged("nPotushKol");
                }
            }
        }
        private Nullable<int> _nPotushKol;
    
        [DataMemberAttribute()]
        public Nullable<int> nPotushKolAss
        {
            get { return _nPotushKolAss; }
            set
            {
                if (_nPotushKolAss != value)
                {
                    _nPotushKolAss = value;
                    OnPropertyChanged("nPotushKolAss");
                }
            }
        }
        private Nullable<int> _nPotushKolAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPotushPl
        {
            get { return _nPotushPl; }
            set
            {
                // Same store-and-notify pattern; no navigation or key is affected.
                if (_nPotushPl != value)
                {
                    _nPotushPl = value;
                    OnPropertyChanged("nPotushPl");
                }
            }
        }
        private Nullable<decimal> _nPotushPl;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPotushPlAss
        {
            get { return _nPotushPlAss; }
            set
            {
                if (_nPotushPlAss != value)
                {
                    _nPotushPlAss = value;
                    OnPropertyChanged("nPotushPlAss");
                }
            }
        }
        private Nullable<decimal> _nPotushPlAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPotushPokr
        {
            get { return _nPotushPokr; }
            set
            {
                if (_nPotushPokr != value)
                {
                    _nPotushPokr = value;
                    OnPropertyChanged("nPotushPokr");
                }
            }
        }
        private Nullable<decimal> _nPotushPokr;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPotushPokrAss
        {
            get { return _nPotushPokrAss; }
            set
            {
                if (_nPotushPokrAss != value)
                {
                    _nPotushPokrAss = value;
                    OnPropertyChanged("nPotushPokrAss");
                }
            }
        }
        private Nullable<decimal> _nPotushPokrAss;
    
        [DataMemberAttribute()]
        public Nullable<int> nPdpsKol
        {
            get { return _nPdpsKol; }
            set
            {
                if (_nPdpsKol != value)
                {
                    _nPdpsKol = value;
                    OnPropertyChanged("nPdpsKol");
                }
            }
        }
        private Nullable<int> _nPdpsKol;
    
        [DataMemberAttribute()]
        public Nullable<int> nPdpsKolAss
        {
            get { return _nPdpsKolAss; }
            set
            {
                if (_nPdpsKolAss != value)
                {
                    _nPdpsKolAss = value;
                    OnPropertyChanged("nPdpsKolAss");
                }
            }
        }
        private Nullable<int> _nPdpsKolAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPdpsPl
        {
            get { return _nPdpsPl; }
            set
            {
                // Same store-and-notify pattern.
                if (_nPdpsPl != value)
                {
                    _nPdpsPl = value;
                    OnPropertyChanged("nPdpsPl");
                }
            }
        }
        private Nullable<decimal> _nPdpsPl;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPdpsPlAss
        {
            get { return _nPdpsPlAss; }
            set
            {
                if (_nPdpsPlAss != value)
                {
                    _nPdpsPlAss = value;
                    OnPropertyChanged("nPdpsPlAss");
                }
            }
        }
        private Nullable<decimal> _nPdpsPlAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPoluch
        {
            get { return _nPoluch; }
            set
            {
                // Same store-and-notify pattern.
                if (_nPoluch != value)
                {
                    _nPoluch = value;
                    OnPropertyChanged("nPoluch");
                }
            }
        }
        private Nullable<decimal> _nPoluch;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPoluchAss
        {
            get { return _nPoluchAss; }
            set
            {
                if (_nPoluchAss != value)
                {
                    _nPoluchAss = value;
                    OnPropertyChanged("nPoluchAss");
                }
            }
        }
        private Nullable<decimal> _nPoluchAss;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nZatr
        {
            get { return _nZatr; }
            set
            {
                // Same store-and-notify pattern.
                if (_nZatr != value)
                {
                    _nZatr = value;
                    OnPropertyChanged("nZatr");
                }
            }
        }
        private Nullable<decimal> _nZatr;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nZatrAss
        {
            get { return _nZatrAss; }
            set
            {
                if (_nZatrAss != value)
                {
                    _nZatrAss = value;
                    OnPropertyChanged("nZatrAss");
                }
            }
        }
        private Nullable<decimal> _nZatrAss;
    
        /// <summary>
        /// `nYear` is not nullable, so a new instance starts at 0 rather than null.
        /// </summary>
        [DataMemberAttribute()]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                // Setting 2020.0 after 2020 compares equal as decimals, so no notification is
                // raised.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;

        #endregion

        #region Navigation Properties
        [DataMemberAttribute()]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                // The comparison is by reference, so assigning a different `ALO` instance that
                // carries the same id still counts as a change and runs the fixup.
                if (!ReferenceEquals(_aLO1, value))
                {
                    // The previous parent is kept so the fixup can remove this entity from that
                    // parent's `avia_4` collection.
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    // The fixup runs before the notification, so listeners already see the updated
                    // key and collections.
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        [DataMemberAttribute()]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    // Same steps as `ALO1`: remember the old `Prinad`, swap, fix up, then notify.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMemberAttribute()]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    // Same steps for `Ter1`, with `FixupTer1` keeping `ter` and `Ter1.avia_4`
                    // aligned.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
    
        #endregion

        #region PropertyChange Notification
        /// <summary>
        /// This method is called by the set accessor of each property.  It marks the object as modified and raises the property changed event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // An Added object stays Added and a Deleted one stays Deleted; any other state,
            // Unchanged included, becomes Modified. The state is updated even when nobody is
            // subscribed to the event.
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
        /// This method is called by the set accessor of each navigation property.  It raises the property changed event for the navigation property.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Unlike scalar changes, this leaves the tracker state alone; the fixup methods record
            // navigation changes as original values instead.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers reach it only through an
        /// `INotifyPropertyChanged` reference; the private event below holds the handlers.
        /// </summary>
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

        #region ChangeTracking
    
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first read and immediately wired to
                // `HandleObjectStateChanging`. Reading `ChangeTracker` therefore never returns
                // null, even after null has been assigned to it.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
    		set
    		{
    			// The handler is detached from the outgoing tracker, so a replaced tracker moving
    			// to Deleted can no longer clear this object's navigations.
    			if( _changeTracker != null )
    			{
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
    			}
                _changeTracker = value;
                if( _changeTracker != null )
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
    		}
        }
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted reacts here. Clearing the navigations detaches this
            // entity from every related `avia_4` collection through the fixups.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion

        /// <summary>
        /// This flag is set and cleared only by the two serialization callbacks below; the foreign
        /// key setters and all three fixups read it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is enabled once the object graph is fully read, so later edits are tracked.
            // If no tracker came from the stream, the getter creates one here.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter and fixup, so this entity leaves each related
        /// collection. The string foreign keys keep their values, because the fixups only write
        /// keys when the navigation is non-null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Prinad = null;
            Ter1 = null;
        }
        
        #region Association Fixup
    
        private void FixupALO1(ALO previousValue)
        {
            // During deserialization no collections are edited and no original values are
            // recorded; the data from the stream is taken as it is.
            if (IsDeserializing)
            {
                return;
            }

            // The `Contains` check removes this entity only from a collection that actually holds
            // it.
            if (previousValue != null && previousValue.avia_4.Contains(this))
            {
                previousValue.avia_4.Remove(this);
            }
    
            if (ALO1 != null)
            {
                // Adding only when absent keeps the parent's collection free of duplicates, even
                // if the collection itself calls back into this setter.
                if (!ALO1.avia_4.Contains(this))
                {
                    ALO1.avia_4.Add(this);
                }
                // The foreign key is synced through its setter. For example, assigning an `ALO1`
                // with id "X" while `alo` is "Y" sets `alo` to "X"; the setter's mismatch check
                // then sees equal ids and keeps the navigation.
                if (alo != ALO1.id)
                {
                    alo = ALO1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The `==` here compares references. If the new parent is the one already stored
                // as original, the change is treated as undone and the entry is removed. For
                // example, going A to B records A, and going back from B to A removes the entry;
                // otherwise `previousValue` is passed to `RecordOriginalValue`.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached parent that is not yet tracking has `StartTracking` called on
                // it, so its own later edits are tracked as well.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        private void FixupPrinad(Prinad previousValue)
        {
            // Same fixup sequence as `FixupALO1`, applied to `Prinad`, its `avia_4` collection and
            // the `pri_kpri` key.
            if (IsDeserializing)
            {
                return;
            }

            // This entity is removed from the old `Prinad`'s collection only if it is present
            // there.
            if (previousValue != null && previousValue.avia_4.Contains(this))
            {
                previousValue.avia_4.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.avia_4.Contains(this))
                {
                    Prinad.avia_4.Add(this);
                }
                // Writing `pri_kpri` here records the old key through its setter, and keeps
                // `Prinad` because the ids now match.
                if (pri_kpri != Prinad.id)
                {
                    pri_kpri = Prinad.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The original-value entry is removed when `Prinad` returns to its recorded
                // original; otherwise the previous `Prinad` is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // `StartTracking` is called on a newly attached `Prinad` that is not already
                // tracking.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue)
        {
            // Same fixup sequence for `Ter1`, its `avia_4` collection and the `ter` key; nothing
            // is done while deserializing.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_4.Contains(this))
            {
                previousValue.avia_4.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_4.Contains(this))
                {
                    Ter1.avia_4.Add(this);
                }
                // Assigning `ter` through its setter records the old key; the navigation survives
                // because `Ter1.id` now equals the new value.
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A return to the recorded original `Ter1` clears its original entry; any other
                // change records the previous `Ter1`.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // `StartTracking` is called on a newly linked `Ter1` that is not tracking yet.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    
    }
}
