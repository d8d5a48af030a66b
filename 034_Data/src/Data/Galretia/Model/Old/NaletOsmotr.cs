/*
 * Self-tracking entity with a string key id, a few scalar values and two references, Nalet and
 * ALO, whose foreign keys id_nalet and AloId are kept in step with them. Scalar setters report
 * through OnPropertyChanged, which moves the tracker to Modified. Reference setters store the new
 * object and then run a Fixup method that updates the parent's NaletOsmotr collection, copies the
 * key across and records original values. The lazily created ChangeTracker drives deletion: a move
 * to Deleted clears both references. OnDeserializingMethod and OnDeserializedMethod bracket a
 * period in which fixups and key-driven clearing are skipped, and tracking is switched on once
 * deserialization ends.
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
    [KnownType(typeof(NaletOsmotr))]
    [KnownType(typeof(Nalet))]
    [KnownType(typeof(ALO))]
    public	class NaletOsmotr: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: once tracking is on it may change only while the state is Added, so a
        /// tracked Unchanged entity throws here while a freshly constructed, untracked one accepts
        /// any value.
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
        /// Foreign key to Nalet. A value that differs from the loaded Nalet's id drops the
        /// reference, so key and reference never disagree; when FixupNalet assigns Nalet.id here
        /// the ids match and the reference stays.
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
                    // While deserializing, the reference is left alone whatever key arrives; the
                    // pairing is only enforced once OnDeserializedMethod has run.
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
        public Nullable<decimal> KratFact
        {
            get { return _kratFact; }
            set
            {
                if (_kratFact != value)
                {
                    _kratFact = value;
                    OnPropertyChanged("KratFact");
                }
            }
        }
        private Nullable<decimal> _kratFact;
    
        /// <summary>
        /// Foreign key to ALO, following the id_nalet pattern: a value other than ALO.AloId drops
        /// the loaded ALO. Being a non-nullable Guid, it is never cleared to null.
        /// </summary>
        [DataMember]
        public System.Guid AloId
        {
            get { return _aloId; }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    if (!IsDeserializing)
                    {
                        if (ALO != null && ALO.AloId != value)
                        {
                            ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private System.Guid _aloId;

        #endregion

        /// <summary>
        /// Equality by id: two distinct instances with id "X" are equal. A null id, an argument of
        /// another type, or deserialization in progress falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as NaletOsmotr;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            if (this.id == null) return base.Equals(obj);
            return this.id.Equals(other.id);
        }

        /// <summary>
        /// Kept consistent with Equals: the hash of id when it is set, otherwise the object's
        /// default hash.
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
                // The field is assigned before FixupNalet runs, so the id_nalet assignment inside
                // the fixup sees a matching Nalet.id and does not null the reference again. A
                // reference change raises PropertyChanged but does not itself mark Modified; the
                // key setter reached through the fixup does that.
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
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                // Same order as Nalet: store, run FixupALO against the previous object, then
                // notify.
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;

        #endregion

        #region ChangeTracking

        #region ObjectState
/// <summary>
/// Marks the entity Modified on any scalar change unless it is Added or Deleted, so a new entity
/// stays Added and a deleted one stays Deleted; listeners are notified afterwards.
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Setting each reference to null runs its fixup: this object leaves Nalet's NaletOsmotr
        /// collection and id_nalet becomes null, while AloId keeps its value because FixupALO
        /// copies a key only from a non-null ALO.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Nalet = null;
            ALO = null;
        }

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging. The setter moves that
        /// subscription from the old tracker to the new one, so only the current tracker's move to
        /// Deleted clears the references.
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

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// While IsDeserializing is set, Equals uses reference equality and fixups return at once.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Turning tracking on here means key edits after deserialization throw unless the entity
        /// is Added.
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
            // Only a principal moving to Deleted marks this dependent deleted as well; other state
            // changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Steps in order: detach from the old parent's collection, attach to the new one (the
        /// Contains check prevents duplicate entries), then sync id_nalet; skipKeys set to true
        /// keeps id_nalet when Nalet becomes null.
        /// </summary>
        private void FixupNalet(Nalet previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.NaletOsmotr.Contains(this))
            {
                previousValue.NaletOsmotr.Remove(this);
            }
    
            if (Nalet != null)
            {
                if (!Nalet.NaletOsmotr.Contains(this))
                {
                    Nalet.NaletOsmotr.Add(this);
                }
                id_nalet = Nalet.id;
            }
            else if (!skipKeys)
            {
                id_nalet = null;
            }
    
            // Going from A to B records A as the original. Going back to A finds the stored A
            // identical to the current reference and removes the entry, so no reference change is
            // left pending. A new Nalet is also put under tracking if it was not already.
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
        /// Unlike FixupNalet, this keeps no collection on ALO in step and leaves AloId unchanged
        /// when ALO becomes null; the original-value bookkeeping is the same.
        /// </summary>
        private void FixupALO(ALO previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ALO != null)
            {
                AloId = ALO.AloId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ReferenceEquals(ChangeTracker.OriginalValues["ALO"], ALO))
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Serialized with the object and flagged by NotVisibleForAudit; the private setter limits
        /// assignment to this class and the serializer.
        /// </summary>
        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        [DataMember]
        public string alo_bzo { get; private set; }
    }
}
