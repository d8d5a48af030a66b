/*
 * Self-tracking entity with a string key id, several numeric values and four references: Nalet,
 * Vrem, Prinad and Fires, each paired with a foreign key (id_nalet, Id_vrem, PrinadId, id_fires).
 * Every reference setter stores the new object, then runs a Fixup method. Nalet and Fires also
 * keep their NaletWork collections in step, Prinad clears its key when set to null, and Vrem only
 * copies a key from a non-null object. Scalar changes go through OnPropertyChanged, which marks
 * the tracker Modified. A move to Deleted clears all four references, and fixups are suspended
 * between OnDeserializingMethod and OnDeserializedMethod, after which tracking is enabled.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// 
    [DataContract(IsReference = true)]
    [KnownType(typeof(NaletWork))]
    [KnownType(typeof(Nalet))]
    [KnownType(typeof(Vrem))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Fires))]
    public	class NaletWork: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: with tracking on it may change only in the Added state; an Unchanged or
        /// Modified tracked entity throws when given a different id.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key to Vrem. A value other than the loaded Vrem's Id_vrem drops the reference;
        /// FixupVrem copies the matching value, so the reference survives that assignment.
        /// </summary>
        [DataMember]
        public string Id_vrem
        {
            get { return _id_vrem; }
            set
            {
                if (_id_vrem != value)
                {
                    ChangeTracker.RecordOriginalValue("Id_vrem", _id_vrem);
                    if (!IsDeserializing)
                    {
                        if (Vrem != null && Vrem.Id_vrem != value)
                        {
                            Vrem = null;
                        }
                    }
                    _id_vrem = value;
                    OnPropertyChanged("Id_vrem");
                }
            }
        }
        private string _id_vrem;
    
        /// <summary>
        /// Foreign key to Nalet. A mismatching value drops Nalet, and FixupNalet writes Nalet.id
        /// here, which matches and leaves the reference in place.
        /// </summary>
        [DataMember]
        public string id_nalet
        {
            get { return _id_nalet; }
            set
            {
                if (_id_nalet != value)
                {
                    ChangeTracker.RecordOriginalValue("id_nalet", _id_nalet);
                    if (!IsDeserializing)
                    {
                        if (Nalet != null && Nalet.id != value)
                        {
                            Nalet = null;
                        }
                    }
                    _id_nalet = value;
                    OnPropertyChanged("id_nalet");
                }
            }
        }
        private string _id_nalet;
    
        /// <summary>
        /// Plain value with no linked reference; any change goes straight to OnPropertyChanged.
        /// </summary>
        [DataMember]
        public int nTime
        {
            get { return _nTime; }
            set
            {
                if (_nTime != value)
                {
                    _nTime = value;
                    OnPropertyChanged("nTime");
                }
            }
        }
        private int _nTime;
    
        /// <summary>
        /// Foreign key to Fires, with the same pairing rule: a value other than Fires.id drops the
        /// loaded Fires.
        /// </summary>
        [DataMember]
        public string id_fires
        {
            get { return _id_fires; }
            set
            {
                if (_id_fires != value)
                {
                    ChangeTracker.RecordOriginalValue("id_fires", _id_fires);
                    if (!IsDeserializing)
                    {
                        if (Fires != null && Fires.id != value)
                        {
                            Fires = null;
                        }
                    }
                    _id_fires = value;
                    OnPropertyChanged("id_fires");
                }
            }
        }
        private string _id_fires;
    
        /// <summary>
        /// Plain nullable decimals compare by value, so assigning 1.50 over 1.5 counts as no change
        /// and raises nothing, while null to 0 is a change and marks the entity Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nSliv
        {
            get { return _nSliv; }
            set
            {
                if (_nSliv != value)
                {
                    _nSliv = value;
                    OnPropertyChanged("nSliv");
                }
            }
        }
        private Nullable<decimal> _nSliv;
    
        [DataMember]
        public Nullable<decimal> nVozd
        {
            get { return _nVozd; }
            set
            {
                if (_nVozd != value)
                {
                    _nVozd = value;
                    OnPropertyChanged("nVozd");
                }
            }
        }
        private Nullable<decimal> _nVozd;
    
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
        public Nullable<decimal> TrainingJump
        {
            get { return _trainingJump; }
            set
            {
                if (_trainingJump != value)
                {
                    _trainingJump = value;
                    OnPropertyChanged("TrainingJump");
                }
            }
        }
        private Nullable<decimal> _trainingJump;
    
        [DataMember]
        public Nullable<decimal> TrainingDescent
        {
            get { return _trainingDescent; }
            set
            {
                if (_trainingDescent != value)
                {
                    _trainingDescent = value;
                    OnPropertyChanged("TrainingDescent");
                }
            }
        }
        private Nullable<decimal> _trainingDescent;
    
        /// <summary>
        /// Foreign key to Prinad, compared with pri_kpri using lifted nullable comparison: null
        /// against null matches and keeps Prinad, while 7 against a pri_kpri of 8 drops it.
        /// </summary>
        [DataMember]
        public Nullable<decimal> PrinadId
        {
            get { return _prinadId; }
            set
            {
                if (_prinadId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    if (!IsDeserializing)
                    {
                        if (Prinad != null && Prinad.pri_kpri != value)
                        {
                            Prinad = null;
                        }
                    }
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private Nullable<decimal> _prinadId;

        #endregion

        /// <summary>
        /// Equality by id: distinct instances with the same id are equal. A null id, another type,
        /// or deserialization in progress falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as NaletWork;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            if (this.id == null) return base.Equals(obj);
            return this.id.Equals(other.id);
        }

        /// <summary>
        /// Kept consistent with Equals: the hash of id when set, otherwise the default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.id == null)
                return base.GetHashCode();
            return this.id.GetHashCode();
        }

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Nalet Nalet
        {
            get { return _nalet; }
            set
            {
                // The field is set before FixupNalet so the id_nalet assignment inside it finds
                // Nalet.id equal to the new key and keeps the reference. The navigation change
                // itself only notifies; the key setter marks Modified.
                if (!ReferenceEquals(_nalet, value))
                {
                    var previousValue = _nalet;
                    _nalet = value;
                    FixupNalet(previousValue);
                    OnNavigationPropertyChanged("Nalet");
                }
            }
        }
        private Nalet _nalet;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Vrem Vrem
        {
            get { return _vrem; }
            set
            {
                // Stores the new Vrem, then FixupVrem copies its key and records the previous
                // object.
                if (!ReferenceEquals(_vrem, value))
                {
                    var previousValue = _vrem;
                    _vrem = value;
                    FixupVrem(previousValue);
                    OnNavigationPropertyChanged("Vrem");
                }
            }
        }
        private Vrem _vrem;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                // Stores the new Prinad, then FixupPrinad copies pri_kpri into PrinadId, or clears
                // it for null.
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public Fires Fires
        {
            get { return _fires; }
            set
            {
                // Same order as Nalet: the field first, so the id_fires assignment in FixupFires
                // does not null Fires again.
                if (!ReferenceEquals(_fires, value))
                {
                    var previousValue = _fires;
                    _fires = value;
                    FixupFires(previousValue);
                    OnNavigationPropertyChanged("Fires");
                }
            }
        }
        private Fires _fires;

        #endregion

        #region ChangeTracking

        #region ObjectState
/// <summary>
/// Moves the state to Modified unless it is Added or Deleted, so new and deleted entities keep
/// their state; listeners are notified afterwards.
/// </summary>
protected virtual void OnPropertyChanged(String propertyName)
        {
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
        /// Notifies listeners of a reference change without touching the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Public event backed by the private _propertyChanged field, which both notification
        /// methods raise.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Each null assignment runs its fixup: this object leaves the NaletWork collections of
        /// Nalet and Fires, id_nalet, id_fires and PrinadId become null, and Id_vrem keeps its
        /// value because FixupVrem copies a key only from a non-null Vrem.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Nalet = null;
            Vrem = null;
            Prinad = null;
            Fires = null;
        }

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging; replacing it moves
        /// the subscription to the new tracker so only that tracker's move to Deleted clears
        /// references.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
        /// Only the move to Deleted triggers work; other state changes leave the references as they
        /// are.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Sets the flag that makes fixups return at once and stops foreign-key setters from
        /// dropping references while members are being filled in.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Clearing the flag restores normal fixups; enabling tracking makes later key changes
        /// throw unless the entity is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // When a principal this object depends on moves to Deleted, this dependent is marked
            // deleted too.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Steps in order: leave the old Nalet's NaletWork collection, join the new one unless
        /// already present, then copy Nalet.id into id_nalet; skipKeys set to true keeps id_nalet
        /// when Nalet is null.
        /// </summary>
        private void FixupNalet(Nalet previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.NaletWork.Contains(this))
            {
                previousValue.NaletWork.Remove(this);
            }
    
            if (Nalet != null)
            {
                if (!Nalet.NaletWork.Contains(this))
                {
                    Nalet.NaletWork.Add(this);
                }
                id_nalet = Nalet.id;
            }
            else if (!skipKeys)
            {
                id_nalet = null;
            }
    
            // Going from A to B records A; returning to A finds the stored original identical to
            // the current reference and removes the entry, so nothing is pending. A new Nalet not
            // yet tracked is put under tracking.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Nalet")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Nalet"], Nalet))
                {
                    ChangeTracker.OriginalValues.Remove("Nalet");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nalet", previousValue);
                }
                if (Nalet != null && !Nalet.ChangeTracker.ChangeTrackingEnabled)
                {
                    Nalet.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Takes no skipKeys flag and keeps no collection on Vrem in step; setting Vrem to null
        /// leaves Id_vrem unchanged, and only the original-value bookkeeping runs.
        /// </summary>
        private void FixupVrem(Vrem previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Vrem != null)
            {
                Id_vrem = Vrem.Id_vrem;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vrem")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Vrem"], Vrem))
                {
                    ChangeTracker.OriginalValues.Remove("Vrem");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Vrem", previousValue);
                }
                if (Vrem != null && !Vrem.ChangeTracker.ChangeTrackingEnabled)
                {
                    Vrem.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps no collection on Prinad in step; a non-null Prinad copies pri_kpri into PrinadId,
        /// while null clears PrinadId unless skipKeys is true.
        /// </summary>
        private void FixupPrinad(Prinad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Prinad != null)
            {
                PrinadId = Prinad.pri_kpri;
            }
            else if (!skipKeys)
            {
                PrinadId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Prinad"], Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupNalet for Fires: swap this object between the two Fires objects' NaletWork
        /// collections, copy Fires.id into id_fires or clear it when Fires is null and skipKeys is
        /// false, then do the same original-value bookkeeping.
        /// </summary>
        private void FixupFires(Fires previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.NaletWork.Contains(this))
            {
                previousValue.NaletWork.Remove(this);
            }
    
            if (Fires != null)
            {
                if (!Fires.NaletWork.Contains(this))
                {
                    Fires.NaletWork.Add(this);
                }
                id_fires = Fires.id;
            }
            else if (!skipKeys)
            {
                id_fires = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Fires")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Fires"], Fires))
                {
                    ChangeTracker.OriginalValues.Remove("Fires");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Fires", previousValue);
                }
                if (Fires != null && !Fires.ChangeTracker.ChangeTrackingEnabled)
                {
                    Fires.StartTracking();
                }
            }
        }

        #endregion
        #endregion
    }
}
