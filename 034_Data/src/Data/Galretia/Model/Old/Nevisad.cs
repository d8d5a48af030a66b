/*
 * Self-tracking entity keyed by the decimal kod, with text and numeric values, a Dinamika
 * collection and no references of its own to fix up. Setters compare with the stored value, and
 * only a real change goes through OnPropertyChanged, which marks the tracker Modified unless the
 * entity is Added or Deleted. The lazily created ChangeTracker subscribes
 * HandleObjectStateChanging, whose deletion branch calls an empty ClearNavigationProperties.
 * Deserialization sets IsDeserializing, and OnDeserializedMethod then enables tracking, after
 * which kod can change only in the Added state.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// 
    [DataContract(IsReference = true)]
    [KnownType(typeof(Nevisad))]
    public	class Nevisad: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: with tracking on, a different kod throws unless the state is Added; an
        /// untracked new instance accepts any value.
        /// </summary>
        [DataMember]
        public decimal kod
        {
            get { return _kod; }
            set
            {
                if (_kod != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "kod" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _kod = value;
                    OnPropertyChanged("kod");
                }
            }
        }
        private decimal _kod;
    
        [DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string short_name
        {
            get { return _short_name; }
            set
            {
                if (_short_name != value)
                {
                    _short_name = value;
                    OnPropertyChanged("short_name");
                }
            }
        }
        private string _short_name;
    
        /// <summary>
        /// Plain nullable decimal: null to 0 counts as a change, while 1 to 1.0 does not, because
        /// decimal comparison is by value.
        /// </summary>
        [DataMember]
        public Nullable<decimal> act
        {
            get { return _act; }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<decimal> _act;

        #endregion

        /// <summary>
        /// Compares kod values, so instances with kod 5 and 5.0 are equal; an argument of another
        /// type, or deserialization in progress, falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Nevisad;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            if (this.kod == null) return base.Equals(obj);
            return this.kod.Equals(other.kod);
        }

        /// <summary>
        /// Equal decimal values give equal hashes, so kod 5 and 5.0 hash alike, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.kod == null)
                return base.GetHashCode();
            return this.kod.GetHashCode();
        }

        #region ChangeTracking

        #region ObjectState
protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so a subscriber must reach this event through an
        /// INotifyPropertyChanged reference rather than through Nevisad.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Empty because there are no references to clear; the deletion handler still calls it, so
        /// a move to Deleted changes nothing else here.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging; the setter moves that
        /// subscription from the old tracker to the new one.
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

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Ends the deserialization window and enables tracking, so later kod changes throw unless
        /// the entity is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #endregion
        /// <summary>
        /// Serialized collection flagged by NotVisibleForAudit; the private setter limits
        /// assignment to this class and the serializer.
        /// </summary>
        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        [DataMember]
        public TrackableCollection<Dinamika> Dinamika { get; private set; }

        /// <summary>
        /// Shows the name value, which is null until name is set.
        /// </summary>
        public override string ToString() { return name; }
    }
}
