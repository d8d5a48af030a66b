/*
 * Holds a record with a begin date, an end date and four nullable integers, KPO1 to KPO4, tracked
 * for changes. Each setter ignores an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which moves the tracker to Modified unless the record is Added or Deleted,
 * and then raises PropertyChanged. There are no navigation properties, so deletion clears nothing
 * and no fixup runs. Equality compares ids only when both ids are set. The serialization callbacks
 * bracket reading with IsDeserializing and enable tracking afterwards.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Torsalin.Common;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true lets the serializer keep one instance for an object that is referenced more
    /// than once in a graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Meteoscale))]
    public class Meteoscale: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public global::System.Guid MeteoscaleId
        {
            get
            {
                return _meteoscaleId;
            }
            set
            {
                if (_meteoscaleId != value)
                {
                    // With tracking enabled, the id can change only while the record is Added. In
                    // any other state, a new Guid throws and the old one is kept. With tracking
                    // off, any id is accepted.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "MeteoscaleId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _meteoscaleId = value;
                    OnPropertyChanged("MeteoscaleId");
                }
            }
        }
        private global::System.Guid _meteoscaleId;
    
        [DataMember]
        public global::System.DateTime DateBegin
        {
            get
            {
                return _dateBegin;
            }
            set
            {
                // DateBegin and DateEnd are stored independently. Nothing checks that DateBegin is
                // not after DateEnd.
                if (_dateBegin != value)
                {
                    _dateBegin = value;
                    OnPropertyChanged("DateBegin");
                }
            }
        }
        private global::System.DateTime _dateBegin;
    
        [DataMember]
        public global::System.DateTime DateEnd
        {
            get
            {
                return _dateEnd;
            }
            set
            {
                if (_dateEnd != value)
                {
                    _dateEnd = value;
                    OnPropertyChanged("DateEnd");
                }
            }
        }
        private global::System.DateTime _dateEnd;
    
        [DataMember]
        public Nullable<global::System.Int32> KPO1
        {
            get
            {
                return _kPO1;
            }
            set
            {
                // Lifted comparison applies here. Null to null raises nothing, and null to 0
                // counts as a change. No range is checked on any of the four values.
                if (_kPO1 != value)
                {
                    _kPO1 = value;
                    OnPropertyChanged("KPO1");
                }
            }
        }
        private Nullable<global::System.Int32> _kPO1;
    
        [DataMember]
        public Nullable<global::System.Int32> KPO2
        {
            get
            {
                return _kPO2;
            }
            set
            {
                if (_kPO2 != value)
                {
                    _kPO2 = value;
                    OnPropertyChanged("KPO2");
                }
            }
        }
        private Nullable<global::System.Int32> _kPO2;
    
        [DataMember]
        public Nullable<global::System.Int32> KPO3
        {
            get
            {
                return _kPO3;
            }
            set
            {
                if (_kPO3 != value)
                {
                    _kPO3 = value;
                    OnPropertyChanged("KPO3");
                }
            }
        }
        private Nullable<global::System.Int32> _kPO3;
    
        [DataMember]
        public Nullable<global::System.Int32> KPO4
        {
            get
            {
                return _kPO4;
            }
            set
            {
                if (_kPO4 != value)
                {
                    _kPO4 = value;
                    OnPropertyChanged("KPO4");
                }
            }
        }
        private Nullable<global::System.Int32> _kPO4;

        #endregion

        public override bool Equals(object obj)
        {
    	    var other = obj as Meteoscale;
    	    // Until deserialization finishes, or while the key is still unset, reference equality
    	    // is used instead of comparing ids.
    	    if (other == null || IsDeserializing || MeteoscaleId == Guid.Empty || other.MeteoscaleId == Guid.Empty)
            {
                return base.Equals(obj);
            }
    
            // Once both ids are non-empty, distinct instances with the same id compare equal. For
            // example, two copies of one record loaded separately match here.
            return MeteoscaleId.Equals(other.MeteoscaleId);
        }
    
        public override int GetHashCode()
        {
            // The hash follows the id even when Equals falls back to reference equality. Two
            // unsaved records with Guid.Empty share a hash but are not equal, which is consistent
            // for hashing. The id should stay fixed while the record is in a hashed collection.
            return MeteoscaleId.GetHashCode();
        }

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are left as they
            // are. Reading ChangeTracker here creates a tracker if none exists.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This raises the event without changing tracker state. No property in this class calls
        /// it.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The backing event is private and implemented explicitly, so subscribers must go through
        /// an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion

        #endregion

        #region ChangeTracking

        #region IObjectWithChangeTracker Members
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created on first read and wired to HandleObjectStateChanging, so
                // state checks never see null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the delete handler from the old instance to the new
                // one.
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
    
        #endregion
        #region ObjectState management
    
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted calls ClearNavigationProperties, which does nothing here.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Deserialization
    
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
            // Tracking is enabled only after reading ends, so the key setter allows any id during
            // deserialization and enforces the rule afterwards.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Fixup
    
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion

        #endregion
    }
}
