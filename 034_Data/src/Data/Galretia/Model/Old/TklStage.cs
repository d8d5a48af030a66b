/*
 * TklStage is an entity that carries a set of dates, areas and texts, a Guid key, a foreign key to
 * a TklProject, and five collections whose items each hold their own TklStage collection. Scalar
 * setters store the value and call OnPropertyChanged, which marks the stage Modified and raises
 * PropertyChanged. Navigation setters and the CollectionChanged handlers run fixup methods that
 * keep the other end of each link in step and record the change on the shared ObjectChangeTracker.
 * While deserialization is running, IsDeserializing suspends all of that fixup, and
 * OnDeserializedMethod turns change tracking on once the object is complete.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using Torsalin.Common.Attributes;
    
    
    /// <summary>
    /// IsReference=true makes the DataContractSerializer write each object once and refer back to
    /// it afterwards, which lets the cycles between a stage, its project and its collection items
    /// round-trip. The KnownType list names the types that can appear through the navigation
    /// members.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(TklStage))]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(TklFlightArea))]
    [KnownType(typeof(TklProject))]
    [KnownType(typeof(ISDMFire))]
    public class TklStage : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// These thirteen fields have no DataMember, so under the opt-in DataContract they are
        /// skipped on serialization and come back at their defaults (null, 0 or DateTime.MinValue)
        /// on a deserialized copy.
        /// </summary>
        private string isdmFiresText;
        private string terFiresText;
        private Nullable<System.DateTime> likvidationDate;
        private Nullable<double> isdmAreaSumm;
        private Nullable<double> terAreaSumm;
        private string isdmDeviationArea;
        private string terDeviationArea;
        private System.DateTime dateObnIsdm;
        private System.DateTime dateObnTer;
        private double isdmAreaObn;
        private double terAreaObn;
        private Nullable<System.DateTime> dateLiqIsdm;
        private Nullable<System.DateTime> dateLiqTer;
        /// <summary>
        /// Unlike the DataMember properties below, these setters have no equality check. Assigning
        /// the value a property already holds still raises PropertyChanged and, through
        /// OnPropertyChanged, moves an Unchanged stage to Modified.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string IsdmFiresText
        {
            get
            {
                return isdmFiresText;
            }
            set
            {
                isdmFiresText = value;
                OnPropertyChanged("IsdmFiresText");
            }
        }
        [NotVisibleForAudit(true)]
        public string TerFiresText
        {
            get
            {
                return terFiresText;
            }
            set
            {
                terFiresText = value;
                OnPropertyChanged("TerFiresText");
            }
        }
        [NotVisibleForAudit(true)]
        public Nullable<System.DateTime> LikvidationDate
        {
            get
            {
                return likvidationDate;
            }
            set
            {
                likvidationDate = value;
                OnPropertyChanged("LikvidationDate");
            }
        }
        [NotVisibleForAudit(true)]
        public Nullable<double> IsdmAreaSumm
        {
            get
            {
                return isdmAreaSumm;
            }
            set
            {
                isdmAreaSumm = value;
                OnPropertyChanged("IsdmAreaSumm");
            }
        }
        [NotVisibleForAudit(true)]
        public Nullable<double> TerAreaSumm
        {
            get
            {
                return terAreaSumm;
            }
            set
            {
                terAreaSumm = value;
                OnPropertyChanged("TerAreaSumm");
            }
        }
        [NotVisibleForAudit(true)]
        public string IsdmDeviationArea
        {
            get
            {
                return isdmDeviationArea;
            }
            set
            {
                isdmDeviationArea = value;
                OnPropertyChanged("IsdmDeviationArea");
            }
        }
        [NotVisibleForAudit(true)]
        public string TerDeviationArea
        {
            get
            {
                return terDeviationArea;
            }
            set
            {
                terDeviationArea = value;
                OnPropertyChanged("TerDeviationArea");
            }
        }
        /// <summary>
        /// DateObnIsdm and DateObnTer are non-nullable, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [NotVisibleForAudit(true)]
        public System.DateTime DateObnIsdm
        {
            get
            {
                return dateObnIsdm;
            }
            set
            {
                dateObnIsdm = value;
                OnPropertyChanged("DateObnIsdm");
            }
        }
        [NotVisibleForAudit(true)]
        public System.DateTime DateObnTer
        {
            get
            {
                return dateObnTer;
            }
            set
            {
                dateObnTer = value;
                OnPropertyChanged("DateObnTer");
            }
        }
        /// <summary>
        /// Non-nullable doubles, so a value that was never set reads as 0 and can't be told apart
        /// from a real zero.
        /// </summary>
        [NotVisibleForAudit(true)]
        public double IsdmAreaObn
        {
            get
            {
                return isdmAreaObn;
            }
            set
            {
                isdmAreaObn = value;
                OnPropertyChanged("IsdmAreaObn");
            }
        }
        [NotVisibleForAudit(true)]
        public double TerAreaObn
        {
            get
            {
                return terAreaObn;
            }
            set
            {
                terAreaObn = value;
                OnPropertyChanged("TerAreaObn");
            }
        }
        [NotVisibleForAudit(true)]
        public Nullable<System.DateTime> DateLiqIsdm
        {
            get
            {
                return dateLiqIsdm;
            }
            set
            {
                dateLiqIsdm = value;
                OnPropertyChanged("DateLiqIsdm");
            }
        }
        [NotVisibleForAudit(true)]
        public Nullable<System.DateTime> DateLiqTer
        {
            get
            {
                return dateLiqTer;
            }
            set
            {
                dateLiqTer = value;
                OnPropertyChanged("DateLiqTer");
            }
        }
        private System.Guid _id;
        /// <summary>
        /// Id is the key used by Equals and GetHashCode, and the setter guards it against changes
        /// once the stage is tracked.
        /// </summary>
        [DataMember()]
        public System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                // The equality test comes first, so assigning the current Guid again never throws,
                // even on a tracked stage.
                if (_id != value)
                {
                    // Example: tracking is enabled and the state is Unchanged or Modified, and a
                    // different Guid is assigned, so the setter throws. With tracking off, or in
                    // the Added state, the new key is stored and reported.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private string _comment;
        [DataMember()]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                // String != compares by value, so assigning an equal string from another instance
                // raises no change.
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }
        private Nullable<double> _verificationArea;
        [DataMember()]
        public Nullable<double> VerificationArea
        {
            get
            {
                return _verificationArea;
            }
            set
            {
                // The comparison is lifted over Nullable<double>. null to null counts as equal and
                // raises nothing, while null to 5.0 or 5.0 to null counts as a change.
                if (_verificationArea != value)
                {
                    _verificationArea = value;
                    OnPropertyChanged("VerificationArea");
                }
            }
        }
        private Nullable<double> _verificationLesnArea;
        [DataMember()]
        public Nullable<double> VerificationLesnArea
        {
            get
            {
                return _verificationLesnArea;
            }
            set
            {
                if (_verificationLesnArea != value)
                {
                    _verificationLesnArea = value;
                    OnPropertyChanged("VerificationLesnArea");
                }
            }
        }
        private string _media;
        [DataMember()]
        public string Media
        {
            get
            {
                return _media;
            }
            set
            {
                if (_media != value)
                {
                    _media = value;
                    OnPropertyChanged("Media");
                }
            }
        }
        private short _number;
        /// <summary>
        /// A short key-like number with no range check. Any short value, including negatives, is
        /// accepted.
        /// </summary>
        [DataMember()]
        public short Number
        {
            get
            {
                return _number;
            }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }
        private System.Guid _tklProjectId;
        /// <summary>
        /// TklProjectId is the foreign key that mirrors TklProject.Id. The setter and
        /// FixupTklProject keep the two in step.
        /// </summary>
        [DataMember()]
        public System.Guid TklProjectId
        {
            get
            {
                return _tklProjectId;
            }
            set
            {
                if (_tklProjectId != value)
                {
                    // The old key is recorded before the field is overwritten, so the tracker
                    // holds the value as it was before this assignment.
                    ChangeTracker.RecordOriginalValue("TklProjectId", _tklProjectId);
                    // During deserialization the reference and the key arrive separately in no
                    // fixed order, so the setter doesn't clear the reference then.
                    if (!IsDeserializing)
                    {
                        // If the loaded TklProject has a different Id, it is dropped. Setting it
                        // to null runs FixupTklProject, which removes this stage from that
                        // project's TklStage collection. It doesn't recurse, because a null
                        // project skips the key copy.
                        if (TklProject != null && TklProject.Id != value)
                        {
                            TklProject = null;
                        }
                    }
                    // When the change comes from the TklProject setter, FixupTklProject passes
                    // TklProject.Id here. That matches the loaded project, so the branch above
                    // leaves the reference alone.
                    _tklProjectId = value;
                    OnPropertyChanged("TklProjectId");
                }
            }
        }
        private Nullable<System.DateTime> _dateObnAct;
        [DataMember()]
        public Nullable<System.DateTime> DateObnAct
        {
            get
            {
                return _dateObnAct;
            }
            set
            {
                if (_dateObnAct != value)
                {
                    _dateObnAct = value;
                    OnPropertyChanged("DateObnAct");
                }
            }
        }
        private Nullable<System.DateTime> _dateLiqAct;
        [DataMember()]
        public Nullable<System.DateTime> DateLiqAct
        {
            get
            {
                return _dateLiqAct;
            }
            set
            {
                if (_dateLiqAct != value)
                {
                    _dateLiqAct = value;
                    OnPropertyChanged("DateLiqAct");
                }
            }
        }
        private Nullable<decimal> _plObnAct;
        [DataMember()]
        public Nullable<decimal> PlObnAct
        {
            get
            {
                return _plObnAct;
            }
            set
            {
                if (_plObnAct != value)
                {
                    _plObnAct = value;
                    OnPropertyChanged("PlObnAct");
                }
            }
        }
        private Nullable<decimal> _plLiqAct;
        [DataMember()]
        public Nullable<decimal> PlLiqAct
        {
            get
            {
                return _plLiqAct;
            }
            set
            {
                if (_plLiqAct != value)
                {
                    _plLiqAct = value;
                    OnPropertyChanged("PlLiqAct");
                }
            }
        }
        private Nullable<System.DateTime> _dateObnBj;
        [DataMember()]
        public Nullable<System.DateTime> DateObnBj
        {
            get
            {
                return _dateObnBj;
            }
            set
            {
                if (_dateObnBj != value)
                {
                    _dateObnBj = value;
                    OnPropertyChanged("DateObnBj");
                }
            }
        }
        private Nullable<System.DateTime> _dateLiqBj;
        [DataMember()]
        public Nullable<System.DateTime> DateLiqBj
        {
            get
            {
                return _dateLiqBj;
            }
            set
            {
                if (_dateLiqBj != value)
                {
                    _dateLiqBj = value;
                    OnPropertyChanged("DateLiqBj");
                }
            }
        }
        private Nullable<decimal> _plObnBj;
        [DataMember()]
        public Nullable<decimal> PlObnBj
        {
            get
            {
                return _plObnBj;
            }
            set
            {
                if (_plObnBj != value)
                {
                    _plObnBj = value;
                    OnPropertyChanged("PlObnBj");
                }
            }
        }
        private Nullable<decimal> _plLiqBj;
        [DataMember()]
        public Nullable<decimal> PlLiqBj
        {
            get
            {
                return _plLiqBj;
            }
            set
            {
                if (_plLiqBj != value)
                {
                    _plLiqBj = value;
                    OnPropertyChanged("PlLiqBj");
                }
            }
        }

        /// <summary>
        /// Two stages are equal when their Ids match, so separate instances loaded for the same key
        /// compare equal in collections such as TklStage.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TklStage;
            // A non-TklStage, null, or an object still deserializing falls back to object
            // reference equality, because Id may not be assigned yet.
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            return Id.Equals(other.Id);
        }
    
        /// <summary>
        /// The hash comes from Id alone, which matches Equals for any two stages with the same Id.
        /// It stays stable because the Id setter refuses key changes on a tracked stage unless it
        /// is Added.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        /// <summary>
        /// This collection is created on first read, with the fixup handler attached, so the getter
        /// never returns null.
        /// </summary>
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
        [DataMember()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                if (_avia_22_KrupFire == null)
                {
                    _avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                }
                return _avia_22_KrupFire;
            }
            set
            {
                // Assigning the same collection instance does nothing. Only a different instance
                // goes through the rewiring below.
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    // Swapping in another collection would skip the per-item fixup and the
                    // tracker's addition and removal records, so it is only allowed while tracking
                    // is off, for example during setup or deserialization.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler is detached from the old collection so later edits to it no
                    // longer reach this stage, and then it is attached to the new one. A null
                    // assignment leaves no handler, and the next read of the getter creates a
                    // fresh empty collection.
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged -= Fixupavia_22_KrupFire;
                    }
                    _avia_22_KrupFire = value;
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                    }
                    // The navigation change is reported without touching ChangeTracker.State.
                    // Membership changes are recorded per item by the fixup handler instead.
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        /// <summary>
        /// Same lazy creation and guarded replacement as avia_22_KrupFire, wired to FixupAvia_23.
        /// </summary>
        private TrackableCollection<Avia_23> _avia_23;
        [DataMember()]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                if (_avia_23 == null)
                {
                    _avia_23 = new TrackableCollection<Avia_23>();
                    _avia_23.CollectionChanged += FixupAvia_23;
                }
                return _avia_23;
            }
            set
            {
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        /// <summary>
        /// Same pattern, wired to FixupFires.
        /// </summary>
        private TrackableCollection<Fires> _fires;
        [DataMember()]
        public TrackableCollection<Fires> Fires
        {
            get
            {
                if (_fires == null)
                {
                    _fires = new TrackableCollection<Fires>();
                    _fires.CollectionChanged += FixupFires;
                }
                return _fires;
            }
            set
            {
                if (!ReferenceEquals(_fires, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_fires != null)
                    {
                        _fires.CollectionChanged -= FixupFires;
                    }
                    _fires = value;
                    if (_fires != null)
                    {
                        _fires.CollectionChanged += FixupFires;
                    }
                    OnNavigationPropertyChanged("Fires");
                }
            }
        }
        /// <summary>
        /// Same pattern, wired to FixupTklFlightArea.
        /// </summary>
        private TrackableCollection<TklFlightArea> _tklFlightArea;
        [DataMember()]
        public TrackableCollection<TklFlightArea> TklFlightArea
        {
            get
            {
                if (_tklFlightArea == null)
                {
                    _tklFlightArea = new TrackableCollection<TklFlightArea>();
                    _tklFlightArea.CollectionChanged += FixupTklFlightArea;
                }
                return _tklFlightArea;
            }
            set
            {
                if (!ReferenceEquals(_tklFlightArea, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_tklFlightArea != null)
                    {
                        _tklFlightArea.CollectionChanged -= FixupTklFlightArea;
                    }
                    _tklFlightArea = value;
                    if (_tklFlightArea != null)
                    {
                        _tklFlightArea.CollectionChanged += FixupTklFlightArea;
                    }
                    OnNavigationPropertyChanged("TklFlightArea");
                }
            }
        }
        private TklProject _tklProject;
        /// <summary>
        /// The single reference end of the link with TklProject. Its TklStage collection holds the
        /// inverse side.
        /// </summary>
        [DataMember()]
        public TklProject TklProject
        {
            get
            {
                return _tklProject;
            }
            set
            {
                // The field is assigned before FixupTklProject runs, because the fixup reads the
                // new value through the TklProject property and receives the old one as
                // previousValue.
                if (!ReferenceEquals(_tklProject, value))
                {
                    var previousValue = _tklProject;
                    _tklProject = value;
                    FixupTklProject(previousValue);
                    OnNavigationPropertyChanged("TklProject");
                }
            }
        }
        /// <summary>
        /// Same lazy creation and guarded replacement as the other collections, wired to
        /// FixupISDMFire.
        /// </summary>
        private TrackableCollection<ISDMFire> _iSDMFire;
        [DataMember()]
        public TrackableCollection<ISDMFire> ISDMFire
        {
            get
            {
                if (_iSDMFire == null)
                {
                    _iSDMFire = new TrackableCollection<ISDMFire>();
                    _iSDMFire.CollectionChanged += FixupISDMFire;
                }
                return _iSDMFire;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFire, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_iSDMFire != null)
                    {
                        _iSDMFire.CollectionChanged -= FixupISDMFire;
                    }
                    _iSDMFire = value;
                    if (_iSDMFire != null)
                    {
                        _iSDMFire.CollectionChanged += FixupISDMFire;
                    }
                    OnNavigationPropertyChanged("ISDMFire");
                }
            }
        }

        /// <summary>
        /// Scalar changes move an Unchanged or Modified stage to Modified. Added and Deleted are
        /// kept, so a new stage stays pending insert and a deleted one stays pending delete.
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
        /// Used for navigation and collection properties. It only notifies listeners and leaves the
        /// object state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The interface event is implemented explicitly and forwards to the private
        /// _propertyChanged, so subscribers have to go through INotifyPropertyChanged.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Each access can create a tracker, so calls such as OnPropertyChanged never see null.
        /// Replacing the tracker moves the HandleObjectStateChanging subscription from the old one
        /// to the new one.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker created lazily here starts with whatever ChangeTrackingEnabled default
                // ObjectChangeTracker has. OnDeserializedMethod is the point in this file that
                // switches it on.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing first means a discarded tracker can no longer clear this stage's
                // navigation properties when its state changes.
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
        /// When the state is about to become Deleted, every link is cut, so the deleted stage no
        /// longer shows up in its project's or items' TklStage collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod. Equals and every fixup
        /// method check it to skip their work while members are still being filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is populated, so property setters that run during
            // deserialization skip their fixup.
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared first, then tracking is enabled, so changes made after
            // deserialization are recorded while the loaded state itself is not.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Its signature matches ObjectStateChanging, so it can be attached to another object's
        /// tracker. When that object moves to Deleted, this stage is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Runs from HandleObjectStateChanging on deletion. Each collection's Clear goes through
        /// its CollectionChanged handler, and setting TklProject to null runs FixupTklProject,
        /// which takes this stage out of the project's TklStage.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            avia_22_KrupFire.Clear();
            Avia_23.Clear();
            Fires.Clear();
            TklFlightArea.Clear();
            TklProject = null;
            ISDMFire.Clear();
        }

        private void FixupTklProject(TklProject previousValue)
        {
            // Skipped during deserialization, because the project's TklStage collection arrives on
            // its own and adding to it here could duplicate entries.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks on both sides keep each stage in a project's TklStage collection
            // once, even when the other end's fixup calls back into this one.
            if (previousValue != null && previousValue.TklStage.Contains(this))
            {
                previousValue.TklStage.Remove(this);
            }
    
            if (TklProject != null)
            {
                if (!TklProject.TklStage.Contains(this))
                {
                    TklProject.TklStage.Add(this);
                }
                // Copies the key through the TklProjectId setter, so the foreign key is recorded
                // too. Clearing the project leaves TklProjectId unchanged.
                TklProjectId = TklProject.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the project changes from A to B and A is recorded as the original. When
                // it changes back from B to A, the recorded A equals the current project, so the
                // entry is removed and the reference no longer counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("TklProject")
                    && ChangeTracker.OriginalValues["TklProject"] == TklProject)
                {
                    ChangeTracker.OriginalValues.Remove("TklProject");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TklProject", previousValue);
                }
                // A newly attached project that isn't tracked yet has StartTracking called, so
                // edits to it from here on are recorded as well.
                if (TklProject != null && !TklProject.ChangeTracker.ChangeTrackingEnabled)
                {
                    TklProject.StartTracking();
                }
            }
        }

        /// <summary>
        /// Keeps each avia_22_KrupFire item's TklStage collection in step with this stage's
        /// collection and records the change while tracking is on.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items and doesn't change membership, so nothing is linked,
            // unlinked or recorded.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            // A Replace event fills both NewItems and OldItems, so both loops run: the incoming
            // item is linked and the outgoing one is unlinked.
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    if (!item.TklStage.Contains(this))
                    {
                        item.TklStage.Add(this);
                    }
                    // The item has StartTracking called before the addition is recorded, so the
                    // item's own later changes are tracked too.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    // The Contains check stops a removal made from the item's side from trying to
                    // remove this stage again.
                    if (item.TklStage.Contains(this))
                    {
                        item.TklStage.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same linking as Fixupavia_22_KrupFire for the Avia_23 collection. Each added item gains
        /// this stage in its TklStage, and each removed item loses it.
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    if (!item.TklStage.Contains(this))
                    {
                        item.TklStage.Add(this);
                    }
                    // Additions are recorded under "Avia_23" only while this stage is tracking.
                    // With tracking off, only the inverse link is maintained.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (item.TklStage.Contains(this))
                    {
                        item.TklStage.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for Fires. An item added twice is linked back only once, because of the
        /// Contains check.
        /// </summary>
        private void FixupFires(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Fires item in e.NewItems)
                {
                    if (!item.TklStage.Contains(this))
                    {
                        item.TklStage.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Fires item in e.OldItems)
                {
                    if (item.TklStage.Contains(this))
                    {
                        item.TklStage.Remove(this);
                    }
                    // The removal is recorded under "Fires" so the tracker knows which links were
                    // dropped.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for TklFlightArea. The early return for deserialization applies here too.
        /// </summary>
        private void FixupTklFlightArea(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (TklFlightArea item in e.NewItems)
                {
                    if (!item.TklStage.Contains(this))
                    {
                        item.TklStage.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TklFlightArea", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (TklFlightArea item in e.OldItems)
                {
                    if (item.TklStage.Contains(this))
                    {
                        item.TklStage.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklFlightArea", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for ISDMFire. ClearNavigationProperties ends with ISDMFire.Clear, which
        /// goes through this handler.
        /// </summary>
        private void FixupISDMFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (ISDMFire item in e.NewItems)
                {
                    if (!item.TklStage.Contains(this))
                    {
                        item.TklStage.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An untracked ISDMFire has StartTracking called before its addition is
                        // recorded under "ISDMFire".
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ISDMFire", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ISDMFire item in e.OldItems)
                {
                    if (item.TklStage.Contains(this))
                    {
                        item.TklStage.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ISDMFire", item);
                    }
                }
            }
        }

    }
}
