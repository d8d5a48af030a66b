/*
 * A change-tracked, data-contract link entity joining a Meteoscale to a Meteostation by Guid
 * foreign keys. Each foreign-key setter records its old value and detaches a reference whose key
 * no longer matches, and each reference setter copies the referenced key back, keeping both forms
 * in agreement. Both references subscribe this entity to their ObjectChangeTracker, so deleting
 * either the Meteoscale or the Meteostation marks this link deleted, and deleting the link clears
 * both references. No inverse collection on the related objects is edited here. While
 * deserializing, key cross-checks and reference logging are paused until OnDeserializedMethod
 * enables tracking.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true keeps shared Meteoscale and Meteostation instances as single objects in the
    /// serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteostationMeteoscale))]
    [KnownType(typeof(Meteoscale))]
    [KnownType(typeof(Meteostation))]
    public class MeteostationMeteoscale : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid MeteostationMeteoscaleId
        {
            get { return _meteostationMeteoscaleId; }
            set
            {
                if (_meteostationMeteoscaleId != value)
                {
                    // Rekeying is allowed only for an Added entity or while tracking is off; a
                    // tracked entity in any other state throws and keeps its old key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MeteostationMeteoscaleId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _meteostationMeteoscaleId = value;
                    OnPropertyChanged("MeteostationMeteoscaleId");
                }
            }
        }
        private System.Guid _meteostationMeteoscaleId;
    
        [DataMember]
        public System.Guid MeteoscaleId
        {
            get { return _meteoscaleId; }
            set
            {
                if (_meteoscaleId != value)
                {
                    // The previous key is stored before the field is overwritten, so the tracker
                    // keeps the value as it stood before this edit.
                    ChangeTracker.RecordOriginalValue("MeteoscaleId", _meteoscaleId);
                    // A mismatched Meteoscale is detached, which runs FixupMeteoscale with the old
                    // scale; when the fixup assigns its own key back here the keys match and no
                    // recursion follows.
                    if (!IsDeserializing&&Meteoscale != null && Meteoscale.MeteoscaleId != value)
                    {
                        Meteoscale = null;
                    }
                    _meteoscaleId = value;
                    OnPropertyChanged("MeteoscaleId");
                }
            }
        }
        private System.Guid _meteoscaleId;
    
        [DataMember]
        public System.Guid MeteostationId
        {
            get { return _meteostationId; }
            set
            {
                if (_meteostationId != value)
                {
                    ChangeTracker.RecordOriginalValue("MeteostationId", _meteostationId);
                    // Detaching the Meteostation here also unhooks its cascade delete handler
                    // through FixupMeteostation.
                    if (!IsDeserializing&&Meteostation != null && Meteostation.MeteostationId != value)
                    {
                        Meteostation = null;
                    }
                    _meteostationId = value;
                    OnPropertyChanged("MeteostationId");
                }
            }
        }
        private System.Guid _meteostationId;
    
        public override bool Equals(object obj) {
  MeteostationMeteoscale other = obj as MeteostationMeteoscale;
  // Outside deserialization, any two instances are compared by key alone; e.g. two fresh instances
  // that both still hold Guid.Empty compare equal.
  if (other == null||IsDeserializing) return base.Equals( obj);
  if (other.MeteostationMeteoscaleId.Equals(MeteostationMeteoscaleId) ||  other.MeteostationMeteoscaleId.Equals(MeteostationMeteoscaleId)) return true; 
   else return false;
}
        public override int GetHashCode()
{
  // The hash is the key's hash, matching Equals above, so keyed collections find an instance only
  // while its key stays as it was when it was added.
  return MeteostationMeteoscaleId.GetHashCode();
}
        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Meteoscale Meteoscale
        {
            get { return _meteoscale; }
            set
            {
                // Identity comparison means reassigning the same Meteoscale raises no event and
                // runs no fixup.
                if (!ReferenceEquals(_meteoscale, value))
                {
                    var previousValue = _meteoscale;
                    _meteoscale = value;
                    FixupMeteoscale(previousValue);
                    OnNavigationPropertyChanged("Meteoscale");
                }
            }
        }
        private Meteoscale _meteoscale;
    
        [DataMember]
        public Meteostation Meteostation
        {
            get { return _meteostation; }
            set
            {
                if (!ReferenceEquals(_meteostation, value))
                {
                    var previousValue = _meteostation;
                    _meteostation = value;
                    FixupMeteostation(previousValue);
                    OnNavigationPropertyChanged("Meteostation");
                }
            }
        }
        private Meteostation _meteostation;

        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Edits leave Added and Deleted unchanged, since those states already say the row is
            // new or removed; any other state becomes Modified.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                 ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            // No state change here: reference edits are logged as original values by the fixups
            // rather than by marking the entity Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazy creation guarantees a tracker with the delete handler attached, even for
                // entities built in code rather than deserialized.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moving the subscription keeps exactly one tracker able to trigger
                // ClearNavigationProperties on this entity.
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
            if (e.NewState == ObjectState.Deleted)
            {
                // Clearing both references unhooks this link from the Meteoscale and the
                // Meteostation, so their later state changes no longer reach it.
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Deserialization callbacks bracket the read; between them the fixups only adjust
            // subscriptions.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Once the object is complete, tracking is enabled, so edits after loading are
            // recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Either principal reaching Deleted lands here, because both fixups subscribe this
                // handler.
                this.MarkAsDeleted();
            }
        }
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
    
        protected virtual void ClearNavigationProperties()
        {
            Meteoscale = null;
            Meteostation = null;
        }

        #endregion
        #region Association Fixup
    
        private void FixupMeteoscale(Meteoscale previousValue)
        {
            // Unsubscribing from the old scale first means a Meteoscale that is no longer
            // referenced can be deleted without cascading into this link.
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            
            if (Meteoscale != null)
            {
                Meteoscale.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            // Subscriptions are wired even during deserialization, but key copying and
            // original-value logging wait until tracking resumes.
            if (IsDeserializing)
            {
                return;
            }
            if (Meteoscale != null)
            {
                MeteoscaleId = Meteoscale.MeteoscaleId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: if the link started on scale A and was moved to B, A is the logged
                // original; moving back to A finds the same reference and drops the entry, so the
                // relationship counts as unchanged again.
                if (ChangeTracker.OriginalValues.ContainsKey("Meteoscale")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Meteoscale"], Meteoscale))
                {
                    // Restore original values if relationship is back to unmodified
                    ChangeTracker.OriginalValues.Remove("Meteoscale");
                }
                else
                {
                    // Save original values
                    ChangeTracker.RecordOriginalValue("Meteoscale", previousValue);
                }
                // A scale attached while this link is tracked starts tracking as well, so its own
                // edits are recorded.
                if (Meteoscale != null && !Meteoscale.ChangeTracker.ChangeTrackingEnabled)
                {
                    Meteoscale.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This mirrors FixupMeteoscale, so a Meteostation deletion cascades to this link just as a
        /// Meteoscale deletion does.
        /// </summary>
        private void FixupMeteostation(Meteostation previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            
            if (Meteostation != null)
            {
                Meteostation.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
            if (Meteostation != null)
            {
                // Going through the MeteostationId setter logs the old key and moves the state to
                // Modified unless it is Added or Deleted.
                MeteostationId = Meteostation.MeteostationId;
            }
    
            // With tracking off, the reference change is neither logged nor passed on to the new
            // station's tracker.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Meteostation")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Meteostation"], Meteostation))
                {
                    // Restore original values if relationship is back to unmodified
                    ChangeTracker.OriginalValues.Remove("Meteostation");
                }
                else
                {
                    // Save original values
                    ChangeTracker.RecordOriginalValue("Meteostation", previousValue);
                }
                if (Meteostation != null && !Meteostation.ChangeTracker.ChangeTrackingEnabled)
                {
                    Meteostation.StartTracking();
                }
            }
        }

        #endregion
    }
}
