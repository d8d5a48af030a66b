/*
 * Holds a record keyed by a string id, with a year, many string columns and a link to a Ter, and
 * keeps that link in step with the scalar ter and with the Ter's table_9 collection. Scalar
 * setters ignore equal values; otherwise they store the value and call OnPropertyChanged, which
 * marks the tracker Modified unless it is Added or Deleted and raises PropertyChanged. Setting
 * Ter1 runs FixupTer1, which moves this object between Ter collections, copies Ter1.id into ter
 * and records original values. Setting ter to another id drops Ter1. IsDeserializing suppresses
 * both fixups while a serializer fills the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference makes the data contract serializer write a shared object once and refer back to
    /// it, so the cycle of this object, its Ter1 and that Ter's table_9 collection can be
    /// serialized. KnownType lets Ter instances appear in the graph.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class table_9: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// The key. Once change tracking is enabled, a different value is rejected with
        /// InvalidOperationException unless the tracker state is Added, so the key can be changed
        /// only on an untracked or added object. Assigning the value it already has is a no-op and
        /// never throws.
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
        /// Scalar copy of the linked Ter's id. The old value goes to RecordOriginalValue first,
        /// even during deserialization. Outside deserialization, a value that differs from Ter1.id
        /// clears Ter1 before _ter changes. With Ter1.id "A" and value "B", Ter1 becomes null,
        /// FixupTer1 removes this object from A's table_9, and only then is _ter set to "B". When
        /// FixupTer1 itself assigns Ter1.id here, the ids match, so Ter1 is kept.
        /// </summary>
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
                        if (Ter1 != null && Ter1.id != value)
                        {
                            // Clearing Ter1 runs FixupTer1 with Ter1 null, which leaves ter
                            // untouched, so this does not re-enter the setter.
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
        /// Unlike ter, this and the string columns below record no original values; they only mark
        /// the object Modified through OnPropertyChanged. Decimal comparison is by numeric value,
        /// so 2013 and 2013.0 are equal and raise no change.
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
    
        /// <summary>
        /// Every string column from here to ProtectionCommunicationChannelsPrim follows one
        /// pattern. String inequality is ordinal, so a value that differs only in case or trailing
        /// whitespace counts as a change, and so does null versus an empty string.
        /// </summary>
        [DataMember]
        public string cKpoPr
        {
            get { return _cKpoPr; }
            set
            {
                if (_cKpoPr != value)
                {
                    _cKpoPr = value;
                    OnPropertyChanged("cKpoPr");
                }
            }
        }
        private string _cKpoPr;
    
        [DataMember]
        public string cKpoRazr
        {
            get { return _cKpoRazr; }
            set
            {
                if (_cKpoRazr != value)
                {
                    _cKpoRazr = value;
                    OnPropertyChanged("cKpoRazr");
                }
            }
        }
        private string _cKpoRazr;
    
        [DataMember]
        public string cKpoPrim
        {
            get { return _cKpoPrim; }
            set
            {
                if (_cKpoPrim != value)
                {
                    _cKpoPrim = value;
                    OnPropertyChanged("cKpoPrim");
                }
            }
        }
        private string _cKpoPrim;
    
        [DataMember]
        public string cOperPr
        {
            get { return _cOperPr; }
            set
            {
                if (_cOperPr != value)
                {
                    _cOperPr = value;
                    OnPropertyChanged("cOperPr");
                }
            }
        }
        private string _cOperPr;
    
        [DataMember]
        public string cOperRazr
        {
            get { return _cOperRazr; }
            set
            {
                if (_cOperRazr != value)
                {
                    _cOperRazr = value;
                    OnPropertyChanged("cOperRazr");
                }
            }
        }
        private string _cOperRazr;
    
        [DataMember]
        public string cOperPrim
        {
            get { return _cOperPrim; }
            set
            {
                if (_cOperPrim != value)
                {
                    _cOperPrim = value;
                    OnPropertyChanged("cOperPrim");
                }
            }
        }
        private string _cOperPrim;
    
        [DataMember]
        public string cArhPr
        {
            get { return _cArhPr; }
            set
            {
                if (_cArhPr != value)
                {
                    _cArhPr = value;
                    OnPropertyChanged("cArhPr");
                }
            }
        }
        private string _cArhPr;
    
        [DataMember]
        public string cArhRazr
        {
            get { return _cArhRazr; }
            set
            {
                if (_cArhRazr != value)
                {
                    _cArhRazr = value;
                    OnPropertyChanged("cArhRazr");
                }
            }
        }
        private string _cArhRazr;
    
        [DataMember]
        public string cArhPrim
        {
            get { return _cArhPrim; }
            set
            {
                if (_cArhPrim != value)
                {
                    _cArhPrim = value;
                    OnPropertyChanged("cArhPrim");
                }
            }
        }
        private string _cArhPrim;
    
        [DataMember]
        public string cProizvPr
        {
            get { return _cProizvPr; }
            set
            {
                if (_cProizvPr != value)
                {
                    _cProizvPr = value;
                    OnPropertyChanged("cProizvPr");
                }
            }
        }
        private string _cProizvPr;
    
        [DataMember]
        public string cProizvRazr
        {
            get { return _cProizvRazr; }
            set
            {
                if (_cProizvRazr != value)
                {
                    _cProizvRazr = value;
                    OnPropertyChanged("cProizvRazr");
                }
            }
        }
        private string _cProizvRazr;
    
        [DataMember]
        public string cProizvPrim
        {
            get { return _cProizvPrim; }
            set
            {
                if (_cProizvPrim != value)
                {
                    _cProizvPrim = value;
                    OnPropertyChanged("cProizvPrim");
                }
            }
        }
        private string _cProizvPrim;
    
        [DataMember]
        public string cNalPr
        {
            get { return _cNalPr; }
            set
            {
                if (_cNalPr != value)
                {
                    _cNalPr = value;
                    OnPropertyChanged("cNalPr");
                }
            }
        }
        private string _cNalPr;
    
        [DataMember]
        public string cNalRazr
        {
            get { return _cNalRazr; }
            set
            {
                if (_cNalRazr != value)
                {
                    _cNalRazr = value;
                    OnPropertyChanged("cNalRazr");
                }
            }
        }
        private string _cNalRazr;
    
        [DataMember]
        public string cNalPrim
        {
            get { return _cNalPrim; }
            set
            {
                if (_cNalPrim != value)
                {
                    _cNalPrim = value;
                    OnPropertyChanged("cNalPrim");
                }
            }
        }
        private string _cNalPrim;
    
        [DataMember]
        public string cLNalPr
        {
            get { return _cLNalPr; }
            set
            {
                if (_cLNalPr != value)
                {
                    _cLNalPr = value;
                    OnPropertyChanged("cLNalPr");
                }
            }
        }
        private string _cLNalPr;
    
        [DataMember]
        public string cLNalRazr
        {
            get { return _cLNalRazr; }
            set
            {
                if (_cLNalRazr != value)
                {
                    _cLNalRazr = value;
                    OnPropertyChanged("cLNalRazr");
                }
            }
        }
        private string _cLNalRazr;
    
        [DataMember]
        public string cLNalPrim
        {
            get { return _cLNalPrim; }
            set
            {
                if (_cLNalPrim != value)
                {
                    _cLNalPrim = value;
                    OnPropertyChanged("cLNalPrim");
                }
            }
        }
        private string _cLNalPrim;
    
        [DataMember]
        public string cGisPr
        {
            get { return _cGisPr; }
            set
            {
                if (_cGisPr != value)
                {
                    _cGisPr = value;
                    OnPropertyChanged("cGisPr");
                }
            }
        }
        private string _cGisPr;
    
        [DataMember]
        public string cGisRazr
        {
            get { return _cGisRazr; }
            set
            {
                if (_cGisRazr != value)
                {
                    _cGisRazr = value;
                    OnPropertyChanged("cGisRazr");
                }
            }
        }
        private string _cGisRazr;
    
        [DataMember]
        public string cGisPrim
        {
            get { return _cGisPrim; }
            set
            {
                if (_cGisPrim != value)
                {
                    _cGisPrim = value;
                    OnPropertyChanged("cGisPrim");
                }
            }
        }
        private string _cGisPrim;
    
        [DataMember]
        public string cTushPr
        {
            get { return _cTushPr; }
            set
            {
                if (_cTushPr != value)
                {
                    _cTushPr = value;
                    OnPropertyChanged("cTushPr");
                }
            }
        }
        private string _cTushPr;
    
        [DataMember]
        public string cTushRazr
        {
            get { return _cTushRazr; }
            set
            {
                if (_cTushRazr != value)
                {
                    _cTushRazr = value;
                    OnPropertyChanged("cTushRazr");
                }
            }
        }
        private string _cTushRazr;
    
        [DataMember]
        public string cTushPrim
        {
            get { return _cTushPrim; }
            set
            {
                if (_cTushPrim != value)
                {
                    _cTushPrim = value;
                    OnPropertyChanged("cTushPrim");
                }
            }
        }
        private string _cTushPrim;
    
        [DataMember]
        public string cBuhgPr
        {
            get { return _cBuhgPr; }
            set
            {
                if (_cBuhgPr != value)
                {
                    _cBuhgPr = value;
                    OnPropertyChanged("cBuhgPr");
                }
            }
        }
        private string _cBuhgPr;
    
        [DataMember]
        public string cBuhgRazr
        {
            get { return _cBuhgRazr; }
            set
            {
                if (_cBuhgRazr != value)
                {
                    _cBuhgRazr = value;
                    OnPropertyChanged("cBuhgRazr");
                }
            }
        }
        private string _cBuhgRazr;
    
        [DataMember]
        public string cBuhgPrim
        {
            get { return _cBuhgPrim; }
            set
            {
                if (_cBuhgPrim != value)
                {
                    _cBuhgPrim = value;
                    OnPropertyChanged("cBuhgPrim");
                }
            }
        }
        private string _cBuhgPrim;
    
        /// <summary>
        /// cProchNazn is the one column outside the Pr, Razr, Prim triples, so the cProch group has
        /// four members.
        /// </summary>
        [DataMember]
        public string cProchNazn
        {
            get { return _cProchNazn; }
            set
            {
                if (_cProchNazn != value)
                {
                    _cProchNazn = value;
                    OnPropertyChanged("cProchNazn");
                }
            }
        }
        private string _cProchNazn;
    
        [DataMember]
        public string cProchPr
        {
            get { return _cProchPr; }
            set
            {
                if (_cProchPr != value)
                {
                    _cProchPr = value;
                    OnPropertyChanged("cProchPr");
                }
            }
        }
        private string _cProchPr;
    
        [DataMember]
        public string cProchPrim
        {
            get { return _cProchPrim; }
            set
            {
                if (_cProchPrim != value)
                {
                    _cProchPrim = value;
                    OnPropertyChanged("cProchPrim");
                }
            }
        }
        private string _cProchPrim;
    
        [DataMember]
        public string cProchRazr
        {
            get { return _cProchRazr; }
            set
            {
                if (_cProchRazr != value)
                {
                    _cProchRazr = value;
                    OnPropertyChanged("cProchRazr");
                }
            }
        }
        private string _cProchRazr;
    
        [DataMember]
        public string VideoconferencingPr
        {
            get { return _videoconferencingPr; }
            set
            {
                if (_videoconferencingPr != value)
                {
                    _videoconferencingPr = value;
                    OnPropertyChanged("VideoconferencingPr");
                }
            }
        }
        private string _videoconferencingPr;
    
        [DataMember]
        public string VideoconferencingRazr
        {
            get { return _videoconferencingRazr; }
            set
            {
                if (_videoconferencingRazr != value)
                {
                    _videoconferencingRazr = value;
                    OnPropertyChanged("VideoconferencingRazr");
                }
            }
        }
        private string _videoconferencingRazr;
    
        [DataMember]
        public string VideoconferencingPrim
        {
            get { return _videoconferencingPrim; }
            set
            {
                if (_videoconferencingPrim != value)
                {
                    _videoconferencingPrim = value;
                    OnPropertyChanged("VideoconferencingPrim");
                }
            }
        }
        private string _videoconferencingPrim;
    
        [DataMember]
        public string DocFlowPr
        {
            get { return _docFlowPr; }
            set
            {
                if (_docFlowPr != value)
                {
                    _docFlowPr = value;
                    OnPropertyChanged("DocFlowPr");
                }
            }
        }
        private string _docFlowPr;
    
        [DataMember]
        public string DocFlowRazr
        {
            get { return _docFlowRazr; }
            set
            {
                if (_docFlowRazr != value)
                {
                    _docFlowRazr = value;
                    OnPropertyChanged("DocFlowRazr");
                }
            }
        }
        private string _docFlowRazr;
    
        [DataMember]
        public string DocFlowPrim
        {
            get { return _docFlowPrim; }
            set
            {
                if (_docFlowPrim != value)
                {
                    _docFlowPrim = value;
                    OnPropertyChanged("DocFlowPrim");
                }
            }
        }
        private string _docFlowPrim;
    
        [DataMember]
        public string ProtectionCommunicationChannelsPr
        {
            get { return _protectionCommunicationChannelsPr; }
            set
            {
                if (_protectionCommunicationChannelsPr != value)
                {
                    _protectionCommunicationChannelsPr = value;
                    OnPropertyChanged("ProtectionCommunicationChannelsPr");
                }
            }
        }
        private string _protectionCommunicationChannelsPr;
    
        [DataMember]
        public string ProtectionCommunicationChannelsRazr
        {
            get { return _protectionCommunicationChannelsRazr; }
            set
            {
                if (_protectionCommunicationChannelsRazr != value)
                {
                    _protectionCommunicationChannelsRazr = value;
                    OnPropertyChanged("ProtectionCommunicationChannelsRazr");
                }
            }
        }
        private string _protectionCommunicationChannelsRazr;
    
        [DataMember]
        public string ProtectionCommunicationChannelsPrim
        {
            get { return _protectionCommunicationChannelsPrim; }
            set
            {
                if (_protectionCommunicationChannelsPrim != value)
                {
                    _protectionCommunicationChannelsPrim = value;
                    OnPropertyChanged("ProtectionCommunicationChannelsPrim");
                }
            }
        }
        private string _protectionCommunicationChannelsPrim;

        /// <summary>
        /// Navigation to the owning Ter. It is compared by reference, so assigning a different
        /// instance with the same id still counts as a change. The field is set before FixupTer1
        /// runs, because the fixup reads Ter1 to join the new collection and to copy its id into
        /// ter. The previous instance is passed in so it can be detached.
        /// </summary>
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    // Raises PropertyChanged without touching tracker state; any state change
                    // comes from the ter assignment inside FixupTer1, and clearing Ter1 alone
                    // causes none.
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        /// <summary>
        /// Any state other than Added or Deleted becomes Modified, whether or not
        /// ChangeTrackingEnabled is set, so an Added object stays Added and a Deleted one stays
        /// Deleted. Listeners are notified afterwards. Reading ChangeTracker here creates a tracker
        /// if none exists yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Used for Ter1 only; it notifies listeners and leaves the tracker state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Implemented explicitly, so handlers can be attached only through an
        /// INotifyPropertyChanged reference; they are kept in the private _propertyChanged event.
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

        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// Serialized with the object. The getter creates a tracker on first read and subscribes
        /// HandleObjectStateChanging. The setter moves that subscription from the old tracker to
        /// the new one, so only the current tracker's state changes can clear Ter1. After a null
        /// assignment there is no subscription until the next read creates a fresh tracker.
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
        /// When the tracker reports a new state of Deleted, Ter1 is set to null. That runs
        /// FixupTer1 and removes this object from its Ter's table_9 collection.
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
        /// True between OnDeserializingMethod and OnDeserializedMethod. While it is true, FixupTer1
        /// returns at once and the ter setter does not clear Ter1, so members read in any order do
        /// not rewrite each other or the Ter collections.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after the object is read. It ends the deserializing window and turns change
        /// tracking on, so later key changes are checked and Ter1 changes record original values.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual, and called when the tracker reports Deleted; here it detaches the single
        /// navigation.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter1 = null;
        }

        /// <summary>
        /// Keeps both sides of the link consistent after Ter1 changes. Moving from Ter A to Ter B
        /// removes this object from A.table_9, adds it to B.table_9 unless it is already there, and
        /// sets ter to B's id. Setting Ter1 to null only detaches it from A and leaves ter
        /// unchanged.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_9.Contains(this))
            {
                previousValue.table_9.Remove(this);
            }

            if (Ter1 != null)
            {
                if (!Ter1.table_9.Contains(this))
                {
                    Ter1.table_9.Add(this);
                }
                // This goes through the ter setter, so it passes ter's old value to
                // RecordOriginalValue and, when the id differs, marks the object Modified. Ter1.id
                // matches, so Ter1 is not cleared.
                ter = Ter1.id;
            }
            // Original-value bookkeeping. If Ter1 now equals, by ==, the value stored under
            // "Ter1", the change has been undone and the entry is removed; otherwise the previous
            // Ter is recorded. Take an original of A: setting B records A, and if A is then kept
            // under "Ter1", setting back to A removes that entry.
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
                // A linked Ter that is not yet tracking is started, so a Ter reached from a
                // tracked record tracks as well.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    }
}
