/*
 * Holds one record with dates, nullable counts, areas and edit details, plus an optional link to a
 * parent Lesnichestva, and tracks its own changes so that it can be serialized with DataContract
 * and its edits replayed later. Each primitive setter stores a new value only when it differs,
 * then calls OnPropertyChanged, which moves the shared ChangeTracker to Modified and raises
 * PropertyChanged. The Lesnichestva link and the ForestryHistoryId key are kept in step with each
 * other, and with the parent's avia_21_les collection, by FixupLesnichestva. Fixup is skipped
 * while IsDeserializing is true, and tracking is switched on once deserialization completes.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference lets a shared parent and its children round-trip as one object graph, and
    /// KnownType allows the Lesnichestva navigation value to be deserialized.
    /// </summary>
    [DataContract(IsReference = true)] [KnownType(typeof(Lesnichestva))]
    public class avia_21_les: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The key can change freely before tracking starts or while the entity is
                    // still Added. For example, a tracked Unchanged entity throws here, while a
                    // new Added one accepts the value.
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
    
        [DataMember]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                // Comparing first keeps redundant assignments from flipping an Unchanged entity to
                // Modified.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        [DataMember]
        public Nullable<int> nKol
        {
            get { return _nKol; }
            set
            {
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        [DataMember]
        public Nullable<int> nKol_Day
        {
            get { return _nKol_Day; }
            set
            {
                if (_nKol_Day != value)
                {
                    _nKol_Day = value;
                    OnPropertyChanged("nKol_Day");
                }
            }
        }
        private Nullable<int> _nKol_Day;
    
        [DataMember]
        public Nullable<int> nLikv
        {
            get { return _nLikv; }
            set
            {
                if (_nLikv != value)
                {
                    _nLikv = value;
                    OnPropertyChanged("nLikv");
                }
            }
        }
        private Nullable<int> _nLikv;
    
        [DataMember]
        public Nullable<decimal> nPl
        {
            get { return _nPl; }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
    
        [DataMember]
        public Nullable<decimal> nPl_verh
        {
            get { return _nPl_verh; }
            set
            {
                if (_nPl_verh != value)
                {
                    _nPl_verh = value;
                    OnPropertyChanged("nPl_verh");
                }
            }
        }
        private Nullable<decimal> _nPl_verh;
    
        [DataMember]
        public Nullable<decimal> nPl_nepok
        {
            get { return _nPl_nepok; }
            set
            {
                if (_nPl_nepok != value)
                {
                    _nPl_nepok = value;
                    OnPropertyChanged("nPl_nepok");
                }
            }
        }
        private Nullable<decimal> _nPl_nepok;
    
        [DataMember]
        public Nullable<decimal> nPl_neles
        {
            get { return _nPl_neles; }
            set
            {
                if (_nPl_neles != value)
                {
                    _nPl_neles = value;
                    OnPropertyChanged("nPl_neles");
                }
            }
        }
        private Nullable<decimal> _nPl_neles;
    
        [DataMember]
        public Nullable<int> nPeople
        {
            get { return _nPeople; }
            set
            {
                if (_nPeople != value)
                {
                    _nPeople = value;
                    OnPropertyChanged("nPeople");
                }
            }
        }
        private Nullable<int> _nPeople;
    
        [DataMember]
        public Nullable<int> nPriv
        {
            get { return _nPriv; }
            set
            {
                if (_nPriv != value)
                {
                    _nPriv = value;
                    OnPropertyChanged("nPriv");
                }
            }
        }
        private Nullable<int> _nPriv;
    
        [DataMember]
        public Nullable<int> nTech
        {
            get { return _nTech; }
            set
            {
                if (_nTech != value)
                {
                    _nTech = value;
                    OnPropertyChanged("nTech");
                }
            }
        }
        private Nullable<int> _nTech;
    
        [DataMember]
        public Nullable<int> nVS
        {
            get { return _nVS; }
            set
            {
                if (_nVS != value)
                {
                    _nVS = value;
                    OnPropertyChanged("nVS");
                }
            }
        }
        private Nullable<int> _nVS;
    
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
        public string cEdit
        {
            get { return _cEdit; }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        [DataMember]
        public Nullable<bool> lAct
        {
            get { return _lAct; }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
    
        [DataMember]
        public Nullable<int> nLikv_Day
        {
            get { return _nLikv_Day; }
            set
            {
                if (_nLikv_Day != value)
                {
                    _nLikv_Day = value;
                    OnPropertyChanged("nLikv_Day");
                }
            }
        }
        private Nullable<int> _nLikv_Day;

        [DataMember]
        public string ForestryHistoryId
        {
            get { return _forestryHistoryId; }
            set
            {
                if (_forestryHistoryId != value)
                {
                    // The value being replaced goes to the tracker before any change so that the
                    // edit can be replayed; what RecordOriginalValue keeps on repeated calls is up
                    // to ObjectChangeTracker.
                    ChangeTracker.RecordOriginalValue("ForestryHistoryId", _forestryHistoryId);
                    // During deserialization the navigation and key arrive separately, so they are
                    // left as they are rather than checked against each other.
                    if (!IsDeserializing)
                    {
                        // If the linked parent's id no longer matches the new key, the link is
                        // dropped so the two never disagree. When fixup assigns Lesnichestva.id,
                        // the ids are equal and the link stays.
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _forestryHistoryId = value;
                    OnPropertyChanged("ForestryHistoryId");
                }
            }
        }
        private string _forestryHistoryId;
    
        [DataMember]
        public Nullable<int> nLok
        {
            get { return _nLok; }
            set
            {
                if (_nLok != value)
                {
                    _nLok = value;
                    OnPropertyChanged("nLok");
                }
            }
        }
        private Nullable<int> _nLok;

        [DataMember]
        public Nullable<int> LokDay
        {
            get { return _lokDay; }
            set
            {
                if (_lokDay != value)
                {
                    _lokDay = value;
                    OnPropertyChanged("LokDay");
                }
            }
        }
        private Nullable<int> _lokDay;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                // Reference equality is used, so assigning a different instance that holds the
                // same data still runs fixup.
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    // The field is set before fixup, because FixupLesnichestva reads the new
                    // parent through the property and needs the old one passed in.
                    FixupLesnichestva(previousValue);
                    // Only listeners are notified here; the entity state is not changed to
                    // Modified, and the link change is recorded through OriginalValues in fixup.
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;

        #endregion
    
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states outrank Modified, so an edit to a new or deleted entity
            // keeps it as an insert or a delete.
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
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference.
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
            get
            {
                // The tracker is created lazily, so reading ChangeTracker is never null and always
                // wires the state-change handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;                    
                }
                return _changeTracker;
            }
            set
            {
                // Unhooking from the old tracker before swapping means only the current tracker
                // can trigger ClearNavigationProperties.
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
            // Deleting detaches the parent link, which through fixup also removes this entity from
            // the parent's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks, while the serializer
        /// fills in members in its own order.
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
            // Entities that come off the wire start tracking at once, so later edits are recorded
            // against the deserialized values.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting the property, not the field, routes the clear through fixup, so the
        /// back-reference and the original value are also updated.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
                Lesnichestva = null;
        }

        #region Association Fixup
    
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            // Collections may be half-built during deserialization, and editing them now would
            // duplicate or drop members.
            if (IsDeserializing)
            {
                return;
            }

            // Removing the entity from the old parent first keeps a child in at most one parent's
            // avia_21_les collection through this path.
            if (previousValue != null && previousValue.avia_21_les.Contains(this))
            {
                previousValue.avia_21_les.Remove(this);
            }

            if (Lesnichestva != null)
            {
                // The Contains check matters because the parent's collection may itself have set
                // this property while adding, and adding again would duplicate the entry.
                if (!Lesnichestva.avia_21_les.Contains(this))
                {
                    Lesnichestva.avia_21_les.Add(this);
                }
                // The key follows the new parent. Setting the parent to null leaves
                // ForestryHistoryId as it was.
                ForestryHistoryId = Lesnichestva.id;                
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Moving back to the recorded original cancels the pending change. For example,
                // after parent A becomes B and A has been recorded, setting A again finds the
                // stored A equal to the current A and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                // A newly attached parent begins tracking as well, so edits made to it through
                // this entity are also recorded.
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }

        #endregion
    }
}
