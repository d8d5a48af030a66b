/*
 * Holds one dated record of a fire's state as a self-tracking data-contract entity: scalar values,
 * keys that point at a fire, an intensity and several classifiers, and three child collections.
 * Each key property and its object reference are kept in step by the Fixup methods, which run when
 * a reference is set or a child collection changes. The key setters drop a reference that no
 * longer matches. A shared ObjectChangeTracker records original values and collection changes and
 * sets the state to Modified on scalar edits; when it reports Deleted, references are cleared and
 * subscribed children mark themselves deleted. While deserializing, all fixup is skipped, and
 * tracking is switched on afterwards.
 */
using System;
using System.Collections.Generic;
using Torsalin.Common.Attributes;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference makes the serializer keep object identity, so the cycles formed by the two-way
    /// links (this record inside a fire's Dinamika collection and that fire in Fires) are written
    /// once and rebuilt as the same instances. The KnownType list lets the linked types be resolved
    /// when they appear in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Data.Galretia.Model.Old.Dinamika))]
    [KnownType(typeof(Data.Galretia.Model.Old.DinamikaKvartal))]
    [KnownType(typeof(Data.Galretia.Model.Old.Intensity))]
    [KnownType(typeof(Data.Galretia.Model.Old.Fires))]
    [KnownType(typeof(Data.Galretia.Model.Old.Nevisad))]
    [KnownType(typeof(Data.Galretia.Model.Old.Plhar))]
    [KnownType(typeof(Data.Galretia.Model.Old.Pstate))]
    [KnownType(typeof(Data.Galretia.Model.Old.Pvid))]
    [KnownType(typeof(Data.Galretia.Model.Old.PeopleWork))]
    [KnownType(typeof(Data.Galretia.Model.Old.TechnicWork))]
    public class Dinamika : IObjectWithChangeTracker, INotifyPropertyChanged
    {
    	#region Primitive Properties
    
        /// <summary>
        /// Primary key. Once tracking is on, it may change only while the state is Added: a tracked
        /// record in state Unchanged throws on any new id, while a freshly added or untracked one
        /// accepts it. Equals and GetHashCode also rest on it.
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
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Key of the linked fire. Trace: Fires has id F1 and id_fires is set to F2. The setter
        /// clears Fires first, which runs FixupFires; that removes this record from F1's collection
        /// and, since Fires is now null, sets id_fires to null through this same setter. Control
        /// then returns and the outer assignment stores F2. The reference must be dropped before
        /// _id_fires is written, or that nested null would overwrite the new value.
        /// </summary>
        [DataMember]
        public string id_fires
        {
            get { return _id_fires; }
            set
            {
                if (_id_fires != value)
                {
                    // Only the key properties that back a reference hand their old value to the
                    // tracker; the plain scalars only raise OnPropertyChanged.
                    ChangeTracker.RecordOriginalValue("id_fires", _id_fires);
                    // During deserialization the serializer may set the key before or after the
                    // reference, so the reference is left alone then.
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
        /// Plain scalar: a real change marks the record Modified (unless it is Added or Deleted)
        /// and notifies listeners, and assigning the same value does nothing.
        /// </summary>
        [DataMember]
        public System.DateTime tDateTime
        {
            get { return _tDateTime; }
            set
            {
                if (_tDateTime != value)
                {
                    _tDateTime = value;
                    OnPropertyChanged("tDateTime");
                }
            }
        }
        private System.DateTime _tDateTime;
    
        [DataMember]
        public string cKvartal
        {
            get { return _cKvartal; }
            set
            {
                if (_cKvartal != value)
                {
                    _cKvartal = value;
                    OnPropertyChanged("cKvartal");
                }
            }
        }
        private string _cKvartal;
    
        /// <summary>
        /// Key of the linked Pvid, matched against Pvid.id_pvid. The comparisons use lifted
        /// nullable operators: setting null while a Pvid with id 3 is linked counts as a mismatch
        /// (3 != null) and unlinks it, while null against null is equal and keeps it.
        /// </summary>
        [DataMember]
        public Nullable<decimal> id_pvid
        {
            get { return _id_pvid; }
            set
            {
                if (_id_pvid != value)
                {
                    ChangeTracker.RecordOriginalValue("id_pvid", _id_pvid);
                    if (!IsDeserializing)
                    {
                        if (Pvid != null && Pvid.id_pvid != value)
                        {
                            Pvid = null;
                        }
                    }
                    _id_pvid = value;
                    OnPropertyChanged("id_pvid");
                }
            }
        }
        private Nullable<decimal> _id_pvid;
    
        /// <summary>
        /// Key of the linked Nevisad, matched against its kod rather than a property of the same
        /// name; it follows the same unlink rule as id_pvid.
        /// </summary>
        [DataMember]
        public Nullable<decimal> id_nevisad
        {
            get { return _id_nevisad; }
            set
            {
                if (_id_nevisad != value)
                {
                    ChangeTracker.RecordOriginalValue("id_nevisad", _id_nevisad);
                    if (!IsDeserializing)
                    {
                        if (Nevisad != null && Nevisad.kod != value)
                        {
                            Nevisad = null;
                        }
                    }
                    _id_nevisad = value;
                    OnPropertyChanged("id_nevisad");
                }
            }
        }
        private Nullable<decimal> _id_nevisad;
    
        /// <summary>
        /// Key of the linked Plhar, also matched against that object's kod.
        /// </summary>
        [DataMember]
        public Nullable<decimal> id_plhar
        {
            get { return _id_plhar; }
            set
            {
                if (_id_plhar != value)
                {
                    ChangeTracker.RecordOriginalValue("id_plhar", _id_plhar);
                    if (!IsDeserializing)
                    {
                        if (Plhar != null && Plhar.kod != value)
                        {
                            Plhar = null;
                        }
                    }
                    _id_plhar = value;
                    OnPropertyChanged("id_plhar");
                }
            }
        }
        private Nullable<decimal> _id_plhar;
    
        /// <summary>
        /// Nullable scalars compare by the lifted != operator, so changing 5 to null or null to 5
        /// raises a change, and null to null does not.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPles
        {
            get { return _nPles; }
            set
            {
                if (_nPles != value)
                {
                    _nPles = value;
                    OnPropertyChanged("nPles");
                }
            }
        }
        private Nullable<decimal> _nPles;
    
        [DataMember]
        public Nullable<decimal> nPneles
        {
            get { return _nPneles; }
            set
            {
                if (_nPneles != value)
                {
                    _nPneles = value;
                    OnPropertyChanged("nPneles");
                }
            }
        }
        private Nullable<decimal> _nPneles;
    
        [DataMember]
        public Nullable<decimal> nPverh
        {
            get { return _nPverh; }
            set
            {
                if (_nPverh != value)
                {
                    _nPverh = value;
                    OnPropertyChanged("nPverh");
                }
            }
        }
        private Nullable<decimal> _nPverh;
    
        [DataMember]
        public Nullable<decimal> nPpodz
        {
            get { return _nPpodz; }
            set
            {
                if (_nPpodz != value)
                {
                    _nPpodz = value;
                    OnPropertyChanged("nPpodz");
                }
            }
        }
        private Nullable<decimal> _nPpodz;
    
        [DataMember]
        public Nullable<decimal> nPr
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
        private Nullable<decimal> _nPr;
    
        [DataMember]
        public Nullable<decimal> nSp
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
        private Nullable<decimal> _nSp;
    
        [DataMember]
        public Nullable<decimal> nDost
        {
            get { return _nDost; }
            set
            {
                if (_nDost != value)
                {
                    _nDost = value;
                    OnPropertyChanged("nDost");
                }
            }
        }
        private Nullable<decimal> _nDost;
    
        /// <summary>
        /// Non-nullable key of the linked Pstate. Setting a different kod drops a Pstate whose kod
        /// no longer matches. Because kod cannot be null, FixupPstate never resets it, so setting
        /// Pstate to null leaves kod at its last value.
        /// </summary>
        [DataMember]
        public decimal kod
        {
            get { return _kod; }
            set
            {
                if (_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("kod", _kod);
                    if (!IsDeserializing)
                    {
                        if (Pstate != null && Pstate.kod != value)
                        {
                            Pstate = null;
                        }
                    }
                    _kod = value;
                    OnPropertyChanged("kod");
                }
            }
        }
        private decimal _kod;
    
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
        public Nullable<decimal> nDostAvia
        {
            get { return _nDostAvia; }
            set
            {
                if (_nDostAvia != value)
                {
                    _nDostAvia = value;
                    OnPropertyChanged("nDostAvia");
                }
            }
        }
        private Nullable<decimal> _nDostAvia;
    
        [DataMember]
        public Nullable<decimal> nPneles2008
        {
            get { return _nPneles2008; }
            set
            {
                if (_nPneles2008 != value)
                {
                    _nPneles2008 = value;
                    OnPropertyChanged("nPneles2008");
                }
            }
        }
        private Nullable<decimal> _nPneles2008;
    
        [DataMember]
        public Nullable<decimal> nPles_ar
        {
            get { return _nPles_ar; }
            set
            {
                if (_nPles_ar != value)
                {
                    _nPles_ar = value;
                    OnPropertyChanged("nPles_ar");
                }
            }
        }
        private Nullable<decimal> _nPles_ar;
    
        [DataMember]
        public Nullable<decimal> nPverh_ar
        {
            get { return _nPverh_ar; }
            set
            {
                if (_nPverh_ar != value)
                {
                    _nPverh_ar = value;
                    OnPropertyChanged("nPverh_ar");
                }
            }
        }
        private Nullable<decimal> _nPverh_ar;
    
        [DataMember]
        public Nullable<decimal> nPpodz_ar
        {
            get { return _nPpodz_ar; }
            set
            {
                if (_nPpodz_ar != value)
                {
                    _nPpodz_ar = value;
                    OnPropertyChanged("nPpodz_ar");
                }
            }
        }
        private Nullable<decimal> _nPpodz_ar;
    
        [DataMember]
        public Nullable<decimal> nPneles_ar
        {
            get { return _nPneles_ar; }
            set
            {
                if (_nPneles_ar != value)
                {
                    _nPneles_ar = value;
                    OnPropertyChanged("nPneles_ar");
                }
            }
        }
        private Nullable<decimal> _nPneles_ar;
    
        [DataMember]
        public Nullable<decimal> nPneles2008_ar
        {
            get { return _nPneles2008_ar; }
            set
            {
                if (_nPneles2008_ar != value)
                {
                    _nPneles2008_ar = value;
                    OnPropertyChanged("nPneles2008_ar");
                }
            }
        }
        private Nullable<decimal> _nPneles2008_ar;
    
        [DataMember]
        public string cVydel
        {
            get { return _cVydel; }
            set
            {
                if (_cVydel != value)
                {
                    _cVydel = value;
                    OnPropertyChanged("cVydel");
                }
            }
        }
        private string _cVydel;
    
        [DataMember]
        public Nullable<decimal> FireBorderLength
        {
            get { return _fireBorderLength; }
            set
            {
                if (_fireBorderLength != value)
                {
                    _fireBorderLength = value;
                    OnPropertyChanged("FireBorderLength");
                }
            }
        }
        private Nullable<decimal> _fireBorderLength;
    
        [DataMember]
        public Nullable<decimal> PlpokZas
        {
            get { return _plpokZas; }
            set
            {
                if (_plpokZas != value)
                {
                    _plpokZas = value;
                    OnPropertyChanged("PlpokZas");
                }
            }
        }
        private Nullable<decimal> _plpokZas;
    
        [DataMember]
        public Nullable<decimal> PlpokExpl
        {
            get { return _plpokExpl; }
            set
            {
                if (_plpokExpl != value)
                {
                    _plpokExpl = value;
                    OnPropertyChanged("PlpokExpl");
                }
            }
        }
        private Nullable<decimal> _plpokExpl;
    
        [DataMember]
        public Nullable<decimal> PlpokRez
        {
            get { return _plpokRez; }
            set
            {
                if (_plpokRez != value)
                {
                    _plpokRez = value;
                    OnPropertyChanged("PlpokRez");
                }
            }
        }
        private Nullable<decimal> _plpokRez;
    
        /// <summary>
        /// String key of the linked Intensity. String inequality is by value, so assigning an equal
        /// but separate string instance is no change.
        /// </summary>
        [DataMember]
        public string IntensityId
        {
            get { return _intensityId; }
            set
            {
                if (_intensityId != value)
                {
                    ChangeTracker.RecordOriginalValue("IntensityId", _intensityId);
                    if (!IsDeserializing)
                    {
                        if (Intensity != null && Intensity.IntensityId != value)
                        {
                            Intensity = null;
                        }
                    }
                    _intensityId = value;
                    OnPropertyChanged("IntensityId");
                }
            }
        }
        private string _intensityId;
    
        [DataMember]
        public string FireManager
        {
            get { return _fireManager; }
            set
            {
                if (_fireManager != value)
                {
                    _fireManager = value;
                    OnPropertyChanged("FireManager");
                }
            }
        }
        private string _fireManager;
    
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        private string _description;
    
        [DataMember]
        public bool DangerNP
        {
            get { return _dangerNP; }
            set
            {
                if (_dangerNP != value)
                {
                    _dangerNP = value;
                    OnPropertyChanged("DangerNP");
                }
            }
        }
        private bool _dangerNP;
    
        [DataMember]
        public Nullable<decimal> ActiveBurningArea
        {
            get { return _activeBurningArea; }
            set
            {
                if (_activeBurningArea != value)
                {
                    _activeBurningArea = value;
                    OnPropertyChanged("ActiveBurningArea");
                }
            }
        }
        private Nullable<decimal> _activeBurningArea;

        /// <summary>
        /// Two records are equal when both carry the same id. While deserializing, or while this
        /// record has no id yet, equality falls back to reference identity, since the id may not be
        /// assigned at that point. A record with an id compared against one without returns false,
        /// because string.Equals(null) is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Dinamika;
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            if (this.id == null)
                return base.Equals(obj);
            return id.Equals(other.id);
        }

        /// <summary>
        /// Matches Equals: the hash is identity-based before id is set and id-based after. The hash
        /// changes when id goes from null to a value, so set id before the record goes into a
        /// hashed collection such as a HashSet or a dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();
            else
                return id.GetHashCode();
        }
        #endregion
    
    	#region Navigation Properties
    
        /// <summary>
        /// The first read creates the collection and attaches FixupDinamikaKvartal. Adding to it on
        /// a new record therefore already links the child back and subscribes it to cascade delete.
        /// </summary>
        [DataMember]
        public TrackableCollection<DinamikaKvartal> DinamikaKvartal
        {
            get
            {
                if (_dinamikaKvartal == null)
                {
                    _dinamikaKvartal = new TrackableCollection<DinamikaKvartal>();
                    _dinamikaKvartal.CollectionChanged += FixupDinamikaKvartal;
                }
                return _dinamikaKvartal;
            }
            set
            {
                // Replacing the whole collection is allowed only while tracking is off; with
                // tracking on it throws. Handlers and cascade-delete subscriptions move from the
                // old collection's items to the new one's. The new items' Dinamika references are
                // not set here, because no CollectionChanged event is raised for items already
                // inside.
                if (!ReferenceEquals(_dinamikaKvartal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_dinamikaKvartal != null)
                    {
                        _dinamikaKvartal.CollectionChanged -= FixupDinamikaKvartal;
                        foreach (var dinamikaKvartal in _dinamikaKvartal)
                        {
                            ChangeTracker.ObjectStateChanging -= dinamikaKvartal.HandleCascadeDelete;
                        }
                    }
                    _dinamikaKvartal = value;
                    if (_dinamikaKvartal != null)
                    {
                        _dinamikaKvartal.CollectionChanged += FixupDinamikaKvartal;
                        foreach (var dinamikaKvartal in _dinamikaKvartal)
                        {
                            ChangeTracker.ObjectStateChanging += dinamikaKvartal.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("DinamikaKvartal");
                }
            }
        }
        private TrackableCollection<DinamikaKvartal> _dinamikaKvartal;
    
        /// <summary>
        /// The ReferenceEquals guard ignores setting the same instance again, which also stops
        /// re-entry when a fixup sets the reference back to the value it already has. The previous
        /// instance is passed to FixupIntensity so the tracker can record it.
        /// </summary>
        [DataMember]
        public Intensity Intensity
        {
            get { return _intensity; }
            set
            {
                if (!ReferenceEquals(_intensity, value))
                {
                    var previousValue = _intensity;
                    _intensity = value;
                    FixupIntensity(previousValue);
                    OnNavigationPropertyChanged("Intensity");
                }
            }
        }
        private Intensity _intensity;
    
        /// <summary>
        /// Unlike Intensity, setting Fires also updates the fire's own Dinamika collection through
        /// FixupFires: this record leaves the previous fire's collection and joins the new one's.
        /// </summary>
        [DataMember]
        public Fires Fires
        {
            get { return _fires; }
            set
            {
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
    
        [DataMember]
        public Nevisad Nevisad
        {
            get { return _nevisad; }
            set
            {
                if (!ReferenceEquals(_nevisad, value))
                {
                    var previousValue = _nevisad;
                    _nevisad = value;
                    FixupNevisad(previousValue);
                    OnNavigationPropertyChanged("Nevisad");
                }
            }
        }
        private Nevisad _nevisad;
    
        [DataMember]
        public Plhar Plhar
        {
            get { return _plhar; }
            set
            {
                if (!ReferenceEquals(_plhar, value))
                {
                    var previousValue = _plhar;
                    _plhar = value;
                    FixupPlhar(previousValue);
                    OnNavigationPropertyChanged("Plhar");
                }
            }
        }
        private Plhar _plhar;
    
        /// <summary>
        /// Setting a Pstate copies its kod into kod; clearing the reference leaves kod as it was.
        /// </summary>
        [DataMember]
        public Pstate Pstate
        {
            get { return _pstate; }
            set
            {
                if (!ReferenceEquals(_pstate, value))
                {
                    var previousValue = _pstate;
                    _pstate = value;
                    FixupPstate(previousValue);
                    OnNavigationPropertyChanged("Pstate");
                }
            }
        }
        private Pstate _pstate;
    
        [DataMember]
        public Pvid Pvid
        {
            get { return _pvid; }
            set
            {
                if (!ReferenceEquals(_pvid, value))
                {
                    var previousValue = _pvid;
                    _pvid = value;
                    FixupPvid(previousValue);
                    OnNavigationPropertyChanged("Pvid");
                }
            }
        }
        private Pvid _pvid;
    
        /// <summary>
        /// Follows the same lazy creation and replacement rules as DinamikaKvartal, with
        /// FixupPeopleWork as the handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<PeopleWork> PeopleWork
        {
            get
            {
                if (_peopleWork == null)
                {
                    _peopleWork = new TrackableCollection<PeopleWork>();
                    _peopleWork.CollectionChanged += FixupPeopleWork;
                }
                return _peopleWork;
            }
            set
            {
                if (!ReferenceEquals(_peopleWork, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_peopleWork != null)
                    {
                        _peopleWork.CollectionChanged -= FixupPeopleWork;
                        foreach (var peopleWork in _peopleWork)
                        {
                            ChangeTracker.ObjectStateChanging -= peopleWork.HandleCascadeDelete;
                        }
                    }
                    _peopleWork = value;
                    if (_peopleWork != null)
                    {
                        _peopleWork.CollectionChanged += FixupPeopleWork;
                        foreach (var peopleWork in _peopleWork)
                        {
                            ChangeTracker.ObjectStateChanging += peopleWork.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("PeopleWork");
                }
            }
        }
        private TrackableCollection<PeopleWork> _peopleWork;
    
        /// <summary>
        /// Follows the same lazy creation and replacement rules as DinamikaKvartal, with
        /// FixupTechnicWork as the handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<TechnicWork> TechnicWork
        {
            get
            {
                if (_technicWork == null)
                {
                    _technicWork = new TrackableCollection<TechnicWork>();
                    _technicWork.CollectionChanged += FixupTechnicWork;
                }
                return _technicWork;
            }
            set
            {
                if (!ReferenceEquals(_technicWork, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_technicWork != null)
                    {
                        _technicWork.CollectionChanged -= FixupTechnicWork;
                        foreach (var technicWork in _technicWork)
                        {
                            ChangeTracker.ObjectStateChanging -= technicWork.HandleCascadeDelete;
                        }
                    }
                    _technicWork = value;
                    if (_technicWork != null)
                    {
                        _technicWork.CollectionChanged += FixupTechnicWork;
                        foreach (var technicWork in _technicWork)
                        {
                            ChangeTracker.ObjectStateChanging += technicWork.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("TechnicWork");
                }
            }
        }
        private TrackableCollection<TechnicWork> _technicWork;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Used by the scalar and key setters. An Unchanged or Modified record becomes Modified,
        /// while Added stays Added and Deleted stays Deleted, so a new or removed record is not
        /// turned into an update. The event is then raised with the property name.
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
        /// Reference and collection changes only notify listeners; the state is not set to Modified
        /// here, because the Fixup methods record such changes in the tracker instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly over a private event, so subscribers reach it only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging, so any setter that
        /// touches ChangeTracker on a fresh record makes one. As a DataMember it travels with the
        /// record. The setter moves the subscription from the old tracker to the new one, so a
        /// replaced tracker no longer triggers this record's cleanup.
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
        /// When this record's tracker reports a change to Deleted, every reference is set to null
        /// through its setter, running the matching Fixup method, and each child collection is
        /// cleared.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
          	if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

    	/// <summary>
    	/// True between OnDeserializingMethod and OnDeserializedMethod. While it is set, key
    	/// setters keep their references and every Fixup method returns at once, so values the
    	/// serializer assigns in any order don't cascade into each other or into the tracker.
    	/// Equals also falls back to identity during this window.
    	/// </summary>
    	protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Ends the deserializing window and switches tracking on, so a record that arrives over
        /// the wire is tracked from then on. Edits made before this point are not recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Subscribed by a parent to that parent's own tracker, for example by Intensity when this
        /// record is in its Dinamika collection. When the parent goes to Deleted, this record marks
        /// itself deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Called from HandleObjectStateChanging. References go through their setters, so each
        /// Fixup runs and clears its key. The exception is kod, which stays as it is because
        /// FixupPstate never resets it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            DinamikaKvartal.Clear();
            Intensity = null;
            Fires = null;
            Nevisad = null;
            Plhar = null;
            Pstate = null;
            Pvid = null;
            PeopleWork.Clear();
            TechnicWork.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps IntensityId in step with Intensity and records the old reference. The intensity's
        /// own Dinamika collection is not touched here; Intensity.FixupDinamika makes the reverse
        /// link when a record is added on that side.
        /// </summary>
        private void FixupIntensity(Intensity previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Intensity != null)
            {
                // The new key equals Intensity.IntensityId, so the IntensityId setter does not
                // drop the reference it is being called for.
                IntensityId = Intensity.IntensityId;
            }
            else if (!skipKeys)
            {
                // With skipKeys true, a cleared reference leaves the key as it was; otherwise the
                // key becomes null too.
                IntensityId = null;
            }
    
            // If the reference returns to the value already stored as original, that entry is
            // removed, so the change counts as undone. Example: the original intensity is A, it is
            // set to B, then back to A; the second fixup finds A stored under Intensity and
            // removes it. In any other case the previous value is passed to RecordOriginalValue.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Intensity")
                    && ChangeTracker.OriginalValues["Intensity"] == Intensity)
                {
                    ChangeTracker.OriginalValues.Remove("Intensity");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Intensity", previousValue);
                }
                // If a newly linked intensity has its own tracker off, StartTracking is called on
                // it, so the related object joins tracking along with this record.
                if (Intensity != null && !Intensity.ChangeTracker.ChangeTrackingEnabled)
                {
                    Intensity.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Uses the same key and original-value bookkeeping as FixupIntensity, and also maintains
        /// the fire's Dinamika collection on both the old and the new fire.
        /// </summary>
        private void FixupFires(Fires previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Removes this record from the previous fire's Dinamika collection only if it is
            // present, so clearing an already detached link does nothing there.
            if (previousValue != null && previousValue.Dinamika.Contains(this))
            {
                previousValue.Dinamika.Remove(this);
            }
    
            if (Fires != null)
            {
                // The Contains check keeps this record from appearing twice in the new fire's
                // collection when that side has already added it.
                if (!Fires.Dinamika.Contains(this))
                {
                    Fires.Dinamika.Add(this);
                }
    			                // The key comes from the linked fire's id, and the id_fires setter
    			                // keeps the reference because the ids match.
    			                id_fires = Fires.id;
            }
            else if (!skipKeys)
            {
                id_fires = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Fires")
                    && ChangeTracker.OriginalValues["Fires"] == Fires)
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
    
        /// <summary>
        /// Works like FixupIntensity, with the Nevisad's kod as the source for id_nevisad.
        /// </summary>
        private void FixupNevisad(Nevisad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Nevisad != null)
            {
                id_nevisad = Nevisad.kod;
            }
            else if (!skipKeys)
            {
                id_nevisad = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Nevisad")
                    && ChangeTracker.OriginalValues["Nevisad"] == Nevisad)
                {
                    ChangeTracker.OriginalValues.Remove("Nevisad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nevisad", previousValue);
                }
                if (Nevisad != null && !Nevisad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Nevisad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupIntensity, with the Plhar's kod as the source for id_plhar.
        /// </summary>
        private void FixupPlhar(Plhar previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Plhar != null)
            {
                id_plhar = Plhar.kod;
            }
            else if (!skipKeys)
            {
                id_plhar = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Plhar")
                    && ChangeTracker.OriginalValues["Plhar"] == Plhar)
                {
                    ChangeTracker.OriginalValues.Remove("Plhar");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Plhar", previousValue);
                }
                if (Plhar != null && !Plhar.ChangeTracker.ChangeTrackingEnabled)
                {
                    Plhar.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// There is no skipKeys parameter and no branch for a null Pstate, because kod is a
        /// non-nullable decimal. Example: a Pstate with kod 4 is linked, then Pstate is set to
        /// null, and kod stays 4.
        /// </summary>
        private void FixupPstate(Pstate previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Pstate != null)
            {
                kod = Pstate.kod;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pstate")
                    && ChangeTracker.OriginalValues["Pstate"] == Pstate)
                {
                    ChangeTracker.OriginalValues.Remove("Pstate");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pstate", previousValue);
                }
                if (Pstate != null && !Pstate.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pstate.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Copies Pvid.id_pvid into id_pvid; the rest matches FixupIntensity.
        /// </summary>
        private void FixupPvid(Pvid previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (Pvid != null)
            {
                id_pvid = Pvid.id_pvid;
            }
            else if (!skipKeys)
            {
                id_pvid = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pvid")
                    && ChangeTracker.OriginalValues["Pvid"] == Pvid)
                {
                    ChangeTracker.OriginalValues.Remove("Pvid");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pvid", previousValue);
                }
                if (Pvid != null && !Pvid.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pvid.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handler on the DinamikaKvartal collection. It keeps each child's Dinamika reference, the
        /// tracker's collection records and the cascade-delete subscriptions in step with the
        /// collection's content.
        /// </summary>
        private void FixupDinamikaKvartal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // A move only reorders items, so no link or record changes.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            // A Replace carries both NewItems and OldItems, so an item swap runs both loops: the
            // new item is linked and the old one unlinked.
            if (e.NewItems != null)
            {
                foreach (DinamikaKvartal item in e.NewItems)
                {
                    item.Dinamika = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // With tracking on here, an added child whose tracker is off has
                        // StartTracking called on it before the addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DinamikaKvartal", item);
                    }
                    // The cascade subscription is made whether or not tracking is on, so deleting
                    // this record also reaches children that were added while it was untracked.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DinamikaKvartal item in e.OldItems)
                {
                    // The child is unlinked only if it still points here, so a child already moved
                    // to another record by its own setter keeps that link.
                    if (ReferenceEquals(item.Dinamika, this))
                    {
                        item.Dinamika = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DinamikaKvartal", item);
                    }
                    // Removing the cascade subscription means a detached child is not deleted
                    // along with this record.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Takes the same steps as FixupDinamikaKvartal for PeopleWork items, recorded under
        /// PeopleWork.
        /// </summary>
        private void FixupPeopleWork(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (PeopleWork item in e.NewItems)
                {
                    item.Dinamika = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PeopleWork", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PeopleWork item in e.OldItems)
                {
                    if (ReferenceEquals(item.Dinamika, this))
                    {
                        item.Dinamika = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PeopleWork", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Takes the same steps as FixupDinamikaKvartal for TechnicWork items, recorded under
        /// TechnicWork.
        /// </summary>
        private void FixupTechnicWork(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (TechnicWork item in e.NewItems)
                {
                    item.Dinamika = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TechnicWork", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TechnicWork item in e.OldItems)
                {
                    if (ReferenceEquals(item.Dinamika, this))
                    {
                        item.Dinamika = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TechnicWork", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

        /// <summary>
        /// Plain auto-properties outside the tracking: setting them neither marks the record
        /// Modified nor raises PropertyChanged. Copy carries PeopleList and TechnicList over, but
        /// not VSList.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string TechnicList { get; set; }

        [NotVisibleForAudit(true)]
        public string PeopleList { get; set; }

        [NotVisibleForAudit(true)]
        public string VSList { get; set; }

        /// <summary>
        /// The links and the border length under the names the client's view models read.
        /// </summary>
        [NotVisibleForAudit(true)] public Pvid cm_pvid { get { return Pvid; } }
        [NotVisibleForAudit(true)] public Nevisad cm_nevisad { get { return Nevisad; } }
        [NotVisibleForAudit(true)] public Plhar cm_plhar { get { return Plhar; } }
        [NotVisibleForAudit(true)] public Pstate cm_sost { get { return Pstate; } }
        [NotVisibleForAudit(true)] public Intensity cm_intense { get { return Intensity; } }
        [NotVisibleForAudit(true)] public Nullable<decimal> nFireBorderLength { get { return FireBorderLength; } }

        /// <summary>
        /// Classification by form 5 and the counts of teams and vehicles by kind. Like the lists
        /// above they are no columns of this model and are not sent over the wire; whoever loads
        /// the report fills them.
        /// </summary>
        [NotVisibleForAudit(true)] public Pvid cm_pvid5 { get; set; }
        [NotVisibleForAudit(true)] public Nevisad cm_nevisad5 { get; set; }
        [NotVisibleForAudit(true)] public Plhar cm_plhar5 { get; set; }
        [NotVisibleForAudit(true)] public string sYaPloPers_Mod { get; set; }
        [NotVisibleForAudit(true)] public string sYaPloMehan_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal nPles_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_pd_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_lpr_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_spavp_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_ZOCh_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal nPneles_Mod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_pcht { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_ptsvch { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_pl { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_mplch { get; set; }
        [NotVisibleForAudit(true)] public decimal nPneles_AeroMod { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_ss { get; set; }
        [NotVisibleForAudit(true)] public decimal cm_vsja { get; set; }

        /// <summary>
        /// Serialized and hidden from property grids. Its setter is private, so code outside this
        /// class cannot assign it, while the serializer fills it as a DataMember.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        [NotVisibleForAudit(true)]
        public Nullable<decimal> por_kod { get; private set; }

        /// <summary>
        /// Builds a new record from this one. The id is not copied, so the copy compares by
        /// identity until it gets one, and tDateTime is set to the current local time. The
        /// classifier and intensity references point at the same instances as the source's, not at
        /// copies. Description, FireManager, DangerNP, ActiveBurningArea, nPr, nSp, nDost,
        /// nDostAvia, dEdit and VSList keep their defaults, and Fires is not set, only id_fires.
        /// </summary>
        public Dinamika Copy()
        {
            // Each reference is assigned before its key: the reference's fixup fills the key, and
            // the later key assignment changes nothing when the source's key and reference agree.
            // Example: a Pvid with id_pvid 7 sets copy.id_pvid to 7, and the following id_pvid = 7
            // is equal and ignored.
            var copy = new Dinamika
            {
                id_fires = id_fires,
                tDateTime = DateTime.Now,
                Pstate = Pstate,
                kod = kod,
                Pvid = Pvid,
                id_pvid = id_pvid,
                Intensity = Intensity,
                IntensityId = IntensityId,
                FireBorderLength = FireBorderLength,
                cVydel = cVydel,
                cKvartal = cKvartal,
                Plhar = Plhar,
                id_plhar = id_plhar,
                Nevisad = Nevisad,
                id_nevisad = id_nevisad,
                nPles = nPles,
                nPverh = nPverh,
                nPpodz = nPpodz,
                nPneles2008 = nPneles2008,
                nPneles = nPneles,
                PlpokExpl = PlpokExpl,
                PlpokRez = PlpokRez,
                PlpokZas = PlpokZas,
                nPles_ar = nPles_ar,
                nPverh_ar = nPverh_ar,
                nPpodz_ar = nPpodz_ar,
                nPneles2008_ar = nPneles2008_ar,
                nPneles_ar = nPneles_ar,
                PeopleList = PeopleList,
                TechnicList = TechnicList
            };

            // Each child goes through its own Copy and is added to the new record's collection.
            // That collection's fixup handler points the child at the copy and subscribes it to
            // the copy's cascade delete.
            foreach (var peopleWork in PeopleWork)
            {
                var peopleWorkCopy = peopleWork.Copy();
                peopleWorkCopy.DinamikaId = id;
                copy.PeopleWork.Add(peopleWorkCopy);
            }

            foreach (var technicWork in TechnicWork)
            {
                var technicWorkCopy = technicWork.Copy();
                technicWorkCopy.DinamikaId = id;
                copy.TechnicWork.Add(technicWorkCopy);
            }

            foreach (var dinamikaKvartal in DinamikaKvartal)
            {
                var dinamikaKvartalCopy = dinamikaKvartal.Copy();
                dinamikaKvartalCopy.DinamikaId = id;
                copy.DinamikaKvartal.Add(dinamikaKvartalCopy);
            }

            return copy;
        }

        /// <summary>
        /// Shown as the state name and the time, or the time alone when no Pstate is linked.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string DisplayName
        {
            get
            {
                // The format dd.MM HH:mm gives a two-digit day and month and 24-hour time without
                // the year; the colon is the current culture's time separator.
                return (Pstate != null ? Pstate.name + ", " : "") + tDateTime.ToString("dd.MM HH:mm");
            }
        }

        /// <summary>
        /// Returns DisplayName, so controls that fall back to ToString show the same text.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
    
}
