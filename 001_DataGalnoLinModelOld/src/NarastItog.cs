/*
 * Holds one record with a string key, a date, an id_ter string and several nullable counts and
 * amounts, reporting edits through an ObjectChangeTracker and PropertyChanged. Every setter
 * compares, stores and then calls OnPropertyChanged, which marks the tracker Modified unless the
 * object is Added or Deleted. The type has no navigation properties: id_ter is a plain value with
 * no linked object, so ClearNavigationProperties has nothing to clear. Deserialization callbacks
 * toggle IsDeserializing and turn tracking on once the object is restored.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true keeps object identity when the same instance appears more than once in a
    /// serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    public class NarastItog: IObjectWithChangeTracker, INotifyPropertyChanged
    {
    	#region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Key guard: after tracking starts, the id can change only while the state is
                // Added; otherwise the set throws and the field keeps its old value.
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
    
        [DataMember]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                // DateTime is a value type, so this property is never null; a record whose date
                // was never set holds DateTime.MinValue.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        [DataMember]
        public string id_ter
        {
            get { return _id_ter; }
            set
            {
                // This key records no original value and touches no related object; it only stores
                // the text and marks the object Modified.
                if (_id_ter != value)
                {
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        [DataMember]
        public Nullable<int> nKol
        {
            get { return _nKol; }
            set
            {
                // Nullable comparison: null to 3 or 3 to null counts as a change, null to null
                // does not, so repeating a set raises no event.
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        [DataMember]
        public Nullable<decimal> nPl_pokr
        {
            get { return _nPl_pokr; }
            set
            {
                if (_nPl_pokr != value)
                {
                    _nPl_pokr = value;
                    OnPropertyChanged("nPl_pokr");
                }
            }
        }
        private Nullable<decimal> _nPl_pokr;
    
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
        public Nullable<decimal> nPl_nepokr
        {
            get { return _nPl_nepokr; }
            set
            {
                if (_nPl_nepokr != value)
                {
                    _nPl_nepokr = value;
                    OnPropertyChanged("nPl_nepokr");
                }
            }
        }
        private Nullable<decimal> _nPl_nepokr;
    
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
        public Nullable<decimal> LikvFirstDay
        {
            get { return _likvFirstDay; }
            set
            {
                if (_likvFirstDay != value)
                {
                    _likvFirstDay = value;
                    OnPropertyChanged("LikvFirstDay");
                }
            }
        }
        private Nullable<decimal> _likvFirstDay;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Changing any field moves every state other than Added and Deleted to Modified; this
            // runs even before tracking is enabled.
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
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        	{ add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first read and wired to HandleObjectStateChanging, so
                // ChangeTracker is never null when read.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the delete handler from the old one to the new; null
                // is allowed and the next read creates a fresh tracker.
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        protected bool IsDeserializing { get; private set; }
        
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // True while the serializer restores fields; OnDeserializedMethod resets it.
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Once restored the object tracks changes, so later edits mark it Modified and the id
            // is locked unless the state is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Called when the tracker moves to Deleted; with no links to clear, it does nothing.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion

    }
}
