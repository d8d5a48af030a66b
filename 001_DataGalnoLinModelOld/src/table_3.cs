/*
 * Holds one table_3 record as a serializable entity that tracks its own changes. It has two
 * references: Ter1, mirrored by the ter key and Ter.table_3, and Dolg, mirrored by nDolgSpec and
 * Dolg.table_3. Each value property raises PropertyChanged and marks the ChangeTracker Modified
 * unless it is Added or Deleted. Each key setter detaches a reference whose id no longer matches,
 * and each reference setter runs a fixup that moves this record between collections, copies the
 * key and records the previous reference as an original value. IsDeserializing suspends those
 * steps while members are restored, and a change of the tracker to Deleted clears both references.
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
    /// Both related types are declared so the serializer accepts them in the graph.
    /// IsReference=true lets the cycles through Ter.table_3 and Dolg.table_3 serialize once by
    /// reference.
    /// </summary>
    [KnownType(typeof(Dolg))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class table_3: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key property. With tracking on and the state anything but Added, a different value
        /// throws before the field changes. Assigning an equal string is ignored before the check.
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
        /// Key for Ter1. With ter "A" and Ter1.id "A", assigning "B" first sets Ter1 to null. That
        /// removes this record from that Ter's table_3 collection but leaves ter untouched, because
        /// FixupTer1 does not clear the key. The setter then stores "B".
        /// </summary>
        [DataMember()]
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
		
        /// <summary>
        /// Decimal equality ignores scale, so replacing 2012 with 2012.0 raises nothing.
        /// </summary>
        [DataMember()]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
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
		
        /// <summary>
        /// Lifted comparison: null against a number counts as a change, two nulls do not. The
        /// nullable int properties below all follow this pattern.
        /// </summary>
        [DataMember()]
        public Nullable<int> nKadrPlan
        {
            get
            {
                return _nKadrPlan;
            }
            set
            {
                if (_nKadrPlan != value)
                {
                    _nKadrPlan = value;
                    OnPropertyChanged("nKadrPlan");
                }
            }
        }
        private Nullable<int> _nKadrPlan;
		
        [DataMember()]
        public Nullable<int> nKadrFact
        {
            get
            {
                return _nKadrFact;
            }
            set
            {
                if (_nKadrFact != value)
                {
                    _nKadrFact = value;
                    OnPropertyChanged("nKadrFact");
                }
            }
        }
        private Nullable<int> _nKadrFact;
		
        [DataMember()]
        public Nullable<int> nKadrPotr
        {
            get
            {
                return _nKadrPotr;
            }
            set
            {
                if (_nKadrPotr != value)
                {
                    _nKadrPotr = value;
                    OnPropertyChanged("nKadrPotr");
                }
            }
        }
        private Nullable<int> _nKadrPotr;
		
        [DataMember()]
        public Nullable<int> nKvalPlan
        {
            get
            {
                return _nKvalPlan;
            }
            set
            {
                if (_nKvalPlan != value)
                {
                    _nKvalPlan = value;
                    OnPropertyChanged("nKvalPlan");
                }
            }
        }
        private Nullable<int> _nKvalPlan;
		
        [DataMember()]
        public Nullable<int> nKvalFact
        {
            get
            {
                return _nKvalFact;
            }
            set
            {
                if (_nKvalFact != value)
                {
                    _nKvalFact = value;
                    OnPropertyChanged("nKvalFact");
                }
            }
        }
        private Nullable<int> _nKvalFact;
		
        [DataMember()]
        public Nullable<int> nKvalPotr
        {
            get
            {
                return _nKvalPotr;
            }
            set
            {
                if (_nKvalPotr != value)
                {
                    _nKvalPotr = value;
                    OnPropertyChanged("nKvalPotr");
                }
            }
        }
        private Nullable<int> _nKvalPotr;
		
        [DataMember()]
        public Nullable<int> nDopPlan
        {
            get
            {
                return _nDopPlan;
            }
            set
            {
                if (_nDopPlan != value)
                {
                    _nDopPlan = value;
                    OnPropertyChanged("nDopPlan");
                }
            }
        }
        private Nullable<int> _nDopPlan;
		
        [DataMember()]
        public Nullable<int> nDopFact
        {
            get
            {
                return _nDopFact;
            }
            set
            {
                if (_nDopFact != value)
                {
                    _nDopFact = value;
                    OnPropertyChanged("nDopFact");
                }
            }
        }
        private Nullable<int> _nDopFact;
		
        [DataMember()]
        public Nullable<int> nDopPotr
        {
            get
            {
                return _nDopPotr;
            }
            set
            {
                if (_nDopPotr != value)
                {
                    _nDopPotr = value;
                    OnPropertyChanged("nDopPotr");
                }
            }
        }
        private Nullable<int> _nDopPotr;
		
        /// <summary>
        /// Key for Dolg, with a re-entrant path. Detaching a mismatched Dolg runs FixupDolg with
        /// skipKeys false, which calls this setter again with null. So assigning "B" over "A" first
        /// writes null and then "B", raising PropertyChanged for nDolgSpec twice and calling
        /// RecordOriginalValue in both passes.
        /// </summary>
        [DataMember()]
        public string nDolgSpec
        {
            get
            {
                return _nDolgSpec;
            }
            set
            {
                if (_nDolgSpec != value)
                {
                    ChangeTracker.RecordOriginalValue("nDolgSpec", _nDolgSpec);
                    if (!IsDeserializing)
                    {
                        if (this.Dolg != null && this.Dolg.id != value)
                        {
                            this.Dolg = null;
                        }
                    }
                    _nDolgSpec = value;
                    OnPropertyChanged("nDolgSpec");
                }
            }
        }
        private string _nDolgSpec;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Reference identity decides whether anything happens. The field is written before
        /// FixupTer1 runs, so the fixup compares the new Ter1 with previousValue.
        /// </summary>
        [DataMember()]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!object.ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
        
        /// <summary>
        /// Same pattern as Ter1. FixupDolg is called without skipKeys, so setting Dolg to null also
        /// writes null to nDolgSpec.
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
        /// Unchanged or Modified becomes Modified, and Added and Deleted stay as they are. The
        /// state is written whether or not ChangeTrackingEnabled is set.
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
        /// Raised for Ter1 and Dolg; it notifies listeners without touching the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Reachable only through an INotifyPropertyChanged reference. The handlers live in
        /// _propertyChanged, which both notify methods raise.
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
        /// Lazily created, so the key setters and OnPropertyChanged can read ChangeTracker without
        /// a null check. Replacing the tracker unhooks HandleObjectStateChanging from the old one
        /// and hooks it to the new one.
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
        /// Reacts only when the new state is Deleted, by clearing both references.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Set only by the two serialization callbacks. The key setters and both fixups read it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Enables tracking once members are restored, so key changes are guarded and fixups record
        /// original values from then on.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Both go through their setters so the fixups remove this record from each related
        /// collection. Clearing Ter1 leaves ter as it is, while clearing Dolg also nulls nDolgSpec.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter1 = null;
            this.Dolg = null;
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Leaves the old Ter's table_3, joins the new one at most once and copies Ter1.id into
        /// ter. Copying the key does not detach Ter1 again, because the ids match. When Ter1
        /// becomes null, ter is left unchanged.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_3.Contains(this))
            {
                previousValue.table_3.Remove(this);
            }
        
            if (Ter1 != null)
            {
                if (!Ter1.table_3.Contains(this))
                {
                    Ter1.table_3.Add(this);
                }
                ter = Ter1.id;
            } 
            // An assignment back to the object stored under "Ter1" in OriginalValues drops that
            // entry; any other assignment records previousValue. A newly linked Ter that is not
            // tracking gets StartTracking.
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

        /// <summary>
        /// skipKeys only matters when Dolg is null: false writes null to nDolgSpec, and true leaves
        /// the key as it is. The Dolg setter passes nothing, so the key is cleared.
        /// </summary>
        private void FixupDolg(Dolg previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_3.Contains(this))
            {
                previousValue.table_3.Remove(this);
            }
        
            if (Dolg != null)
            {
                if (!Dolg.table_3.Contains(this))
                {
                    Dolg.table_3.Add(this);
                }
                // Goes through the nDolgSpec setter; it leaves Dolg attached because the ids now
                // match.
                nDolgSpec = Dolg.id;
            }
            else if (!skipKeys)
            {
                nDolgSpec = null;
            }
            // With D1 stored as original and D2 current, assigning D1 removes the "Dolg" entry;
            // otherwise previousValue is recorded.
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
                // Calls StartTracking on a newly linked Dolg whose ChangeTrackingEnabled is false.
                if (Dolg != null && !Dolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dolg.StartTracking();
                }
            }
        }

        #endregion
    }
}
