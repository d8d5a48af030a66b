/*
 * Holds one keyed record: a string id, a decimal year, a string nKat, several nullable integers
 * and two nullable decimals, linked to two objects, a Ter through ter and Ter1 and a KatDolgTable2
 * through nKat and KatDolgTable2. Primitive setters skip equal values and call OnPropertyChanged,
 * which marks the lazily created ChangeTracker Modified unless it is Added or Deleted and raises
 * PropertyChanged. Each reference setter runs its own fixup, which moves this row between the
 * target objects' table_2 collections, copies the target id into the matching string and records
 * the original reference. The deserialization callbacks suspend those fixups while reading and
 * turn tracking on afterwards; moving to Deleted clears both references.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true keeps object identity during data contract serialization, so this row and
    /// the collections of both linked objects refer to shared instances; the two KnownType entries
    /// admit Ter and KatDolgTable2 as reference values.
    /// </summary>
    [KnownType(typeof(Ter))]
    [KnownType(typeof(KatDolgTable2))]
    [DataContract(IsReference=true)]
    public class table_2 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _ter;
        private decimal _nYear;
        private string _nKat;
        private int? _nVsego;
        private int? _nSrObr;
        private int? _nSpecObr;
        private int? _nVysh;
        private int? _nClass1;
        private int? _nClass2;
        private int? _nClass3;
        private int? _nVgr1;
        private int? _nVgr2;
        private int? _nVgr3;
        private int? _nVgr4;
        private decimal? _salaryLastYear;
        private decimal? _salaryCurrentYear;
        private Ter _ter1;
        private KatDolgTable2 _katDolgTable2;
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
                    // A different id throws once tracking is on and the state is not Added;
                    // untracked and Added objects may change it. Assigning the current id skips
                    // this check.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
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
                    // The old ter string is passed to RecordOriginalValue before it is
                    // overwritten.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // Skipped during deserialization so a Ter1 already read from the stream is not
                    // dropped before its key string is set.
                    if (!IsDeserializing)
                    {
                        // If Ter1.id is "A" and ter is set to "B", Ter1 becomes null (running
                        // FixupTer1, which removes this row from that Ter's table_2), then ter
                        // becomes "B". FixupTer1 assigning Ter1.id here matches and keeps the
                        // reference.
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
        [DataMember]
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
        [DataMember]
        public string nKat
        {
            get
            {
                return _nKat;
            }
            set
            {
                if (_nKat != value)
                {
                    // Same pattern as ter but for the second link: the old nKat is passed to
                    // RecordOriginalValue before being replaced.
                    ChangeTracker.RecordOriginalValue("nKat", _nKat);
                    if (!IsDeserializing)
                    {
                        // A KatDolgTable2 whose id differs from the new nKat is detached, so nKat
                        // and the reference never point at different objects; an id that already
                        // matches leaves the reference in place.
                        if (KatDolgTable2 != null && KatDolgTable2.id != value)
                        {
                            KatDolgTable2 = null;
                        }
                    }
                    _nKat = value;
                    OnPropertyChanged("nKat");
                }
            }
        }
        [DataMember]
        public int? nVsego
        {
            get
            {
                return _nVsego;
            }
            set
            {
                // Lifted comparison on int?: null against null is no change, null against 0 is a
                // change that marks the object Modified.
                if (_nVsego != value)
                {
                    _nVsego = value;
                    OnPropertyChanged("nVsego");
                }
            }
        }
        [DataMember]
        public int? nSrObr
        {
            get
            {
                return _nSrObr;
            }
            set
            {
                if (_nSrObr != value)
                {
                    _nSrObr = value;
                    OnPropertyChanged("nSrObr");
                }
            }
        }
        [DataMember]
        public int? nSpecObr
        {
            get
            {
                return _nSpecObr;
            }
            set
            {
                if (_nSpecObr != value)
                {
                    _nSpecObr = value;
                    OnPropertyChanged("nSpecObr");
                }
            }
        }
        [DataMember]
        public int? nVysh
        {
            get
            {
                return _nVysh;
            }
            set
            {
                if (_nVysh != value)
                {
                    _nVysh = value;
                    OnPropertyChanged("nVysh");
                }
            }
        }
        [DataMember]
        public int? nClass1
        {
            get
            {
                return _nClass1;
            }
            set
            {
                if (_nClass1 != value)
                {
                    _nClass1 = value;
                    OnPropertyChanged("nClass1");
                }
            }
        }
        [DataMember]
        public int? nClass2
        {
            get
            {
                return _nClass2;
            }
            set
            {
                if (_nClass2 != value)
                {
                    _nClass2 = value;
                    OnPropertyChanged("nClass2");
                }
            }
        }
        [DataMember]
        public int? nClass3
        {
            get
            {
                return _nClass3;
            }
            set
            {
                if (_nClass3 != value)
                {
                    _nClass3 = value;
                    OnPropertyChanged("nClass3");
                }
            }
        }
        [DataMember]
        public int? nVgr1
        {
            get
            {
                return _nVgr1;
            }
            set
            {
                if (_nVgr1 != value)
                {
                    _nVgr1 = value;
                    OnPropertyChanged("nVgr1");
                }
            }
        }
        [DataMember]
        public int? nVgr2
        {
            get
            {
                return _nVgr2;
            }
            set
            {
                if (_nVgr2 != value)
                {
                    _nVgr2 = value;
                    OnPropertyChanged("nVgr2");
                }
            }
        }
        [DataMember]
        public int? nVgr3
        {
            get
            {
                return _nVgr3;
            }
            set
            {
                if (_nVgr3 != value)
                {
                    _nVgr3 = value;
                    OnPropertyChanged("nVgr3");
                }
            }
        }
        [DataMember]
        public int? nVgr4
        {
            get
            {
                return _nVgr4;
            }
            set
            {
                if (_nVgr4 != value)
                {
                    _nVgr4 = value;
                    OnPropertyChanged("nVgr4");
                }
            }
        }
        [DataMember]
        public decimal? SalaryLastYear
        {
            get
            {
                return _salaryLastYear;
            }
            set
            {
                // Decimal equality is numeric, so 1.0m replacing 1.00m is no change and raises
                // nothing, while null against 0m is a change.
                if (_salaryLastYear != value)
                {
                    _salaryLastYear = value;
                    OnPropertyChanged("SalaryLastYear");
                }
            }
        }
        [DataMember]
        public decimal? SalaryCurrentYear
        {
            get
            {
                return _salaryCurrentYear;
            }
            set
            {
                if (_salaryCurrentYear != value)
                {
                    _salaryCurrentYear = value;
                    OnPropertyChanged("SalaryCurrentYear");
                }
            }
        }

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                // Compared by reference, so a different Ter instance with the same id still runs
                // FixupTer1.
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old reference is kept so the fixup can detach this row from it.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        [DataMember]
        public KatDolgTable2 KatDolgTable2
        {
            get
            {
                return _katDolgTable2;
            }
            set
            {
                // Reference comparison again: an equal-id but distinct KatDolgTable2 instance
                // counts as a change.
                if (!ReferenceEquals(_katDolgTable2, value))
                {
                    var previousValue = _katDolgTable2;
                    _katDolgTable2 = value;
                    FixupKatDolgTable2(previousValue);
                    // The navigation notifier does not touch state; Modified comes only from the
                    // nKat assignment inside the fixup, when the id differs.
                    OnNavigationPropertyChanged("KatDolgTable2");
                }
            }
        }

        #endregion
        /// <summary>
        /// Added and Deleted are kept as they are; Unchanged or Modified becomes Modified. Reading
        /// ChangeTracker creates a tracker if none exists.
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
        /// Raises the same event but leaves the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Handlers are reachable only through an INotifyPropertyChanged reference and, carrying no
        /// DataMember, are not serialized.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        #region ChangeTracking
        /// <summary>
        /// The getter never returns null and creates a tracker on first read; the setter moves the
        /// HandleObjectStateChanging subscription to the new tracker so a replaced tracker no
        /// longer clears this object.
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
        /// Entering Deleted clears both references through their properties, so both fixups remove
        /// this row from the targets' table_2 collections; ter and nKat keep their last values.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// True only between the deserialization callbacks; the key setters and both fixups check
        /// it.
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
            // After deserialization the object is tracked, so its id is fixed unless it is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Ter1 is cleared first, then KatDolgTable2; the two fixups are independent, so the
            // order does not affect the result.
            Ter1 = null;
            KatDolgTable2 = null;
        }
    
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                // The serialized graph already has both ends, so no collection, key or
                // original-value work is done while reading.
                return;
            }
    
            // Contains before Remove lets detaching pass when the old Ter no longer lists this
            // row.
            if (previousValue != null && previousValue.table_2.Contains(this))
            {
                previousValue.table_2.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_2.Contains(this))
                {
                    Ter1.table_2.Add(this);
                }
                // Copies the key; the ter setter sees a matching id and keeps Ter1. A null Ter1
                // leaves ter as it was.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new reference the change is undone and the
                // entry removed; with original A, setting B records A and setting A again removes
                // it. Otherwise the previous reference is recorded. == compares references.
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
                    // A newly referenced Ter whose tracking is off gets StartTracking.
                    Ter1.StartTracking();
                }
            }
        }
    
        private void FixupKatDolgTable2(KatDolgTable2 previousValue)
        {
            if (IsDeserializing)
            {
                // Same early exit as FixupTer1: both ends of this link come from the stream.
                return;
            }
    
            // Detaching tolerates an old KatDolgTable2 whose table_2 no longer contains this row.
            if (previousValue != null && previousValue.table_2.Contains(this))
            {
                previousValue.table_2.Remove(this);
            }
    
            if (KatDolgTable2 != null)
            {
                // The Contains guard keeps this row from appearing twice in the target collection.
                if (!KatDolgTable2.table_2.Contains(this))
                {
                    KatDolgTable2.table_2.Add(this);
                }
                // Writing the id through the nKat setter marks the object Modified when it
                // differs; the setter keeps KatDolgTable2 because the ids now match.
                nKat = KatDolgTable2.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original-value bookkeeping under the key "KatDolgTable2": restoring the recorded
                // reference drops the entry, any other change records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("KatDolgTable2")
                    && ChangeTracker.OriginalValues["KatDolgTable2"] == KatDolgTable2)
                {
                    ChangeTracker.OriginalValues.Remove("KatDolgTable2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("KatDolgTable2", previousValue);
                }
                // A newly referenced KatDolgTable2 whose tracking is off gets StartTracking.
                if (KatDolgTable2 != null && !KatDolgTable2.ChangeTracker.ChangeTrackingEnabled)
                {
                    KatDolgTable2.StartTracking();
                }
            }
        }

        #endregion
    }
}
