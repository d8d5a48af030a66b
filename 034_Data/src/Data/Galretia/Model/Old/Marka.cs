/*
 * Holds a Marka record as a self-tracking entity that can be serialized as a data contract. It has
 * two child collections, StavkaNalet and AvailabilityAircraft, and two references: AircraftKind,
 * and Parent, which is itself a Marka. Each reference is mirrored by a key property,
 * AircraftKindId or id_Parent. Setting a reference runs a Fixup method that copies its key and
 * records the old reference in the tracker, and setting a key to a value the reference does not
 * carry drops the reference. Collection fixups set each child's Marka back-reference and record
 * additions and removals. Scalar setters mark the tracker Modified, a move to Deleted clears every
 * navigation, and deserialization suppresses fixups and enables tracking at its end.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(Marka))]
    [KnownType(typeof(StavkaNalet))]
    [KnownType(typeof(AvailabilityAircraft))]
    [KnownType(typeof(AircraftKind))]
    [KnownType(typeof(Marka))]
    public class Marka: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id_marka;
        private string _marka1;
        private string _gruppa;
        private Nullable<decimal> _act;
        private decimal _markaCode;
        private Nullable<byte> _class;
        private Nullable<decimal> _speed;
        private Nullable<decimal> _fuelConsumption;
        private Nullable<decimal> _fuelCapacity;
        private Nullable<decimal> _airstripLenght;
        private Nullable<byte> _aeroTimeShift;
        private System.DateTime _dateModify;
        /// <summary>
        /// Foreign key mirrored by _aircraftKind; the AircraftKindId setter and FixupAircraftKind
        /// keep the two consistent.
        /// </summary>
        private Guid _aircraftKindId;
        /// <summary>
        /// Foreign key mirrored by _parent; the id_Parent setter and FixupParent keep the two
        /// consistent.
        /// </summary>
        private string _id_Parent;
        private bool _isFederal;
        /// <summary>
        /// Both collections are created lazily by their getters, which hook the matching fixup
        /// handler at the same time.
        /// </summary>
        private TrackableCollection<StavkaNalet> _stavkaNalet;
        private TrackableCollection<AvailabilityAircraft> _availabilityAircraft;
        private AircraftKind _aircraftKind;
        private Marka _parent;
    
        /// <summary>
        /// Ключ. Идентификатор записи
        /// </summary>
    	[DataMember]
    	public string id_marka
        {
    		get
            { 
    			return _id_marka; 
    		}
            set
            {
                if (_id_marka != value)
                {
                    // Key guard: while tracking is on, id_marka may only change in the Added
                    // state; otherwise an InvalidOperationException is thrown before anything is
                    // stored.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id_marka' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id_marka = value;
                    OnPropertyChanged("id_marka");
                }
            }
        }
    
        /// <summary>
        /// Название модели воздушных судоу
        /// </summary>
    	[DataMember]
    	public string Marka1
        {
    		get
            { 
    			return _marka1; 
    		}
            set
            {
                if (_marka1 != value)
                {
                    _marka1 = value;
                    OnPropertyChanged("Marka1");
                }
            }
        }
    
        /// <summary>
        /// Группа пользователей модели
        /// </summary>
    	[DataMember]
    	public string gruppa
        {
    		get
            { 
    			return _gruppa; 
    		}
            set
            {
                if (_gruppa != value)
                {
                    _gruppa = value;
                    OnPropertyChanged("gruppa");
                }
            }
        }
    
    	[DataMember]
    	public Nullable<decimal> act
        {
    		get
            { 
    			return _act; 
    		}
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
    
        /// <summary>
        /// Код марки ВС
        /// </summary>
    	[DataMember]
    	public decimal MarkaCode
        {
    		get
            { 
    			return _markaCode; 
    		}
            set
            {
                if (_markaCode != value)
                {
                    _markaCode = value;
                    OnPropertyChanged("MarkaCode");
                }
            }
        }
    
        /// <summary>
        /// Класс ВС
        /// </summary>
    	[DataMember]
    	public Nullable<byte> Class
        {
    		get
            { 
    			return _class; 
    		}
            set
            {
                if (_class != value)
                {
                    _class = value;
                    OnPropertyChanged("Class");
                }
            }
        }
    
        /// <summary>
        /// Скорость км/ч
        /// </summary>
    	[DataMember]
    	public Nullable<decimal> Speed
        {
    		get
            { 
    			return _speed; 
    		}
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    OnPropertyChanged("Speed");
                }
            }
        }
    
        /// <summary>
        /// Расход топлива
        /// </summary>
    	[DataMember]
    	public Nullable<decimal> FuelConsumption
        {
    		get
            { 
    			return _fuelConsumption; 
    		}
            set
            {
                if (_fuelConsumption != value)
                {
                    _fuelConsumption = value;
                    OnPropertyChanged("FuelConsumption");
                }
            }
        }
    
        /// <summary>
        /// Обьем топливных баков
        /// </summary>
    	[DataMember]
    	public Nullable<decimal> FuelCapacity
        {
    		get
            { 
    			return _fuelCapacity; 
    		}
            set
            {
                if (_fuelCapacity != value)
                {
                    _fuelCapacity = value;
                    OnPropertyChanged("FuelCapacity");
                }
            }
        }
    
        /// <summary>
        /// Длина взлетно-посадочной полосы
        /// </summary>
    	[DataMember]
    	public Nullable<decimal> AirstripLenght
        {
    		get
            { 
    			return _airstripLenght; 
    		}
            set
            {
                if (_airstripLenght != value)
                {
                    _airstripLenght = value;
                    OnPropertyChanged("AirstripLenght");
                }
            }
        }
    
        /// <summary>
        /// Сдвиг зоны привязки аэропорта
        /// </summary>
    	[DataMember]
    	public Nullable<byte> AeroTimeShift
        {
    		get
            { 
    			return _aeroTimeShift; 
    		}
            set
            {
                if (_aeroTimeShift != value)
                {
                    _aeroTimeShift = value;
                    OnPropertyChanged("AeroTimeShift");
                }
            }
        }
    
        /// <summary>
        /// Дата модификации
        /// </summary>
    	[DataMember]
    	public System.DateTime DateModify
        {
    		get
            { 
    			return _dateModify; 
    		}
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
    
        /// <summary>
        /// Тип воздушного судна
        /// </summary>
    	[DataMember]
    	public Guid AircraftKindId
        {
    		get
            { 
    			return _aircraftKindId; 
    		}
            set
            {
                if (_aircraftKindId != value)
                {
                    // The key being replaced is handed to the tracker before it is overwritten,
                    // both during and outside deserialization.
                    ChangeTracker.RecordOriginalValue("AircraftKindId", _aircraftKindId);
                    if (!IsDeserializing)
                    {
                        // Drops a reference that now disagrees with the key. When
                        // FixupAircraftKind writes the key, the reference already carries the same
                        // id, so it survives: assigning kind K sets AircraftKindId to
                        // K.AircraftKindId, and this check is false. The check is skipped while
                        // deserializing, when the reference may not be set yet.
                        if (AircraftKind != null && AircraftKind.AircraftKindId != value)
                        {
                            AircraftKind = null;
                        }
                    }
                    _aircraftKindId = value;
                    OnPropertyChanged("AircraftKindId");
                }
            }
        }

        /// <summary>
        /// Ключ. Главная марка
        /// </summary>
    	[DataMember]
    	public string id_Parent
        {
    		get
            { 
    			return _id_Parent; 
    		}
            set
            {
                if (_id_Parent != value)
                {
                    ChangeTracker.RecordOriginalValue("id_Parent", _id_Parent);
                    if (!IsDeserializing)
                    {
                        // Same rule for Parent: setting id_Parent to a value other than
                        // Parent.id_marka drops Parent. When FixupParent writes Parent's own key,
                        // the values match and Parent is kept.
                        if (Parent != null && Parent.id_marka != value)
                        {
                            Parent = null;
                        }
                    }
                    _id_Parent = value;
                    OnPropertyChanged("id_Parent");
                }
            }
        }
    
    	[DataMember]
    	public bool IsFederal
        {
    		get
            { 
    			return _isFederal; 
    		}
            set
            {
                if (_isFederal != value)
                {
                    _isFederal = value;
                    OnPropertyChanged("IsFederal");
                }
            }
        }

        /// <summary>
        /// Two Marka instances with the same non-null id_marka are equal; a non-Marka argument, a
        /// null key, or an object still being deserialized falls back to reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Marka;

            if (other == null || IsDeserializing) return base.Equals(obj);

            if (id_marka == null) return base.Equals(obj);

            return id_marka.Equals(other.id_marka);
        }

        /// <summary>
        /// Hashes id_marka so the result agrees with Equals; a null key hashes by reference.
        /// </summary>
        public override int GetHashCode()
        {
            if (id_marka == null)
                return base.GetHashCode();

            return id_marka.GetHashCode();
        }

    	[DataMember]
    	public TrackableCollection<StavkaNalet> StavkaNalet
        {
    	    get
    	    {
                if (_stavkaNalet == null)
                {
                    _stavkaNalet = new TrackableCollection<StavkaNalet>();
                    _stavkaNalet.CollectionChanged += FixupStavkaNalet;
                }
                return _stavkaNalet;
            }
            set
            {
                if (!ReferenceEquals(_stavkaNalet, value))
                {
                    // The collection may only be replaced while tracking is off. Otherwise the
                    // FixupStavkaNalet handler moves from the old collection to the new one, but
                    // items already in the new collection are not passed through the fixup.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_stavkaNalet != null)
                    {
                        _stavkaNalet.CollectionChanged -= FixupStavkaNalet;
                    }
                    _stavkaNalet = value;
                    if (_stavkaNalet != null)
                    {
                        _stavkaNalet.CollectionChanged += FixupStavkaNalet;
                    }
                    OnNavigationPropertyChanged("StavkaNalet");
                }
            }
        }
    
    	[DataMember]
    	public TrackableCollection<AvailabilityAircraft> AvailabilityAircraft
        {
    	    get
    	    {
                if (_availabilityAircraft == null)
                {
                    _availabilityAircraft = new TrackableCollection<AvailabilityAircraft>();
                    _availabilityAircraft.CollectionChanged += FixupAvailabilityAircraft;
                }
                return _availabilityAircraft;
            }
            set
            {
                if (!ReferenceEquals(_availabilityAircraft, value))
                {
                    // Same replacement rule as StavkaNalet: refused while tracking, and only the
                    // CollectionChanged handler is moved.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_availabilityAircraft != null)
                    {
                        _availabilityAircraft.CollectionChanged -= FixupAvailabilityAircraft;
                    }
                    _availabilityAircraft = value;
                    if (_availabilityAircraft != null)
                    {
                        _availabilityAircraft.CollectionChanged += FixupAvailabilityAircraft;
                    }
                    OnNavigationPropertyChanged("AvailabilityAircraft");
                }
            }
        }
    
    	[DataMember]
    	public AircraftKind AircraftKind
        {
    		get
            { 
    			return _aircraftKind; 
    		}
            set
            {
                // Reference comparison, so reassigning the same instance does nothing. The field
                // is written before FixupAircraftKind runs, so the fixup reads the new value
                // through the property and receives the old one as an argument.
                if (!ReferenceEquals(_aircraftKind, value))
                {
                    var previousValue = _aircraftKind;
                    _aircraftKind = value;
                    FixupAircraftKind(previousValue);
                    OnNavigationPropertyChanged("AircraftKind");
                }
            }
        }
    
    	[DataMember]
    	public Marka Parent
        {
    		get
            { 
    			return _parent; 
    		}
            set
            {
                // Same pattern as AircraftKind: store first, then FixupParent with the previous
                // value, then notify.
                if (!ReferenceEquals(_parent, value))
                {
                    var previousValue = _parent;
                    _parent = value;
                    FixupParent(previousValue);
                    OnNavigationPropertyChanged("Parent");
                }
            }
        }
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are kept, so scalar
            // edits never change a pending insert or delete into an update.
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
    	/// Raises PropertyChanged for a reference or collection change without altering the tracker
    	/// state.
    	/// </summary>
    	protected virtual void OnNavigationPropertyChanged(String propertyName)
    	{
    	    if (_propertyChanged != null)
    		{
    		    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}
    
        /// <summary>
        /// Explicitly implemented, so handlers can only be attached through an
        /// INotifyPropertyChanged reference.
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
        
        /// <summary>
        /// Тригер состояния объекта. Указывает должен ли объект следить за изменениями
        /// </summary>
    	[DataMember]
    	public ObjectChangeTracker ChangeTracker
        {
    		get
            {
                // Created on first access with HandleObjectStateChanging attached; any setter that
                // reads ChangeTracker can cause this creation.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the deletion handler to the incoming tracker so only its transitions to
                // Deleted clear the navigations.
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod; while set, the fixups
        /// return early, the key setters keep their references, and Equals uses reference identity.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Runs after IsDeserializing is reset, so the fixups and key checks are active again
            // by the time tracking starts.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Empties both collections and nulls both references. Because the reference setters
            // run their fixups, id_Parent becomes null, while AircraftKindId, a non-nullable Guid,
            // keeps its last value.
            StavkaNalet.Clear();
            AvailabilityAircraft.Clear();
            AircraftKind = null;
            Parent = null;
        }
        #endregion

        #region Association Fixup
    
        private void FixupAircraftKind(AircraftKind previousValue)
        {
            // During deserialization, keys and references are read separately, so no copying or
            // bookkeeping is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // Copies the kind's key into AircraftKindId. A null kind leaves AircraftKindId
            // unchanged, because there is no branch for that case here.
            if (AircraftKind != null)
            {
                AircraftKindId = AircraftKind.AircraftKindId;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original-value bookkeeping: if the recorded original is the same (by ==) as the
                // new reference, the change has been undone and the entry is removed; otherwise
                // the previous reference is recorded. E.g. switching from kind K1 to K2 records
                // K1, and switching back to K1 finds K1 recorded and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("AircraftKind")
                    && ChangeTracker.OriginalValues["AircraftKind"] == AircraftKind)
                {
                    ChangeTracker.OriginalValues.Remove("AircraftKind");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("AircraftKind", previousValue);
                }
                // A newly referenced kind is started too, so its own changes are tracked.
                if (AircraftKind != null && !AircraftKind.ChangeTracker.ChangeTrackingEnabled)
                {
                    AircraftKind.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// skipKeys, false by default, affects only the null case: when false, clearing Parent also
        /// clears id_Parent; when true, the key is left as it is.
        /// </summary>
        private void FixupParent(Marka previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Parent != null)
            {
                // Goes through the id_Parent setter, which keeps Parent because Parent.id_marka
                // equals the new value.
                id_Parent = Parent.id_marka;
            }
            else if (!skipKeys)
            {
                id_Parent = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo-aware bookkeeping as for AircraftKind, under the "Parent" key; a
                // parent that is not yet tracked is then started.
                if (ChangeTracker.OriginalValues.ContainsKey("Parent")
                    && ChangeTracker.OriginalValues["Parent"] == Parent)
                {
                    ChangeTracker.OriginalValues.Remove("Parent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Parent", previousValue);
                }
                if (Parent != null && !Parent.ChangeTracker.ChangeTrackingEnabled)
                {
                    Parent.StartTracking();
                }
            }
        }
    
        private void FixupStavkaNalet(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // A Move only reorders items, so membership and back-references need no change.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (StavkaNalet item in e.NewItems)
                {
                    // Each added item is pointed back at this Marka. While this object is tracked,
                    // an untracked item is started and the addition is recorded under
                    // "StavkaNalet".
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("StavkaNalet", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (StavkaNalet item in e.OldItems)
                {
                    // Only a back-reference that still points here is cleared, so an item already
                    // moved to another Marka keeps it.
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("StavkaNalet", item);
                    }
                }
            }
        }
    
        private void FixupAvailabilityAircraft(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (AvailabilityAircraft item in e.NewItems)
                {
                    // Same handling as StavkaNalet: set the back-reference, start tracking on an
                    // untracked item and record the addition under "AvailabilityAircraft" while
                    // tracked.
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AvailabilityAircraft", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (AvailabilityAircraft item in e.OldItems)
                {
                    // Only a back-reference that still points here is cleared; the removal is
                    // recorded only while this object is tracked.
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AvailabilityAircraft", item);
                    }
                }
            }
        }

        #endregion
    
    }
}
