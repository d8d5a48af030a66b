/*
 * Holds one serializable record with a string key, three string link values (pri_kpri, ter, alo)
 * and a set of numeric counts, and keeps each link string in step with its matching reference
 * (Prinad, Ter1, ALO1). Assigning a reference runs a fixup that moves this object from the old
 * parent's avia_2_1 collection to the new one, copies the parent's id into the link string, and
 * reports the previous reference to the change tracker. Assigning a link string that differs from
 * the current parent's id drops that reference. Scalar changes raise PropertyChanged and set the
 * tracker state to Modified unless it is Added or Deleted. Deserialization suspends these fixups
 * and turns tracking on when it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Linq;
using System.Data.Objects;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// With DataContractSerializer, KnownType lets the listed types appear in this graph, and
    /// IsReference=true writes shared objects once by reference, so a parent whose avia_2_1
    /// collection points back at this object can be serialized without endless recursion.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(ALO))]
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class avia_2_1 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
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
                    // The key can still change freely before tracking is enabled or while the
                    // object is Added; otherwise the assignment throws and _id stays as it was.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string pri_kpri
        {
            get
            {
                return _pri_kpri;
            }
            set
            {
                if (_pri_kpri != value)
                {
                    // The old value is passed to the tracker before the field is overwritten, so
                    // what is recorded is the value held before this assignment.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // While deserializing, the reference and the string are set separately in
                    // whatever order the serializer uses, so they are not cross-checked here.
                    if (!IsDeserializing)
                    {
                        // Example: Prinad.id is "A"; assigning "B" sets Prinad to null, which runs
                        // FixupPrinad and removes this object from that parent's collection;
                        // assigning "A" keeps the reference.
                        if (this.Prinad != null && this.Prinad.id != value)
                        {
                            this.Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        [DataMember]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // Same rule as pri_kpri: a mismatch with Ter1.id detaches Ter1, but only
                    // outside deserialization.
                    if (!IsDeserializing)
                    {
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
            get
            {
                return _alo;
            }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    // Same rule as pri_kpri: a mismatch with ALO1.id detaches ALO1, but only
                    // outside deserialization.
                    if (!IsDeserializing)
                    {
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
    
        [DataMember]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                // Unlike the three link strings, the numeric properties pass no old value to the
                // tracker; a change only sets the state and raises PropertyChanged.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        [DataMember]
        public Nullable<int> nVsego
        {
            get
            {
                return _nVsego;
            }
            set
            {
                // The lifted != on Nullable<int> treats two nulls as equal and null versus a
                // number as different, so assigning null to a property that is already null raises
                // nothing.
                if (_nVsego != value)
                {	
                    _nVsego = value;
                    OnPropertyChanged("nVsego");
                }
            }
        }
        private Nullable<int> _nVsego;
    
        [DataMember]
        public Nullable<int> nObn
        {
            get
            {
                return _nObn;
            }
            set
            {
                if (_nObn != value)
                {	
                    _nObn = value;
                    OnPropertyChanged("nObn");
                }
            }
        }
        private Nullable<int> _nObn;
    
        [DataMember]
        public Nullable<int> nOsm
        {
            get
            {
                return _nOsm;
            }
            set
            {
                if (_nOsm != value)
                {	
                    _nOsm = value;
                    OnPropertyChanged("nOsm");
                }
            }
        }
        private Nullable<int> _nOsm;
    
        [DataMember]
        public Nullable<int> nOtsAvia
        {
            get
            {
                return _nOtsAvia;
            }
            set
            {
                if (_nOtsAvia != value)
                {	
                    _nOtsAvia = value;
                    OnPropertyChanged("nOtsAvia");
                }
            }
        }
        private Nullable<int> _nOtsAvia;
    
        [DataMember]
        public Nullable<int> nOtsPog
        {
            get
            {
                return _nOtsPog;
            }
            set
            {
                if (_nOtsPog != value)
                {	
                    _nOtsPog = value;
                    OnPropertyChanged("nOtsPog");
                }
            }
        }
        private Nullable<int> _nOtsPog;
    
        [DataMember]
        public Nullable<int> nOtsProch
        {
            get
            {
                return _nOtsProch;
            }
            set
            {
                if (_nOtsProch != value)
                {	
                    _nOtsProch = value;
                    OnPropertyChanged("nOtsProch");
                }
            }
        }
        private Nullable<int> _nOtsProch;
    
        [DataMember]
        public Nullable<int> nOtsNeobh
        {
            get
            {
                return _nOtsNeobh;
            }
            set
            {
                if (_nOtsNeobh != value)
                {	
                    _nOtsNeobh = value;
                    OnPropertyChanged("nOtsNeobh");
                }
            }
        }
        private Nullable<int> _nOtsNeobh;
    
        [DataMember]
        public Nullable<int> nOther
        {
            get
            {
                return _nOther;
            }
            set
            {
                if (_nOther != value)
                {	
                    _nOther = value;
                    OnPropertyChanged("nOther");
                }
            }
        }
        private Nullable<int> _nOther;
    
        [DataMember]
        public Nullable<int> nOpozd
        {
            get
            {
                return _nOpozd;
            }
            set
            {
                if (_nOpozd != value)
                {	
                    _nOpozd = value;
                    OnPropertyChanged("nOpozd");
                }
            }
        }
        private Nullable<int> _nOpozd;
    
        [DataMember]
        public Nullable<int> nOhrVsego
        {
            get
            {
                return _nOhrVsego;
            }
            set
            {
                if (_nOhrVsego != value)
                {	
                    _nOhrVsego = value;
                    OnPropertyChanged("nOhrVsego");
                }
            }
        }
        private Nullable<int> _nOhrVsego;
    
        [DataMember]
        public Nullable<int> nOhrBorba
        {
            get
            {
                return _nOhrBorba;
            }
            set
            {
                if (_nOhrBorba != value)
                {	
                    _nOhrBorba = value;
                    OnPropertyChanged("nOhrBorba");
                }
            }
        }
        private Nullable<int> _nOhrBorba;
    
        [DataMember]
        public Nullable<int> nProchVsego
        {
            get
            {
                return _nProchVsego;
            }
            set
            {
                if (_nProchVsego != value)
                {	
                    _nProchVsego = value;
                    OnPropertyChanged("nProchVsego");
                }
            }
        }
        private Nullable<int> _nProchVsego;
    
        [DataMember]
        public Nullable<int> nProchTrain
        {
            get
            {
                return _nProchTrain;
            }
            set
            {
                if (_nProchTrain != value)
                {	
                    _nProchTrain = value;
                    OnPropertyChanged("nProchTrain");
                }
            }
        }
        private Nullable<int> _nProchTrain;
    
        #endregion

        #region Navigation Properties
    
        [DataMember]
        public ALO ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                // Reference comparison, not id comparison: a different instance with the same id
                // still counts as a change and runs the fixup.
                if (!ReferenceEquals(_aLO1, value))
                {
                    // The old reference is captured before it is overwritten, so the fixup can
                    // remove this object from the old parent's collection.
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        [DataMember]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    // The previous value is kept for FixupPrinad, which detaches from it and
                    // reports it to the tracker.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMember]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    // The previous value is kept for FixupTer1, which detaches from it and reports
                    // it to the tracker.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
    
        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added object stays Added and a Deleted object stays Deleted; any other state,
            // including Unchanged, becomes Modified.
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
        /// Reference changes do not set Modified directly. The fixup's assignment to the link
        /// string does so through OnPropertyChanged, but only when the id actually differs.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: subscribers must go through an INotifyPropertyChanged
        /// reference to attach a handler.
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

    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access, so ChangeTracker never returns null from
                // the getter. The state handler is attached at creation.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the tracker being replaced, so that tracker can no
                // longer clear this object's references. Setting null is allowed; the next get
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
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted clears the references; other state changes are ignored
            // here.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Set only by the two serialization callbacks below; the link setters and fixups read it.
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
            // Tracking is switched on after every deserialization, regardless of the tracker state
            // that was received.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each null assignment goes through its setter and fixup, so this object is removed
            // from every parent collection that still holds it.
            ALO1 = null;
            this.Prinad = null;
            Ter1 = null;
        }
    
        private void FixupALO1(ALO previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Checking Contains first means a previous parent that no longer lists this object is
            // left untouched.
            if (previousValue != null && previousValue.avia_2_1.Contains(this))
            {
                previousValue.avia_2_1.Remove(this);
            }
    
            // When the new reference is null, the alo string keeps its old value; only a non-null
            // parent overwrites it.
            if (ALO1 != null)
            {
                // The Contains guard prevents a duplicate entry when the parent's collection
                // already holds this object, for example after the parent side added it first.
                if (!ALO1.avia_2_1.Contains(this))
                {
                    ALO1.avia_2_1.Add(this);
                }
                // Writing the parent's id through the alo setter does not clear ALO1 again,
                // because that setter sees ALO1.id equal to the new value.
                alo = ALO1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares object references. Example: the original is A. Setting B
                // finds no entry, so A is reported as the original. Setting A again finds an entry
                // equal to the current ALO1 and removes it, so a round trip leaves no recorded
                // change.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                        && (ChangeTracker.OriginalValues["ALO1"] == ALO1))
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached parent that is not yet tracking is started, so later edits to
                // it are tracked as well.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        private void FixupPrinad(Prinad previousValue)
        {
            // During deserialization the collections and link strings arrive in the serialized
            // data, so no fixup is done.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_2_1.Contains(this))
            {
                previousValue.avia_2_1.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.avia_2_1.Contains(this))
                {
                    Prinad.avia_2_1.Add(this);
                }
                // This assignment cannot loop: the pri_kpri setter compares against Prinad.id,
                // finds it equal, and keeps the reference.
                pri_kpri = Prinad.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same round-trip rule as for ALO1: returning to the recorded original removes the
                // entry instead of reporting a new one.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                        && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached Prinad that is not yet tracking is started.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The previous Ter is unlinked only if its collection still contains this object.
            if (previousValue != null && previousValue.avia_2_1.Contains(this))
            {
                previousValue.avia_2_1.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_2_1.Contains(this))
                {
                    Ter1.avia_2_1.Add(this);
                }
                // This copies Ter1.id into ter. The ter setter then sees matching ids and leaves
                // Ter1 in place.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same round-trip rule as for the other references: resetting Ter1 to its recorded
                // original removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                        && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached Ter1 that is not yet tracking is started.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }


        #endregion

    }
}
