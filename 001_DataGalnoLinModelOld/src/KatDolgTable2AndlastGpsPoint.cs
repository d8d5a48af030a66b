/*
 * Two data-contract entity classes track their own changes and keep both ends of their
 * relationships in step. Every property setter compares the new value with the stored one, writes
 * the field and raises PropertyChanged. Primitive changes also move the shared ObjectChangeTracker
 * to Modified, and key properties refuse changes once tracking is on. Assigning a navigation
 * reference or changing a child collection runs a Fixup method that updates the other side, copies
 * the parent's id into the foreign-key property and records originals and collection additions or
 * removals in the tracker. Serialization callbacks switch the fixups off while an object is being
 * deserialized and switch tracking on afterwards.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    #region Сущности
    
    /// <summary>
    /// Entity with a string key, two plain values (cod, name), Year, a parent reference KatDolg
    /// mirrored by id_KatDolg, and two child collections, Dolg and table_2, whose items point back
    /// through their KatDolgTable2 property. IsReference=true makes DataContractSerializer keep
    /// object identity, so the cycle between this object, its parent and its children serializes as
    /// shared references instead of recursing. The KnownType attributes let the serializer build
    /// the related types it meets inside the graph.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(KatDolg))]
    [KnownTypeAttribute(typeof(table_2))]
    [KnownTypeAttribute(typeof(Dolg))]
    public class KatDolgTable2 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примитивные свойства
    
        /// <summary>
        /// Key property; it may change only while tracking is off or while the object is still in
        /// the Added state.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // For example, once tracking is enabled, a loaded object in Unchanged or
                    // Modified state throws here, while a newly added one (Added) may still take a
                    // new id.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to key" +
                                " properties can only be made when the object is not being tracked or is in the Added state" +
                                ".");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private global::System.String _id;
    
        /// <summary>
        /// Foreign-key value that FixupKatDolg keeps equal to KatDolg.id whenever a parent is
        /// assigned.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.String id_KatDolg
        {
            get
            {
                return _id_KatDolg;
            }
            set
            {
                if (_id_KatDolg != value)
                {
                    // The old value is passed to the tracker before _id_KatDolg is overwritten a
                    // few lines below; after that write it would no longer be available.
                    ChangeTracker.RecordOriginalValue("id_KatDolg", _id_KatDolg);
                    if (!IsDeserializing)
                    {
                        // A key that no longer matches the loaded parent detaches it. With
                        // KatDolg.id = "A" and a new value "B", KatDolg becomes null, FixupKatDolg
                        // removes this object from the old parent's KatDolgTable2, and only then
                        // is "B" stored. Deserialization skips this step, so a key read after the
                        // reference cannot undo the reference.
                        if (this.KatDolg != null && this.KatDolg.id != value)
                        {
                            this.KatDolg = null;
                        }
                    }
                    _id_KatDolg = value;
                    OnPropertyChanged("id_KatDolg");
                }
            }
        }
        private global::System.String _id_KatDolg;
    
        /// <summary>
        /// Decimal equality ignores scale, so assigning 1.00m over 1.0m is not a change and raises
        /// no event.
        /// </summary>
        [DataMemberAttribute()]
        public global::System.Decimal cod
        {
            get
            {
                return _cod;
            }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private global::System.Decimal _cod;
    
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private global::System.String _name;
    
        [DataMemberAttribute()]
        public global::System.Decimal Year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private global::System.Decimal _year;

        #endregion

        #region Свойства навигации
    
        /// <summary>
        /// The collection is created on first read and FixupDolg is attached at once, so every
        /// later add or remove updates the child's back-reference and the tracker.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Dolg> Dolg
        {
            get
            {
                if ((_dolg == null))
                {
                    _dolg = new TrackableCollection<Dolg>();
                    _dolg.CollectionChanged += FixupDolg;
                }
                return _dolg;
            }
            set
            {
                if (!ReferenceEquals(_dolg, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off,
                    // because the tracker records per-item additions and removals, not a swap.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one so that changes
                    // to the discarded collection no longer touch this object. FixupDolg runs only
                    // from CollectionChanged, so this setter does not fix up items already in the
                    // assigned collection.
                    if ((_dolg != null))
                    {
                        _dolg.CollectionChanged -= FixupDolg;
                    }
                    _dolg = value;
                    if ((_dolg != null))
                    {
                        _dolg.CollectionChanged += FixupDolg;
                    }
                    OnNavigationPropertyChanged("Dolg");
                }
            }
        }
        private TrackableCollection<Dolg> _dolg;
    
        /// <summary>
        /// Parent reference; setting it also keeps the parent's KatDolgTable2 collection and
        /// id_KatDolg consistent through FixupKatDolg.
        /// </summary>
        [DataMemberAttribute()]
        public KatDolg KatDolg
        {
            get
            {
                return _katDolg;
            }
            set
            {
                if (!ReferenceEquals(_katDolg, value))
                {
                    // The field is written before FixupKatDolg runs because the fixup reads
                    // this.KatDolg as the new parent and receives the old one as previousValue.
                    var previousValue = _katDolg;
                    _katDolg = value;
                    FixupKatDolg(previousValue);
                    OnNavigationPropertyChanged("KatDolg");
                }
            }
        }
        private KatDolg _katDolg;
    
        [DataMemberAttribute()]
        public TrackableCollection<table_2> table_2
        {
            get
            {
                if ((_table_2 == null))
                {
                    _table_2 = new TrackableCollection<table_2>();
                    _table_2.CollectionChanged += Fixuptable_2;
                }
                return _table_2;
            }
            set
            {
                if (!ReferenceEquals(_table_2, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((_table_2 != null))
                    {
                        _table_2.CollectionChanged -= Fixuptable_2;
                    }
                    _table_2 = value;
                    if ((_table_2 != null))
                    {
                        _table_2.CollectionChanged += Fixuptable_2;
                    }
                    OnNavigationPropertyChanged("table_2");
                }
            }
        }
        private TrackableCollection<table_2> _table_2;

        #endregion

        #region ChangeTracking
    
        #region Отслеживание реагирования на изменения

        /// <summary>
        /// Вызывается при запуске в методе задано примитивное свойство.
        /// </summary>
        /// <param name="propertyName">Имя свойства, значение которого было изменено.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged moves to Modified, while Added and Deleted keep their state, so a new
            // object is still inserted and a deleted one still deleted no matter which fields
            // changed afterwards.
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
        /// Вызывается при запуске функции OnNavigationPropertyChanged.
        /// </summary>
        /// <param name="propertyName">Имя свойства, значение которого было изменено.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Unlike OnPropertyChanged it leaves the object state alone; reference and collection
            // changes go to the tracker through OriginalValues and the collection records in the
            // fixup methods instead.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Возникает при изменении значения свойства.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                // The public event is implemented explicitly and forwards to the private
                // _propertyChanged, so subscribers have to go through the INotifyPropertyChanged
                // interface.
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion

        #region IObjectWithChangeTracker
    
        /// <summary>
        /// Объект отслеживания изменений для этого объекта.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created on first use, so ChangeTracker is never null when read; the
                // state-change handler is wired at the same time so a move to Deleted always
                // clears the navigation properties.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers (for example when the serializer assigns the deserialized one)
                // moves the handler so only the current tracker can trigger
                // ClearNavigationProperties.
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
    
        /// <summary>
        /// Очищает свойства навигации, когда объект переходит в состояние Deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted reacts; other states leave the relationships as they
            // are.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region OnDeserialized Handling

        /// <summary>
        /// Для отличия этой переменной используется свойство во время десериализации, чтобы результатом не было обращение к функциям FixUp и OnNavigationPropertyChanged. Значение true означает, что она должна быть десериализована.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Устанавливается перед десериализацией.
        /// </summary>
        [OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // From here until OnDeserializedMethod runs, the Fixup methods and the key-mismatch
            // check in id_KatDolg are skipped, so members can be assigned in any order without
            // clearing or rewriting one another.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Сбрасывается после десериализации.
        /// </summary>
        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after the object has been read, so edits made after
            // deserialization are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
    
        #region ClearNavigationProperties
    
        /// <summary>
        /// Очищает значения свойств навигации, используемые в отношениях, чтобы активировать их правильное удаление. Используется при удалении объекта в объекте ObjectStateManager.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Detaching goes through the property getters and setters rather than the fields: the
            // collections are created if still null before Clear, and setting KatDolg to null runs
            // FixupKatDolg, which removes this object from the parent's KatDolgTable2.
            this.Dolg.Clear();
            this.KatDolg = null;
            this.table_2.Clear();
        }
        #endregion

        #endregion
    
        #region Исправление связей
    
        /// <summary>
        /// Исправляет свойство обратной ссылки для типов, используемых в отношениях между родителем/потомком.
        /// </summary>
        private void FixupKatDolg(KatDolg previousValue)
        {
            // While deserializing, the graph arrives already consistent, so no back-references or
            // originals are touched.
            if (IsDeserializing)
            {
                return;
            }
            // Leaving the old parent first means the object never sits in two parents'
            // KatDolgTable2 collections at once.
            if ((previousValue != null && previousValue.KatDolgTable2.Contains(this)))
            {
                previousValue.KatDolgTable2.Remove(this);
            }
            if ((this.KatDolg != null))
            {
                // The Contains check keeps a single entry per child in the parent's collection.
                if ((this.KatDolg.KatDolgTable2.Contains(this) == false))
                {
                    this.KatDolg.KatDolgTable2.Add(this);
                }
                // The key is copied only when a parent is assigned; there is no else branch, so
                // setting KatDolg to null leaves id_KatDolg at its previous value.
                id_KatDolg = this.KatDolg.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the new reference, the change has been undone and
                // the entry is dropped. For example, changing A to B stores A; changing B back to
                // A finds A stored, matches the current value, and removes the record. Any other
                // change passes previousValue to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("KatDolg")
                        && (ChangeTracker.OriginalValues["KatDolg"] == this.KatDolg))
                {
                    ChangeTracker.OriginalValues.Remove("KatDolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("KatDolg", previousValue);
                }
                // A new parent that is not tracked yet starts tracking so edits across the graph
                // are recorded together.
                if (this.KatDolg != null && !this.KatDolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.KatDolg.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Исправляет свойство обратной ссылки, заданное типами, используемыми в отношениях между родителем/потомком.
        /// </summary>
        private void FixupDolg(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                // Each added Dolg gets this object as its KatDolgTable2, and while tracking is on
                // the addition is recorded under "Dolg" after the child itself is brought under
                // tracking.
                foreach (Dolg item in e.NewItems)
                {
                    item.KatDolgTable2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Dolg", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (Dolg item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here; a child that
                    // another KatDolgTable2 has already claimed keeps its new parent.
                    if (ReferenceEquals(item.KatDolgTable2, this))
                    {
                        item.KatDolgTable2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Dolg", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Исправляет свойство обратной ссылки, заданное типами, используемыми в отношениях между родителем/потомком.
        /// </summary>
        private void Fixuptable_2(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same steps as FixupDolg, applied to table_2 items and recorded under the "table_2"
            // name.
            if (IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (table_2 item in e.NewItems)
                {
                    item.KatDolgTable2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_2", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (table_2 item in e.OldItems)
                {
                    if (ReferenceEquals(item.KatDolgTable2, this))
                    {
                        item.KatDolgTable2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_2", item);
                    }
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// Entity with a string key, one parent reference C_Abonent mirrored by cAbonentID, and a set
    /// of nullable values, each of which goes through OnPropertyChanged. IsReference=true and the
    /// KnownType attribute let DataContractSerializer carry the link to C_Abonent, whose
    /// lastGpsPoint collection points back here, as a shared reference.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(C_Abonent))]
    public class lastGpsPoint : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примитивные свойства
    
        [DataMemberAttribute()]
        public global::System.String id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // Same rule as KatDolgTable2.id: with tracking on, only an object in Added
                    // state may change its key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to key" +
                                " properties can only be made when the object is not being tracked or is in the Added state" +
                                ".");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private global::System.String _id;
    
        [DataMemberAttribute()]
        public global::System.String cAbonentID
        {
            get
            {
                return _cAbonentID;
            }
            set
            {
                if (_cAbonentID != value)
                {
                    // Trace of a key change while C_Abonent.id is "A" and the value is "B":
                    // C_Abonent is set to null, FixupC_Abonent removes this object from the old
                    // parent and, because skipKeys is false there, assigns null to cAbonentID
                    // through this same setter. Back here the outer call then stores "B", so the
                    // final key is "B" and the reference is null.
                    ChangeTracker.RecordOriginalValue("cAbonentID", _cAbonentID);
                    if (!IsDeserializing)
                    {
                        if (this.C_Abonent != null && this.C_Abonent.id != value)
                        {
                            this.C_Abonent = null;
                        }
                    }
                    _cAbonentID = value;
                    OnPropertyChanged("cAbonentID");
                }
            }
        }
        private global::System.String _cAbonentID;
    
        /// <summary>
        /// Comparison of Nullable values treats null and null as equal, and null against any value
        /// as a change. Because NaN never equals NaN, assigning double.NaN over NaN counts as a
        /// change every time.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<global::System.Double> nLat
        {
            get
            {
                return _nLat;
            }
            set
            {
                if (_nLat != value)
                {
                    _nLat = value;
                    OnPropertyChanged("nLat");
                }
            }
        }
        private Nullable<global::System.Double> _nLat;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Double> nLon
        {
            get
            {
                return _nLon;
            }
            set
            {
                if (_nLon != value)
                {
                    _nLon = value;
                    OnPropertyChanged("nLon");
                }
            }
        }
        private Nullable<global::System.Double> _nLon;
    
        /// <summary>
        /// Nullable Int16; null is a valid stored value and is compared the same way as in the
        /// other nullable setters.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<global::System.Int16> nAlt
        {
            get
            {
                return _nAlt;
            }
            set
            {
                if (_nAlt != value)
                {
                    _nAlt = value;
                    OnPropertyChanged("nAlt");
                }
            }
        }
        private Nullable<global::System.Int16> _nAlt;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> dDate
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
        private Nullable<global::System.DateTime> _dDate;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> nDirection
        {
            get
            {
                return _nDirection;
            }
            set
            {
                if (_nDirection != value)
                {
                    _nDirection = value;
                    OnPropertyChanged("nDirection");
                }
            }
        }
        private Nullable<global::System.Decimal> _nDirection;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> nSpeed
        {
            get
            {
                return _nSpeed;
            }
            set
            {
                if (_nSpeed != value)
                {
                    _nSpeed = value;
                    OnPropertyChanged("nSpeed");
                }
            }
        }
        private Nullable<global::System.Decimal> _nSpeed;
    
        /// <summary>
        /// Nullable byte, limited to 0 to 255 by its type.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<global::System.Byte> nGpsSat
        {
            get
            {
                return _nGpsSat;
            }
            set
            {
                if (_nGpsSat != value)
                {
                    _nGpsSat = value;
                    OnPropertyChanged("nGpsSat");
                }
            }
        }
        private Nullable<global::System.Byte> _nGpsSat;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> lGpsAct
        {
            get
            {
                return _lGpsAct;
            }
            set
            {
                if (_lGpsAct != value)
                {
                    _lGpsAct = value;
                    OnPropertyChanged("lGpsAct");
                }
            }
        }
        private Nullable<global::System.Boolean> _lGpsAct;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> nVoltBort
        {
            get
            {
                return _nVoltBort;
            }
            set
            {
                if (_nVoltBort != value)
                {
                    _nVoltBort = value;
                    OnPropertyChanged("nVoltBort");
                }
            }
        }
        private Nullable<global::System.Decimal> _nVoltBort;
    
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> nVoltAccum
        {
            get
            {
                return _nVoltAccum;
            }
            set
            {
                if (_nVoltAccum != value)
                {
                    _nVoltAccum = value;
                    OnPropertyChanged("nVoltAccum");
                }
            }
        }
        private Nullable<global::System.Decimal> _nVoltAccum;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> dEdit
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
        private Nullable<global::System.DateTime> _dEdit;
    
        [DataMemberAttribute()]
        public global::System.String cExtraData
        {
            get
            {
                return _cExtraData;
            }
            set
            {
                if (_cExtraData != value)
                {
                    _cExtraData = value;
                    OnPropertyChanged("cExtraData");
                }
            }
        }
        private global::System.String _cExtraData;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> dGpsDate
        {
            get
            {
                return _dGpsDate;
            }
            set
            {
                if (_dGpsDate != value)
                {
                    _dGpsDate = value;
                    OnPropertyChanged("dGpsDate");
                }
            }
        }
        private Nullable<global::System.DateTime> _dGpsDate;

        #endregion

        #region Свойства навигации
    
        /// <summary>
        /// Parent reference; assigning it runs FixupC_Abonent, which updates the parent's
        /// lastGpsPoint collection and cAbonentID.
        /// </summary>
        [DataMemberAttribute()]
        public C_Abonent C_Abonent
        {
            get
            {
                return _c_Abonent;
            }
            set
            {
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    // skipKeys keeps its default of false here, so clearing the reference also
                    // clears cAbonentID.
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;

        #endregion

        #region ChangeTracking
    
        #region Отслеживание реагирования на изменения

        /// <summary>
        /// Вызывается при запуске в методе задано примитивное свойство.
        /// </summary>
        /// <param name="propertyName">Имя свойства, значение которого было изменено.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Same state rule as in KatDolgTable2: Unchanged becomes Modified, and Added or
            // Deleted are kept.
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
        /// Вызывается при запуске функции OnNavigationPropertyChanged.
        /// </summary>
        /// <param name="propertyName">Имя свойства, значение которого было изменено.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Возникает при изменении значения свойства.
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

        #region IObjectWithChangeTracker
    
        /// <summary>
        /// Объект отслеживания изменений для этого объекта.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    // Created lazily with the Deleted handler attached, as in KatDolgTable2.
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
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
    
        /// <summary>
        /// Очищает свойства навигации, когда объект переходит в состояние Deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Moving to Deleted detaches this object from its parent through
            // ClearNavigationProperties.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region OnDeserialized Handling

        /// <summary>
        /// Для отличия этой переменной используется свойство во время десериализации, чтобы результатом не было обращение к функциям FixUp и OnNavigationPropertyChanged. Значение true означает, что она должна быть десериализована.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Устанавливается перед десериализацией.
        /// </summary>
        [OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Сбрасывается после десериализации.
        /// </summary>
        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts once deserialization has finished, so later edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
    
        #region ClearNavigationProperties
    
        /// <summary>
        /// Очищает значения свойств навигации, используемые в отношениях, чтобы активировать их правильное удаление. Используется при удалении объекта в объекте ObjectStateManager.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Assigning null through the property runs FixupC_Abonent, which removes this object
            // from the parent's lastGpsPoint and sets cAbonentID to null.
            this.C_Abonent = null;
        }
        #endregion

        #endregion
    
        #region Исправление связей
    
        /// <summary>
        /// Исправляет свойство обратной ссылки для типов, используемых в отношениях между родителем/потомком.
        /// </summary>
        /// <param name="skipKeys">Если задано значение true, внешний ключ не сбрасывается, когда связь удалена.</param>
        private void FixupC_Abonent(C_Abonent previousValue, bool skipKeys = false)
        {
            // Nothing is fixed up during deserialization; the key and reference arrive already
            // matching.
            if (IsDeserializing)
            {
                return;
            }
            if ((previousValue != null && previousValue.lastGpsPoint.Contains(this)))
            {
                previousValue.lastGpsPoint.Remove(this);
            }
            if ((this.C_Abonent != null))
            {
                if ((this.C_Abonent.lastGpsPoint.Contains(this) == false))
                {
                    this.C_Abonent.lastGpsPoint.Add(this);
                }
                // Setting C_Abonent to a parent with id "A" copies "A" into cAbonentID; the
                // cAbonentID setter then finds C_Abonent.id equal to the value and keeps the
                // reference.
                cAbonentID = this.C_Abonent.id;
            }
            else if (!skipKeys)
            {
                // With no parent and skipKeys false the foreign key is cleared, so key and
                // reference both show no link.
                cAbonentID = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Works as in FixupKatDolg: returning to the recorded original reference drops the
                // entry, and any other change passes previousValue to the tracker.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                        && (ChangeTracker.OriginalValues["C_Abonent"] == this.C_Abonent))
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                // A new parent without tracking is brought under tracking so changes on both sides
                // are recorded.
                if (this.C_Abonent != null && !this.C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_Abonent.StartTracking();
                }
            }
        }

        #endregion

    }

    #endregion

}
