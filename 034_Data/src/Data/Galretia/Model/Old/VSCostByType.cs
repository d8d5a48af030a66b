/*
 * A cost record, keyed by a Guid, holding an optional flight time and price and linked to a
 * Dogovor, a Marka and a Vrem. Each link is held twice: as a foreign-key string and as an object
 * reference. Setting a key string drops a reference whose key no longer matches. Setting a
 * reference runs a fixup that copies the related key into the string and records the old reference
 * in the change tracker. Scalar changes go through OnPropertyChanged, which marks the tracker
 * Modified and raises PropertyChanged. While deserializing, the key and reference sync is skipped,
 * and tracking is switched on afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// The KnownType attributes let the data contract serializer resolve the related entity types
    /// reached through the navigation properties, and IsReference keeps shared instances and cycles
    /// as references in the serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(VSCostByType))]
    [KnownType(typeof(Dogovor))]
    [KnownType(typeof(Marka))]
    [KnownType(typeof(Vrem))]
    public class VSCostByType : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid VSCostByTypeId
        {
            get
            {
                return _vSCostByTypeId;
            }
            set
            {
                if (_vSCostByTypeId != value)
                {
                    // The key can change only while tracking is off or the object is still Added;
                    // for example, a tracked Unchanged record given a new Guid throws here instead
                    // of changing identity.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'VSCostByTypeId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _vSCostByTypeId = value;
                    OnPropertyChanged("VSCostByTypeId");
                }
            }
        }
        private System.Guid _vSCostByTypeId;
    
        [DataMember]
        public string VremId
        {
            get
            {
                return _vremId;
            }
            set
            {
                if (_vremId != value)
                {
                    // The old key is recorded before the reference check below, because clearing
                    // the reference also writes to the tracker.
                    ChangeTracker.RecordOriginalValue("VremId", _vremId);
                    // Skipped during deserialization, since keys and references can arrive in any
                    // order and must not clear each other.
                    if (!IsDeserializing)
                    {
                        // A stale reference is dropped only when its key differs. If Vrem.Id_vrem
                        // is "A" and VremId is set to "B", Vrem becomes null, FixupVrem records
                        // the old Vrem, and then the new key is stored.
                        if (Vrem != null && Vrem.Id_vrem != value)
                        {
                            Vrem = null;
                        }
                    }
                    _vremId = value;
                    OnPropertyChanged("VremId");
                }
            }
        }
        private string _vremId;
    
        /// <summary>
        /// FlightTime and Price record no original value; they only mark the object Modified
        /// through OnPropertyChanged.
        /// </summary>
        [DataMember]
        public Nullable<int> FlightTime
        {
            get
            {
                return _flightTime;
            }
            set
            {
                if (_flightTime != value)
                {
                    _flightTime = value;
                    OnPropertyChanged("FlightTime");
                }
            }
        }
        private Nullable<int> _flightTime;
    
        [DataMember]
        public Nullable<decimal> Price
        {
            get
            {
                return _price;
            }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    OnPropertyChanged("Price");
                }
            }
        }
        private Nullable<decimal> _price;
    
        [DataMember]
        public string DogovorId
        {
            get
            {
                return _dogovorId;
            }
            set
            {
                if (_dogovorId != value)
                {
                    ChangeTracker.RecordOriginalValue("DogovorId", _dogovorId);
                    if (!IsDeserializing)
                    {
                        if (Dogovor != null && Dogovor.id != value)
                        {
                            Dogovor = null;
                        }
                    }
                    _dogovorId = value;
                    OnPropertyChanged("DogovorId");
                }
            }
        }
        private string _dogovorId;
    
        [DataMember]
        public string MarkaId
        {
            get
            {
                return _markaId;
            }
            set
            {
                if (_markaId != value)
                {
                    ChangeTracker.RecordOriginalValue("MarkaId", _markaId);
                    if (!IsDeserializing)
                    {
                        if (Marka != null && Marka.id_marka != value)
                        {
                            Marka = null;
                        }
                    }
                    _markaId = value;
                    OnPropertyChanged("MarkaId");
                }
            }
        }
        private string _markaId;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Dogovor Dogovor
        {
            get
            {
                return _dogovor;
            }
            set
            {
                // ReferenceEquals is used because Equals compares only keys, so swapping in
                // another instance with the same key still counts as a change.
                if (!ReferenceEquals(_dogovor, value))
                {
                    var previousValue = _dogovor;
                    _dogovor = value;
                    // The fixup runs before the event, so listeners see DogovorId and the Dogovor
                    // collection already in sync.
                    FixupDogovor(previousValue);
                    OnNavigationPropertyChanged("Dogovor");
                }
            }
        }
        private Dogovor _dogovor;
    
        [DataMember]
        public Marka Marka
        {
            get
            {
                return _marka;
            }
            set
            {
                if (!ReferenceEquals(_marka, value))
                {
                    var previousValue = _marka;
                    _marka = value;
                    FixupMarka(previousValue);
                    OnNavigationPropertyChanged("Marka");
                }
            }
        }
        private Marka _marka;
    
        [DataMember]
        public Vrem Vrem
        {
            get
            {
                return _vrem;
            }
            set
            {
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

        #endregion

        #region ChangeTracking
    
        #region Change Tracking

        /// <summary>
        /// Added and Deleted states are kept as they are; any other state becomes Modified on a
        /// scalar change.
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

        /// <summary>
        /// Reference changes do not set Modified here; their fixups record the original reference
        /// in the tracker instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Exposed only through the interface, so handlers are attached by casting to
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides consistent: this record leaves the old Dogovor's VSCostByType
        /// collection and joins the new one.
        /// </summary>
        private void FixupDogovor(Dogovor previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.VSCostByType.Contains(this))
            {
                previousValue.VSCostByType.Remove(this);
            }
    
            if (Dogovor != null)
            {
                if (!Dogovor.VSCostByType.Contains(this))
                {
                    Dogovor.VSCostByType.Add(this);
                }
                // This goes through the DogovorId setter. The key now equals Dogovor.id, so the
                // reference is not cleared, but the old key is recorded.
                DogovorId = Dogovor.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original undoes the change. For example, with D1 as
                // the original, setting D2 records D1; setting D1 again finds the entry equal to
                // Dogovor and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Dogovor")
                    && (ChangeTracker.OriginalValues["Dogovor"] == Dogovor))
                {
                    ChangeTracker.OriginalValues.Remove("Dogovor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dogovor", previousValue);
                }
                // A newly attached Dogovor is made to track as well, so its changes are captured
                // together with this record's.
                if (Dogovor != null && !Dogovor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dogovor.StartTracking();
                }
            }
        }

        /// <summary>
        /// Unlike FixupDogovor, this keeps no collection on the Marka side; it only syncs MarkaId
        /// and the tracker.
        /// </summary>
        private void FixupMarka(Marka previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Marka != null)
            {
                MarkaId = Marka.id_marka;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                    && (ChangeTracker.OriginalValues["Marka"] == Marka))
                {
                    ChangeTracker.OriginalValues.Remove("Marka");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Marka", previousValue);
                }
                if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                {
                    Marka.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same pattern as FixupMarka: copies Vrem.Id_vrem into VremId, then records or clears the
        /// original Vrem.
        /// </summary>
        private void FixupVrem(Vrem previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Vrem != null)
            {
                VremId = Vrem.Id_vrem;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vrem")
                    && (ChangeTracker.OriginalValues["Vrem"] == Vrem))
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

        #endregion

        #region ObjectState
    
        /// <summary>
        /// Created on first read, so ChangeTracker is never null when read. The setter moves the
        /// state-change handler from the old tracker to the new one, so a replaced tracker stops
        /// calling into this object.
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
    
        #region Private Methods
    
        /// <summary>
        /// On deletion all references are cleared. Their fixups run, so the Dogovor collection
        /// drops this record and the old references are recorded as originals.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Set before members are populated, so the property setters skip the fixups and key checks
        /// while the graph is rebuilt.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Once deserialized, the object starts tracking, so later edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
                		
        #region Equals and GetHashCode support
    
        /// <summary>
        /// Equality is by key alone. During deserialization, or for a non-VSCostByType argument, it
        /// falls back to object reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as VSCostByType;
    
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
    
            if (VSCostByTypeId != other.VSCostByTypeId)
            {
                return false;
            }
    
            return true;
        }
    
        public override int GetHashCode()
        {
                    // The hash follows the key. A record whose key changes while in a hash set or
                    // dictionary can no longer be found there; the VSCostByTypeId setter limits
                    // such changes to untracked or Added objects.
                    return VSCostByTypeId.GetHashCode();
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Each assignment runs its setter and fixup, so originals are recorded and the Dogovor
        /// side collection is updated; the key strings are not cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Dogovor = null;
            Marka = null;
            Vrem = null;
        }

        #endregion

        #endregion
    }
}
