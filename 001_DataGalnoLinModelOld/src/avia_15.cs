/*
 * Holds one row of yearly figures keyed by a string id, with self-tracking change state and
 * data-contract serialization. It has three foreign-key strings (zona, ter, alo), each paired with
 * a navigation reference (Zona1, Ter1, ALO1). Assigning a reference runs a fixup that moves this
 * object between the related objects' avia_15 collections, copies the related id into the key
 * string and keeps the tracker's original values up to date. Assigning a key string that disagrees
 * with the loaded reference drops that reference. While a deserialization is in progress,
 * IsDeserializing turns this syncing off; when it finishes, tracking is switched on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    
    /// <summary>
    /// IsReference=true makes the serializer write shared objects once and refer back to them,
    /// which this graph needs because each related object's avia_15 collection points back to this
    /// object. The KnownType entries name the related types that can appear in it.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Ter))]
    // The class must be public, DataContract annotated, and include the ChangeTracker and all navigation properties and fields.
    public class avia_15 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    	
        /// <summary>
        /// The key may be changed freely until tracking is enabled, or while the state is Added. In
        /// any other state, assigning a different value throws. Assigning the same value is a no-op
        /// and never reaches the check.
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
    
        [DataMember]
        public string zona
        {
            get { return _zona; }
            set
            {
                if (_zona != value)
                {
                    // The previous key value is handed to the tracker before anything else
                    // changes.
                    ChangeTracker.RecordOriginalValue("zona", _zona);
                    if (!IsDeserializing)
                    {
                        // If a loaded Zona1 has a different id, the reference is dropped so key
                        // and reference never disagree. Going through the Zona1 setter runs
                        // FixupZona1, which removes this object from the old zone's avia_15.
                        // Example: zona "A" with Zona1.id "A"; setting zona to "B" sets Zona1 to
                        // null, then stores "B".
                        if (Zona1 != null && Zona1.id != value)
                        {
                            Zona1 = null;
                        }
                    }
                    _zona = value;
                    OnPropertyChanged("zona");
                }
            }
        }
        private string _zona;
    
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // Same rule as for zona: a loaded Ter1 whose id differs from the new value
                        // is detached through its setter. A null Ter1, or one whose id equals the
                        // new value, is left alone.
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
    
        [DataMember]
        public string alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        // Same rule as for zona, applied to ALO1.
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
    
        /// <summary>
        /// Plain value properties like this one only raise a change, with no original value
        /// recorded. nYear is a non-nullable decimal, so a fresh instance holds 0.
        /// </summary>
        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        [DataMember]
        public Nullable<int> nIsdmKol
        {
            get { return _nIsdmKol; }
            set
            {
                // Nullable != is lifted: null compared with null is equal, and null compared with
                // a value is unequal. Example: holding 5 and assigning null raises "nIsdmKol",
                // while assigning null again does nothing.
                if (_nIsdmKol != value)
                {
                    _nIsdmKol = value;
                    OnPropertyChanged("nIsdmKol");
                }
            }
        }
        private Nullable<int> _nIsdmKol;
    
        [DataMember]
        public Nullable<decimal> nIsdmPl
        {
            get { return _nIsdmPl; }
            set
            {
                if (_nIsdmPl != value)
                {
                    _nIsdmPl = value;
                    OnPropertyChanged("nIsdmPl");
                }
            }
        }
        private Nullable<decimal> _nIsdmPl;
    
        [DataMember]
        public Nullable<decimal> nIsdmPokr
        {
            get { return _nIsdmPokr; }
            set
            {
                if (_nIsdmPokr != value)
                {
                    _nIsdmPokr = value;
                    OnPropertyChanged("nIsdmPokr");
                }
            }
        }
        private Nullable<decimal> _nIsdmPokr;
    
        [DataMember]
        public Nullable<int> nAbKol
        {
            get { return _nAbKol; }
            set
            {
                if (_nAbKol != value)
                {
                    _nAbKol = value;
                    OnPropertyChanged("nAbKol");
                }
            }
        }
        private Nullable<int> _nAbKol;
    
        [DataMember]
        public Nullable<decimal> nAbPl
        {
            get { return _nAbPl; }
            set
            {
                if (_nAbPl != value)
                {
                    _nAbPl = value;
                    OnPropertyChanged("nAbPl");
                }
            }
        }
        private Nullable<decimal> _nAbPl;
    
        [DataMember]
        public Nullable<decimal> nAbPokr
        {
            get { return _nAbPokr; }
            set
            {
                if (_nAbPokr != value)
                {
                    _nAbPokr = value;
                    OnPropertyChanged("nAbPokr");
                }
            }
        }
        private Nullable<decimal> _nAbPokr;
    
        [DataMember]
        public Nullable<int> nPotushKol
        {
            get { return _nPotushKol; }
            set
            {
                // The Kol, Pl and Pokr groups that follow all share this compare, assign and
                // notify pattern. None of them is tied to a navigation reference.
                if (_nPotushKol != value)
                {
                    _nPotushKol = value;
                    OnPropertyChanged("nPotushKol");
                }
            }
        }
        private Nullable<int> _nPotushKol;
    
        [DataMember]
        public Nullable<decimal> nPotushPl
        {
            get { return _nPotushPl; }
            set
            {
                if (_nPotushPl != value)
                {
                    _nPotushPl = value;
                    OnPropertyChanged("nPotushPl");
                }
            }
        }
        private Nullable<decimal> _nPotushPl;
    
        [DataMember]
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
    
        [DataMember]
        public Nullable<int> nPotushKolPdps
        {
            get { return _nPotushKolPdps; }
            set
            {
                if (_nPotushKolPdps != value)
                {
                    _nPotushKolPdps = value;
                    OnPropertyChanged("nPotushKolPdps");
                }
            }
        }
        private Nullable<int> _nPotushKolPdps;
    
        [DataMember]
        public Nullable<decimal> nPotushPlPdps
        {
            get { return _nPotushPlPdps; }
            set
            {
                if (_nPotushPlPdps != value)
                {
                    _nPotushPlPdps = value;
                    OnPropertyChanged("nPotushPlPdps");
                }
            }
        }
        private Nullable<decimal> _nPotushPlPdps;
    
        [DataMember]
        public Nullable<decimal> nPotushPokrPdps
        {
            get { return _nPotushPokrPdps; }
            set
            {
                if (_nPotushPokrPdps != value)
                {
                    _nPotushPokrPdps = value;
                    OnPropertyChanged("nPotushPokrPdps");
                }
            }
        }
        private Nullable<decimal> _nPotushPokrPdps;
    
        [DataMember]
        public Nullable<int> nPr
        {
            get { return _nPr; }
            set
            {
                if (_nPr != value)
                {
                    _nPr = value;
                    OnPropertyChanged("nPr");
                }
            }
        }
        private Nullable<int> _nPr;
    
        [DataMember]
        public Nullable<int> nSp
        {
            get { return _nSp; }
            set
            {
                if (_nSp != value)
                {
                    _nSp = value;
                    OnPropertyChanged("nSp");
                }
            }
        }
        private Nullable<int> _nSp;
    
        [DataMember]
        public string cVs
        {
            get { return _cVs; }
            set
            {
                // String != compares contents ordinally and case-sensitively, so "ab" to "AB"
                // counts as a change, while a different instance with equal text does not.
                if (_cVs != value)
                {
                    _cVs = value;
                    OnPropertyChanged("cVs");
                }
            }
        }
        private string _cVs;
    
        [DataMember]
        public Nullable<int> nNal
        {
            get { return _nNal; }
            set
            {
                // nNal is the last scalar property; like the others it goes through
                // OnPropertyChanged, which may move the tracker to Modified.
                if (_nNal != value)
                {
                    _nNal = value;
                    OnPropertyChanged("nNal");
                }
            }
        }
        private Nullable<int> _nNal;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                // ReferenceEquals means a different instance with the same id still counts as a
                // change and runs the fixup. The old value is captured first because FixupALO1
                // needs both the old and the new reference. OnNavigationPropertyChanged does not
                // touch State; the state changes only if the fixup's assignment to alo actually
                // changes the key.
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                // Same pattern as ALO1: compares by reference, keeps the old value for FixupTer1,
                // then raises the change.
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
    
        [DataMember]
        public Zona Zona1
        {
            get { return _zona1; }
            set
            {
                // Same pattern as ALO1, for the zone reference and FixupZona1.
                if (!ReferenceEquals(_zona1, value))
                {
                    var previousValue = _zona1;
                    _zona1 = value;
                    FixupZona1(previousValue);
                    OnNavigationPropertyChanged("Zona1");
                }
            }
        }
        private Zona _zona1;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are; any other state becomes Modified. Example:
            // Unchanged becomes Modified, Added stays Added. Here the state is assigned whether or
            // not ChangeTrackingEnabled is set.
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
        /// The interface event is implemented explicitly and forwards to the private
        /// _propertyChanged field, so subscribers must reach it through INotifyPropertyChanged.
        /// </summary>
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
            // The tracker is created lazily on first read, so ChangeTracker is never null from the
            // getter. Every setter that reads it can therefore rely on it being there.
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
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker's state changes can trigger the clearing below. Assigning null leaves no
                // subscription until the getter creates a fresh tracker.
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
            // On moving to Deleted, the three references are cleared, and through their fixups
            // this object is removed from the related collections. The key strings keep their
            // values, because a fixup with a null reference does not touch them.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between the two serialization callbacks below.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so the zona, ter and alo setters skip their mismatch
            // checks and the fixups return at once. This matters because the order in which keys
            // and references arrive would otherwise let one clear the other.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Once the graph is complete the flag is lowered, and tracking is enabled on every
            // deserialized instance.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual so subclasses can clear more references; each assignment goes through its setter
        /// and fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Ter1 = null;
            Zona1 = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupALO1(ALO previousValue)
        {
            // References assigned during deserialization are stored without syncing the
            // collections or the key.
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlinks this object from the collection of the previous ALO, if it is still there.
            if (previousValue != null && previousValue.avia_15.Contains(this))
            {
                previousValue.avia_15.Remove(this);
            }
    
            // Links the new ALO and copies its id into alo. The alo setter then sees ALO1.id equal
            // to the new value and keeps the reference. Example: linking an ALO with id "7" sets
            // alo to "7" and marks the state Modified unless it is Added or Deleted.
            if (ALO1 != null)
            {
                if (!ALO1.avia_15.Contains(this))
                {
                    ALO1.avia_15.Add(this);
                }
                alo = ALO1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the reference now assigned, the change has been
                // undone and the entry is removed. Otherwise the previous reference is recorded.
                // Example: original X, set to Y records X; setting back to X removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A related object that is not yet tracking starts tracking, so changes to it are
                // captured from then on.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue)
        {
            // Same flow as FixupALO1, for the territory reference, its avia_15 collection and the
            // ter key.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_15.Contains(this))
            {
                previousValue.avia_15.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_15.Contains(this))
                {
                    Ter1.avia_15.Add(this);
                }
                ter = Ter1.id;
            }
    
            // Original-value bookkeeping for Ter1, using the same undo rule as ALO1.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    
        private void FixupZona1(Zona previousValue)
        {
            // Same flow as FixupALO1, for the zone reference and the zona key.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_15.Contains(this))
            {
                previousValue.avia_15.Remove(this);
            }
    
            if (Zona1 != null)
            {
                if (!Zona1.avia_15.Contains(this))
                {
                    Zona1.avia_15.Add(this);
                }
                zona = Zona1.id;
            }
    
            // Original-value bookkeeping for Zona1; the newly attached zone starts tracking if it
            // has not already.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona1")
                    && ChangeTracker.OriginalValues["Zona1"] == Zona1)
                {
                    ChangeTracker.OriginalValues.Remove("Zona1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona1", previousValue);
                }
                if (Zona1 != null && !Zona1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona1.StartTracking();
                }
            }
        }

        #endregion
    }
}
