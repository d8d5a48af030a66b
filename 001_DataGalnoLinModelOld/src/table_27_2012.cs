/*
 * Holds one table_27_2012 record as a serializable entity that reports its own changes. Each value
 * property raises PropertyChanged and, through OnPropertyChanged, moves the ChangeTracker to
 * Modified unless it is Added or Deleted. The single reference, Dolg, is kept in step with the
 * DolgId key and with the Dolg.table_27_2012 collection by FixupDolg, which also records the prior
 * Dolg as an original value while tracking is on. Deserialization sets IsDeserializing so setters
 * skip that fixup while members are restored, and it ends by enabling tracking. When the tracker
 * reports a change whose new state is Deleted, Dolg is cleared and the record leaves that
 * collection.
 */
using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.Metadata.Edm;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// KnownType lets the data contract serializer accept Dolg instances reached through the Dolg
    /// member. IsReference=true writes shared objects once and refers to them afterwards, which the
    /// two-way link between this record and Dolg.table_27_2012 needs in order to serialize without
    /// endless recursion.
    /// </summary>
    [KnownType(typeof(Dolg))]
    [DataContract(IsReference=true)]
    public class table_27_2012: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key property. Once tracking is enabled it can change only while the state is Added. For
        /// example, a tracked record in state Unchanged throws InvalidOperationException on any new
        /// id. Assigning the same id does nothing, because the equality check runs before the key
        /// check.
        /// </summary>
        [DataMember()]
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
		
        /// <summary>
        /// Plain string property: it writes the field and calls OnPropertyChanged, records no
        /// original value and is tied to no reference. String != compares by value, so an equal
        /// string raises nothing, while null and the empty string count as different values.
        /// </summary>
        [DataMember()]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
		
        /// <summary>
        /// Assigning the current value is ignored, so only a real change marks the record Modified.
        /// </summary>
        [DataMember()]
        public short Year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private short _year;
		
        [DataMember()]
        public string OrgName
        {
            get
            {
                return _orgName;
            }
            set
            {
                if (_orgName != value)
                {
                    _orgName = value;
                    OnPropertyChanged("OrgName");
                }
            }
        }
        private string _orgName;
		
        [DataMember()]
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (_location != value)
                {
                    _location = value;
                    OnPropertyChanged("Location");
                }
            }
        }
        private string _location;
		
        /// <summary>
        /// DateTime equality compares only ticks. Assigning the same instant with a different Kind
        /// counts as no change and keeps the old Kind.
        /// </summary>
        [DataMember()]
        public System.DateTime AccidentTime
        {
            get
            {
                return _accidentTime;
            }
            set
            {
                if (_accidentTime != value)
                {
                    _accidentTime = value;
                    OnPropertyChanged("AccidentTime");
                }
            }
        }
        private System.DateTime _accidentTime;
		
        [DataMember()]
        public string FIO
        {
            get
            {
                return _fIO;
            }
            set
            {
                if (_fIO != value)
                {
                    _fIO = value;
                    OnPropertyChanged("FIO");
                }
            }
        }
        private string _fIO;
		
        [DataMember()]
        public System.DateTime Birthday
        {
            get
            {
                return _birthday;
            }
            set
            {
                if (_birthday != value)
                {
                    _birthday = value;
                    OnPropertyChanged("Birthday");
                }
            }
        }
        private System.DateTime _birthday;
		
        /// <summary>
        /// Foreign key mirrored by Dolg. RecordOriginalValue gets the old key before anything
        /// changes. Outside deserialization, a loaded Dolg whose id no longer matches is detached
        /// before the new key is stored. For example, with DolgId "A" and Dolg.id "A", assigning
        /// "B" sets Dolg to null, which removes this record from that Dolg's collection, and then
        /// stores "B".
        /// </summary>
        [DataMember()]
        public string DolgId
        {
            get
            {
                return _dolgId;
            }
            set
            {
                if (_dolgId != value)
                {
                    ChangeTracker.RecordOriginalValue("DolgId", _dolgId);
                    if (!IsDeserializing)
                    {
                        if (this.Dolg != null && this.Dolg.id != value)
                        {
                            this.Dolg = null;
                        }
                    }
                    _dolgId = value;
                    OnPropertyChanged("DolgId");
                }
            }
        }
        private string _dolgId;
		
        /// <summary>
        /// Decimal equality ignores scale: with 1.0 stored, assigning 1.00 counts as no change, so
        /// nothing is raised and the stored value keeps scale 1.
        /// </summary>
        [DataMember()]
        public decimal WorkDuration
        {
            get
            {
                return _workDuration;
            }
            set
            {
                if (_workDuration != value)
                {
                    _workDuration = value;
                    OnPropertyChanged("WorkDuration");
                }
            }
        }
        private decimal _workDuration;
		
        [DataMember()]
        public string InjuryInfo
        {
            get
            {
                return _injuryInfo;
            }
            set
            {
                if (_injuryInfo != value)
                {
                    _injuryInfo = value;
                    OnPropertyChanged("InjuryInfo");
                }
            }
        }
        private string _injuryInfo;
		
        [DataMember()]
        public string Circumstances
        {
            get
            {
                return _circumstances;
            }
            set
            {
                if (_circumstances != value)
                {
                    _circumstances = value;
                    OnPropertyChanged("Circumstances");
                }
            }
        }
        private string _circumstances;
		
        [DataMember()]
        public string Finding
        {
            get
            {
                return _finding;
            }
            set
            {
                if (_finding != value)
                {
                    _finding = value;
                    OnPropertyChanged("Finding");
                }
            }
        }
        private string _finding;
		
        [DataMember()]
        public string Guilties
        {
            get
            {
                return _guilties;
            }
            set
            {
                if (_guilties != value)
                {
                    _guilties = value;
                    OnPropertyChanged("Guilties");
                }
            }
        }
        private string _guilties;
		
        [DataMember()]
        public string Defects
        {
            get
            {
                return _defects;
            }
            set
            {
                if (_defects != value)
                {
                    _defects = value;
                    OnPropertyChanged("Defects");
                }
            }
        }
        private string _defects;
		
        [DataMember()]
        public string FightMeasures
        {
            get
            {
                return _fightMeasures;
            }
            set
            {
                if (_fightMeasures != value)
                {
                    _fightMeasures = value;
                    OnPropertyChanged("FightMeasures");
                }
            }
        }
        private string _fightMeasures;
		
        [DataMember()]
        public string Remedies
        {
            get
            {
                return _remedies;
            }
            set
            {
                if (_remedies != value)
                {
                    _remedies = value;
                    OnPropertyChanged("Remedies");
                }
            }
        }
        private string _remedies;
		
        /// <summary>
        /// Lifted comparison: null against any number counts as a change, while two nulls do not.
        /// Values are limited to 0–255 by byte.
        /// </summary>
        [DataMember()]
        public Nullable<byte> MaritalStatus
        {
            get
            {
                return _maritalStatus;
            }
            set
            {
                if (_maritalStatus != value)
                {
                    _maritalStatus = value;
                    OnPropertyChanged("MaritalStatus");
                }
            }
        }
        private Nullable<byte> _maritalStatus;
		
        [DataMember()]
        public string ChildrenInfo
        {
            get
            {
                return _childrenInfo;
            }
            set
            {
                if (_childrenInfo != value)
                {
                    _childrenInfo = value;
                    OnPropertyChanged("ChildrenInfo");
                }
            }
        }
        private string _childrenInfo;
		
        [DataMember()]
        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }
        private string _notes;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Reference identity, not equality, decides whether anything happens. The field is written
        /// before FixupDolg runs, so the fixup sees the new object in Dolg and the old one in
        /// previousValue. This setter does not mark the state Modified itself; that only happens
        /// when FixupDolg's DolgId assignment actually changes the key.
        /// </summary>
        [DataMember()]
        public Dolg Dolg
        {
            get
            {
                return _dolg;
            }
            set
            {
                if (!object.ReferenceEquals(_dolg, value))
                {
                    var previousValue = _dolg;
                    _dolg = value;
                    FixupDolg(previousValue);
                    OnNavigationPropertyChanged("Dolg");
                }
            }
        }
        private Dolg _dolg;
        #endregion

        #region ChangeTracking

        /// <summary>
        /// Called by every value property after its field is written. Unchanged or Modified becomes
        /// Modified, and Added and Deleted are left alone, so neither is overwritten. The state is
        /// written whether or not ChangeTrackingEnabled is set.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Used for Dolg: it only notifies listeners and leaves the tracker state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: listeners can subscribe only through an INotifyPropertyChanged
        /// reference. Their handlers go into the private _propertyChanged event, which both notify
        /// methods raise.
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
        /// Created on first read, so code that reads ChangeTracker, such as the id setter, never
        /// gets null from the getter. The setter moves the HandleObjectStateChanging subscription
        /// from the old tracker to the new one. Assigning null leaves no tracker until the next
        /// read creates a fresh one.
        /// </summary>
        [DataMember()]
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
        /// Only a change whose new state is Deleted acts here; it detaches Dolg through
        /// ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The DolgId setter and
        /// FixupDolg read it to skip detaching, collection updates and original-value recording
        /// while members are being filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members are set. It turns tracking on, which from then on blocks id
        /// changes unless the state is Added, and makes FixupDolg record original values.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Goes through the Dolg setter so FixupDolg removes this record from the old Dolg's
        /// collection. FixupDolg leaves DolgId unchanged when Dolg becomes null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Dolg = null;
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the link consistent after Dolg changes. The Contains checks mean the
        /// record joins a collection at most once and is removed only when present. Copying Dolg.id
        /// into DolgId does not loop back, because the DolgId setter only detaches Dolg when the
        /// ids differ.
        /// </summary>
        private void FixupDolg(Dolg previousValue)
        {
            // During deserialization, links, keys and original values are taken as they arrive and
            // nothing is adjusted.
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_27_2012.Contains(this))
            {
                previousValue.table_27_2012.Remove(this);
            }
        
            if (Dolg != null)
            {
                if (!Dolg.table_27_2012.Contains(this))
                {
                    Dolg.table_27_2012.Add(this);
                }
                DolgId = Dolg.id;
            } 
            // With tracking on, an assignment that returns Dolg to the object stored under "Dolg"
            // in OriginalValues drops that entry, since the link is back where it started; any
            // other assignment records previousValue. For example, with D1 stored and D2 current,
            // assigning D1 removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Dolg")
                    && ChangeTracker.OriginalValues["Dolg"] == Dolg)
                {
                    ChangeTracker.OriginalValues.Remove("Dolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dolg", previousValue);
                }
                // A newly linked Dolg whose ChangeTrackingEnabled is false gets StartTracking
                // called on it.
                if (Dolg != null && !Dolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dolg.StartTracking();
                }
            }
        }

        #endregion
    }
}
