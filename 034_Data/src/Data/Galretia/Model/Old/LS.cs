/*
 * Holds an LS record as a self-tracking entity that can be serialized as a data contract, with a
 * one-to-many link to DinLS records. Every scalar setter goes through OnPropertyChanged, which
 * moves the shared ObjectChangeTracker to Modified and raises PropertyChanged. FixupDinLS watches
 * the DinLS collection and keeps each child's LS back-reference, its tracking and its
 * cascade-delete subscription in step with membership. When the tracker moves to Deleted,
 * ClearNavigationProperties empties the collection. IsDeserializing brackets deserialization,
 * suppressing fixups and key-based equality, and change tracking is switched on when
 * deserialization ends.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using Torsalin.Common.Attributes;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(LS))]
    [KnownType(typeof(DinLS))]
    public class LS: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _cNomer;
        private string _cName;
        private Nullable<System.DateTime> _dEdit;
        private Nullable<bool> _lAct;
        private System.DateTime _dateModify;
        /// <summary>
        /// Created lazily by the DinLS getter, which also hooks FixupDinLS, so reading the property
        /// never yields null.
        /// </summary>
        private TrackableCollection<DinLS> _dinLS;
    
        /// <summary>
        /// Идентификатор записи
        /// </summary>
    	[DataMember]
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
                    // Key guard: a tracked object in any state other than Added throws here. An
                    // untracked object, or one in the Added state, may take a new id. Assigning
                    // the id it already has is a no-op because of the inequality check above.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
    
        /// <summary>
        /// Номер клуба (группы ЛС)
        /// </summary>
    	[DataMember]
    	public string cNomer
        {
    		get
            { 
    			return _cNomer; 
    		}
            set
            {
                if (_cNomer != value)
                {
                    _cNomer = value;
                    OnPropertyChanged("cNomer");
                }
            }
        }
    
        /// <summary>
        /// Название группы лицевых счетов
        /// </summary>
    	[DataMember]
    	public string cName
        {
    		get
            { 
    			return _cName; 
    		}
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
    
        /// <summary>
        /// Дата редактирования
        /// </summary>
    	[DataMember]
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
    
        /// <summary>
        /// Признак действия
        /// </summary>
    	[DataMember]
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
        /// Two LS instances with the same non-null id are equal, e.g. two separately created copies
        /// both with id "A". A non-LS argument, a null id, or an object still being deserialized
        /// (whose id may not be filled in yet) falls back to reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as LS;

            if (other == null || IsDeserializing) return base.Equals(obj);

            if (id == null) return base.Equals(obj);

            return id.Equals(other.id);
        }

        /// <summary>
        /// Hashes the id so the result agrees with Equals; an LS with a null id hashes by
        /// reference, just as it compares by reference.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();

            return id.GetHashCode();
        }
    
    	[DataMember]
    	public TrackableCollection<DinLS> DinLS
        {
    	    get
    	    {
                if (_dinLS == null)
                {
                    _dinLS = new TrackableCollection<DinLS>();
                    _dinLS.CollectionChanged += FixupDinLS;
                }
                return _dinLS;
            }
            set
            {
                if (!ReferenceEquals(_dinLS, value))
                {
                    // The whole collection may only be replaced while tracking is off; a tracked
                    // object must change membership through the existing collection so that
                    // FixupDinLS records it.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The old collection and each of its items' cascade-delete handlers are
                    // unhooked first, so discarded items no longer react to this tracker; the new
                    // collection and its items are then hooked the same way. FixupDinLS does not
                    // run for items already in the new collection, so their LS reference is left
                    // as it was.
                    if (_dinLS != null)
                    {
                        _dinLS.CollectionChanged -= FixupDinLS;
                        foreach (var item in _dinLS)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _dinLS = value;
                    if (_dinLS != null)
                    {
                        _dinLS.CollectionChanged += FixupDinLS;
                        foreach (var item in _dinLS)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Notifies listeners of the navigation change but, unlike OnPropertyChanged,
                    // leaves the tracker state untouched.
                    OnNavigationPropertyChanged("DinLS");
                }
            }
        }
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // State rule: Unchanged or Modified becomes Modified, while Added and Deleted are
            // kept, so an edit to a new object leaves it Added and an edit to a deleted one leaves
            // it Deleted.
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
    		// Created on first access with HandleObjectStateChanging attached; any property setter
    		// can cause this creation, since they all read ChangeTracker.
    		get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the deletion handler from the old tracker to the new one, so only the
                // current tracker's transitions clear the navigation collection.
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

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Stays true until OnDeserializedMethod runs; meanwhile FixupDinLS returns early and
            // Equals uses reference identity.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Runs after IsDeserializing is reset, so tracking starts only after all members have
            // been read.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            DinLS.Clear();
        }
        #endregion

        #region Association Fixup
    
        private void FixupDinLS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // A Move only reorders items; membership and back-references are unchanged, so there
            // is nothing to fix.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (DinLS item in e.NewItems)
                {
                    // Each added item gets its back-reference set. When this object is tracked, an
                    // untracked child is started too, and the addition is recorded under the
                    // "DinLS" key.
                    item.LS = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DinLS", item);
                    }
                    // Subscribed whether or not tracking is on, matching the unsubscribe in the
                    // removal branch and in the DinLS setter.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (DinLS item in e.OldItems)
                {
                    // Only a back-reference that still points here is cleared, so an item already
                    // attached to another LS keeps its new owner.
                    if (ReferenceEquals(item.LS, this))
                    {
                        item.LS = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DinLS", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Связь с актуальным превышением
        /// </summary>
        [NotVisibleForAudit(true)]
        public DinLS DinLS1
        {
            // Returns the DinLS item with the latest dDate, or null when the collection is empty.
            // OrderBy is stable, so if several items share the latest dDate, the one that comes
            // later in the collection is returned.
            get { return DinLS != null ? DinLS.OrderBy(x => x.dDate).LastOrDefault() : null; }
        }
        #endregion
    
    }
}
