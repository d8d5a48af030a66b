/*
 * Holds a self-tracking row with a Guid key, Kvartal and Vydel strings, and two references:
 * LeshozPart, mirrored by the nullable Guid LeshozPartId, and Dinamika, mirrored by the string
 * DinamikaId. Scalar setters mark the tracker Modified, and reference setters run fixups that sync
 * the foreign key and record the previous reference. A foreign key that stops matching its
 * reference drops that reference. Only the Dinamika side keeps a collection,
 * Dinamika.DinamikaKvartal. Copy builds a new row with a fresh key for the same location, and
 * DisplayName renders that location as text.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(DinamikaKvartal))]
    [KnownType(typeof(LeshozPart))]
    [KnownType(typeof(Dinamika))]
    public class DinamikaKvartal : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid DinamikaKvartalId
        {
            get { return _dinamikaKvartalId; }
            set
            {
                if (_dinamikaKvartalId != value)
                {
                    // With tracking on, the Guid key can only change in the Added state; otherwise
                    // the setter throws.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'DinamikaKvartalId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _dinamikaKvartalId = value;
                    OnPropertyChanged("DinamikaKvartalId");
                }
            }
        }
        private System.Guid _dinamikaKvartalId;
    
        [DataMember]
        public string DinamikaId
        {
            get { return _dinamikaId; }
            set
            {
                if (_dinamikaId != value)
                {
                    // The old DinamikaId is recorded, then a Dinamika whose id differs from the
                    // new value is unlinked, which removes this row from its DinamikaKvartal
                    // collection.
                    ChangeTracker.RecordOriginalValue("DinamikaId", _dinamikaId);
                    if (!IsDeserializing)
                    {
                        if (Dinamika != null && Dinamika.id != value)
                        {
                            Dinamika = null;
                        }
                    }
                    _dinamikaId = value;
                    OnPropertyChanged("DinamikaId");
                }
            }
        }
        private string _dinamikaId;
    
        [DataMember]
        public Nullable<System.Guid> LeshozPartId
        {
            get { return _leshozPartId; }
            set
            {
                if (_leshozPartId != value)
                {
                    // Replacing LeshozPartId while LeshozPart has another id first clears
                    // LeshozPart. Its fixup writes null into LeshozPartId, since _leshozPartId
                    // still holds the old value, and then this setter stores the requested Guid.
                    // The result is the new Guid with no LeshozPart.
                    ChangeTracker.RecordOriginalValue("LeshozPartId", _leshozPartId);
                    if (!IsDeserializing)
                    {
                        if (LeshozPart != null && LeshozPart.LeshozPartId != value)
                        {
                            LeshozPart = null;
                        }
                    }
                    _leshozPartId = value;
                    OnPropertyChanged("LeshozPartId");
                }
            }
        }
        private Nullable<System.Guid> _leshozPartId;
    
        [DataMember]
        public string Kvartal
        {
            get { return _kvartal; }
            set
            {
                if (_kvartal != value)
                {
                    _kvartal = value;
                    OnPropertyChanged("Kvartal");
                }
            }
        }
        private string _kvartal;
    
        [DataMember]
        public string Vydel
        {
            get { return _vydel; }
            set
            {
                if (_vydel != value)
                {
                    _vydel = value;
                    OnPropertyChanged("Vydel");
                }
            }
        }
        private string _vydel;

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            var other = obj as DinamikaKvartal;
            // During deserialization keys may not be filled yet, so reference equality is used.
            // This keeps collection lookups from matching half-built objects. The same holds for a
            // new row whose key is not yet assigned.
            if (other == null || IsDeserializing || DinamikaKvartalId == Guid.Empty)
            {
                return base.Equals(obj);
            }
            return DinamikaKvartalId.Equals(other.DinamikaKvartalId);
        }

        /// <summary>
        /// Always hashes the Guid, even for Guid.Empty, so all unkeyed rows share one hash code;
        /// this still agrees with the reference equality Equals uses for them.
        /// </summary>
        public override int GetHashCode()
        {
            return DinamikaKvartalId.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Stores the new reference, then FixupLeshozPart syncs LeshozPartId and the original-value
        /// record.
        /// </summary>
        [DataMember]
        public LeshozPart LeshozPart
        {
            get { return _leshozPart; }
            set
            {
                if (!ReferenceEquals(_leshozPart, value))
                {
                    var previousValue = _leshozPart;
                    _leshozPart = value;
                    FixupLeshozPart(previousValue);
                    OnNavigationPropertyChanged("LeshozPart");
                }
            }
        }
        private LeshozPart _leshozPart;

        /// <summary>
        /// The intensity whose DinamikaKvartal list holds this row; the model maps no column for it.
        /// </summary>
        public Intensity Intensity { get; set; }
    
        /// <summary>
        /// Stores the new reference, then FixupDinamika moves the row between DinamikaKvartal
        /// collections and syncs DinamikaId.
        /// </summary>
        [DataMember]
        public Dinamika Dinamika
        {
            get { return _dinamika; }
            set
            {
                if (!ReferenceEquals(_dinamika, value))
                {
                    var previousValue = _dinamika;
                    _dinamika = value;
                    FixupDinamika(previousValue);
                    OnNavigationPropertyChanged("Dinamika");
                }
            }
        }
        private Dinamika _dinamika;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are preserved; any other state turns into Modified before
        /// PropertyChanged is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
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
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Lazily created and hooked to HandleObjectStateChanging; the setter moves that hook to
        /// any replacement tracker, including one set by deserialization.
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
    
        /// <summary>
        /// On the move to Deleted, both references are cleared so the row leaves its Dinamika's
        /// collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region NotifyObjects
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so fixups work again for later
            // edits.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Matches the ObjectStateChanging handler shape; attached to another tracker, it marks
        /// this row deleted when that object becomes Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Clearing LeshozPart also nulls LeshozPartId through FixupLeshozPart, while clearing
        /// Dinamika leaves DinamikaId as it was.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            LeshozPart = null;
            Dinamika = null;
        }
    
        /// <summary>
        /// Unlike FixupDinamika, it writes the key on every call, and with skipKeys at its default
        /// of false a null LeshozPart sets LeshozPartId to null. No collection on LeshozPart is
        /// updated. Returning to the recorded original reference removes the record instead of
        /// adding one.
        /// </summary>
        private void FixupLeshozPart(LeshozPart previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (LeshozPart != null)
            {
                LeshozPartId = LeshozPart.LeshozPartId;
            }
            else if (!skipKeys)
            {
                LeshozPartId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LeshozPart")
                    && ChangeTracker.OriginalValues["LeshozPart"] == LeshozPart)
                {
                    ChangeTracker.OriginalValues.Remove("LeshozPart");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LeshozPart", previousValue);
                }
                if (LeshozPart != null && !LeshozPart.ChangeTracker.ChangeTrackingEnabled)
                {
                    LeshozPart.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Takes the row out of previousValue.DinamikaKvartal, adds it to the new Dinamika's
        /// collection if Contains finds it absent, and copies Dinamika.id into DinamikaId, whose
        /// setter then sees a match and keeps the link.
        /// </summary>
        private void FixupDinamika(Dinamika previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.DinamikaKvartal.Contains(this))
            {
                previousValue.DinamikaKvartal.Remove(this);
            }
    
            if (Dinamika != null)
            {
                if (!Dinamika.DinamikaKvartal.Contains(this))
                {
                    Dinamika.DinamikaKvartal.Add(this);
                }
                if (DinamikaId != Dinamika.id)
                {
                    DinamikaId = Dinamika.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Dinamika")
                    && ChangeTracker.OriginalValues["Dinamika"] == Dinamika)
                {
                    ChangeTracker.OriginalValues.Remove("Dinamika");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dinamika", previousValue);
                }
                if (Dinamika != null && !Dinamika.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dinamika.StartTracking();
                }
            }
        }

        #endregion

		/// <summary>
		/// The copy gets a new Guid key and the same LeshozPart, LeshozPartId, Kvartal and Vydel.
		/// Dinamika and DinamikaId are not copied, so the copy joins no DinamikaKvartal collection.
		/// If the source has LeshozPartId but no LeshozPart, the initializer still carries the id
		/// over.
		/// </summary>
		public DinamikaKvartal Copy()
		{
			var item = new DinamikaKvartal
			{
				DinamikaKvartalId = Guid.NewGuid(),
				Kvartal = Kvartal,
				LeshozPart = LeshozPart,
				LeshozPartId = LeshozPartId,
				Vydel = Vydel
			};
		
			return item;
		}
        [NotVisibleForAudit(true)]
		public string DisplayName
		{
			// E.g. LeshozPart.Name "North", Kvartal "12" and Vydel "3" give "North, кв: 12 выд.
			// 3"; with no LeshozPart and an empty Vydel only "12" remains.
			get { return (LeshozPart != null ? LeshozPart.Name + ", кв: " : "") + Kvartal + (string.IsNullOrEmpty(Vydel) ? "" : " выд. " + Vydel); }
		}

		/// <summary>
		/// Returns DisplayName, so list controls and string formatting show the same location text.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
    }
}
