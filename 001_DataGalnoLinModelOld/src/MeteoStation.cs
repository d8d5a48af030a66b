/*
 * Holds one station record whose scalar fields and links to an ALO, a Ter and collections of Meteo
 * and MeteoLocal objects report edits to an ObjectChangeTracker and raise PropertyChanged. Scalar
 * setters go through OnPropertyChanged, which marks the tracker Modified. The ALO and Ter setters
 * call FixupALO or FixupTer, which keep the other side's MeteoStation collection and the matching
 * id_alo or id_ter key in step. Collection changes reach FixupMeteo and FixupMeteoLocal through
 * CollectionChanged handlers. While DataContract deserialization runs, IsDeserializing turns the
 * fixups off, and when it ends tracking is switched on; a move of the tracker to Deleted clears
 * the links through ClearNavigationProperties.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the DataContract serializer keep object identity, so a station
    /// reached from an ALO, a Ter and the back-references of its Meteo items is written once rather
    /// than looping; the KnownType entries let those related types appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteoLocal))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Meteo))]
    public class MeteoStation: IObjectWithChangeTracker, INotifyPropertyChanged
    {
    	#region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Key guard: once the object is tracked and not Added, any different value throws
                // before the field changes, so a failed set leaves the old id; setting the same
                // value never reaches the check.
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
        public string id_ter
        {
            get { return _id_ter; }
            set
            {
                if (_id_ter != value)
                {
                    // The old key is handed to the tracker before anything else changes.
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    if (!IsDeserializing)
                    {
                        // Worked case: Ter is loaded with id "T1" and "T2" is assigned here, so
                        // Ter = null runs FixupTer, which sets id_ter to null through this same
                        // setter; control then returns and the next line stores "T2", so the key
                        // wins and the stale reference is dropped. When Ter.id already equals the
                        // value, as when FixupTer assigns the key, Ter is kept. Skipped while
                        // deserializing so restored members do not undo each other.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        [DataMember]
        public string id_alo
        {
            get { return _id_alo; }
            set
            {
                if (_id_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("id_alo", _id_alo);
                    if (!IsDeserializing)
                    {
                        // Same rule as id_ter: a key that no longer matches ALO.id drops the ALO
                        // reference, whose fixup briefly sets id_alo to null before the assignment
                        // below stores the new key.
                        if (ALO != null && ALO.id != value)
                        {
                            ALO = null;
                        }
                    }
                    _id_alo = value;
                    OnPropertyChanged("id_alo");
                }
            }
        }
        private string _id_alo;
    
        [DataMember]
        public decimal nCod
        {
            get { return _nCod; }
            set
            {
                // Pattern for the remaining scalar fields: the equality test keeps a repeated set
                // of the same value from raising an event or changing the tracker state.
                if (_nCod != value)
                {
                    _nCod = value;
                    OnPropertyChanged("nCod");
                }
            }
        }
        private decimal _nCod;
    
        [DataMember]
        public string cName
        {
            get { return _cName; }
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
        public Nullable<decimal> year
        {
            get { return _year; }
            set
            {
                // Lifted != treats null and a value as different, so null to 5 or 5 to null counts
                // as a change, while null to null does not.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;
    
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
    
        [DataMember]
        public Nullable<double> fShirota
        {
            get { return _fShirota; }
            set
            {
                if (_fShirota != value)
                {
                    _fShirota = value;
                    OnPropertyChanged("fShirota");
                }
            }
        }
        private Nullable<double> _fShirota;
    
        [DataMember]
        public Nullable<double> fDolgota
        {
            get { return _fDolgota; }
            set
            {
                if (_fDolgota != value)
                {
                    _fDolgota = value;
                    OnPropertyChanged("fDolgota");
                }
            }
        }
        private Nullable<double> _fDolgota;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                // Reference equality decides whether anything changed, so assigning a different
                // instance that merely looks equal still runs the fixup.
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    // FixupALO runs after the field is stored because it reads ALO for the new
                    // side and receives the old one as previousValue. Only the navigation event is
                    // raised here; the Modified state comes from the id_alo assignment inside the
                    // fixup.
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        [DataMember]
        public TrackableCollection<Meteo> Meteo
        {
            get
            {
                // Created on first read and hooked to FixupMeteo, so later additions and removals
                // on the returned collection reach the fixup.
                if (_meteo == null)
                {
                    _meteo = new TrackableCollection<Meteo>();
                    _meteo.CollectionChanged += FixupMeteo;
                }
                return _meteo;
            }
            set
            {
                if (!ReferenceEquals(_meteo, value))
                {
                    // Replacing the whole collection is refused while tracking is on; the swap
                    // below moves handlers but records no additions or removals.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // Handlers leave the old collection and its items before the swap, so old
                    // items stop receiving this tracker's cascade-delete notifications; the new
                    // items are subscribed below without their MeteoStation back-reference being
                    // set.
                    if (_meteo != null)
                    {
                        _meteo.CollectionChanged -= FixupMeteo;
                        foreach (var item in _meteo)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _meteo = value;
                    if (_meteo != null)
                    {
                        _meteo.CollectionChanged += FixupMeteo;
                        foreach (var item in _meteo)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Meteo");
                }
            }
        }
        private TrackableCollection<Meteo> _meteo;
    
        [DataMember]
        public TrackableCollection<MeteoLocal> MeteoLocal
        {
            get
            {
                if (_meteoLocal == null)
                {
                    _meteoLocal = new TrackableCollection<MeteoLocal>();
                    _meteoLocal.CollectionChanged += FixupMeteoLocal;
                }
                return _meteoLocal;
            }
            set
            {
                // Same replacement rules as Meteo, applied to the MeteoLocal collection and
                // FixupMeteoLocal.
                if (!ReferenceEquals(_meteoLocal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_meteoLocal != null)
                    {
                        _meteoLocal.CollectionChanged -= FixupMeteoLocal;
                        foreach (var item in _meteoLocal)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _meteoLocal = value;
                    if (_meteoLocal != null)
                    {
                        _meteoLocal.CollectionChanged += FixupMeteoLocal;
                        foreach (var item in _meteoLocal)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("MeteoLocal");
                }
            }
        }
        private TrackableCollection<MeteoLocal> _meteoLocal;
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                // Mirrors ALO: FixupTer moves this station between the two Ter objects'
                // MeteoStation collections and copies Ter.id into id_ter.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar change turns every state other than Added and Deleted into Modified, so a
            // new or deleted object is not turned into an update; the state is set without
            // checking ChangeTrackingEnabled.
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
            // Reference and collection changes only notify listeners; their tracking is recorded
            // by the fixup methods instead.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation: listeners subscribe through INotifyPropertyChanged, and both
        /// raise methods invoke the private event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        	{ add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily and subscribed to HandleObjectStateChanging, so reading
                // ChangeTracker never returns null; the key guards and OnPropertyChanged read it
                // without null checks.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The delete handler moves from the old tracker to the new one, so only the
                // current tracker can clear this object's links; null is accepted and the getter
                // then creates a fresh tracker.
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
            // Only a change to Deleted reacts, detaching this station from ALO, Ter and both child
            // collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        protected bool IsDeserializing { get; private set; }
        
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set when the serializer starts restoring this object, so setters and fixups skip
            // cross-object repair while the graph is partial.
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After the graph is restored the object starts tracking, so later edits on a
            // deserialized station are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // ALO = null goes through FixupALO, which removes this station from that ALO's
            // collection and clears id_alo; Ter = null does the same for Ter and id_ter.
            ALO = null;
            Meteo.Clear();
            MeteoLocal.Clear();
            Ter = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            // Returning early during deserialization leaves both sides as the serializer restored
            // them.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep this station from being removed or added twice when the
            // ALO's collection already reflects the change.
            if (previousValue != null && previousValue.MeteoStation.Contains(this))
            {
                previousValue.MeteoStation.Remove(this);
            }
    
            if (ALO != null)
            {
                if (!ALO.MeteoStation.Contains(this))
                {
                    ALO.MeteoStation.Add(this);
                }
                // Copying the key keeps id_alo equal to ALO.id; since the id_alo setter then sees
                // a matching ALO, it does not clear the reference again.
                id_alo = ALO.id;
            }
            else if (!skipKeys)
            {
                // With skipKeys false, the default every call in this file uses, removing the ALO
                // also nulls the foreign key.
                id_alo = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Worked case: ALO goes from A to B with no entry stored, so A is recorded as the
                // original; going back to A finds an entry equal to the current ALO when it holds
                // A, and removes it, so the link no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A newly linked ALO starts tracking so both ends of the link record changes.
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        private void FixupTer(Ter previousValue, bool skipKeys = false)
        {
            // Same steps as FixupALO for the Ter side: skip while deserializing, move this station
            // between the old and new Ter collections, copy or clear id_ter, then drop or record
            // the "Ter" original value.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MeteoStation.Contains(this))
            {
                previousValue.MeteoStation.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.MeteoStation.Contains(this))
                {
                    Ter.MeteoStation.Add(this);
                }
                id_ter = Ter.id;
            }
            else if (!skipKeys)
            {
                id_ter = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        private void FixupMeteo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Meteo item in e.NewItems)
                {
                    // Each added item is pointed back at this station; only while this station
                    // tracks is the item made to track and the addition recorded under "Meteo".
                    item.MeteoStation = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Meteo", item);
                    }
                    // The cascade-delete subscription is made whether or not tracking is on, and
                    // is removed below when the item leaves the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
               }
            }
    
            if (e.OldItems != null)
            {
                foreach (Meteo item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another station keeps its new owner.
                    if (ReferenceEquals(item.MeteoStation, this))
                    {
                        item.MeteoStation = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Meteo", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupMeteoLocal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MeteoLocal item in e.NewItems)
                {
                    // Same handling as FixupMeteo for MeteoLocal items, with additions and
                    // removals recorded under "MeteoLocal".
                    item.MeteoStation = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MeteoLocal", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
               }
            }
    
            if (e.OldItems != null)
            {
                foreach (MeteoLocal item in e.OldItems)
                {
                    if (ReferenceEquals(item.MeteoStation, this))
                    {
                        item.MeteoStation = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteoLocal", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        #endregion
    }
}
