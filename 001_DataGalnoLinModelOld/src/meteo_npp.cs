/*
 * Holds one record of a string key and five non-nullable decimal fields, with edits reported to an
 * ObjectChangeTracker and to PropertyChanged listeners. Each setter skips equal values, stores the
 * new one and calls OnPropertyChanged, which marks the object Modified unless it is Added or
 * Deleted. Changing id is refused once tracking runs outside the Added state, and tracking starts
 * when DataContract deserialization finishes. There are no links to other objects, so the delete
 * handler has nothing to clear.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference=true)]
    public class meteo_npp: IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Key guard: with tracking off, or the object Added, the change goes through;
                    // in any other tracked state a different id throws before being stored.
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
        public decimal cod
        {
            get { return _cod; }
            set
            {
                // decimal is a value type, so cod starts at 0 and cannot be null; 1.0m and 1.00m
                // compare equal, so setting one after the other raises no event.
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
    
        [DataMember]
        public decimal kpo
        {
            get { return _kpo; }
            set
            {
                if (_kpo != value)
                {
                    _kpo = value;
                    OnPropertyChanged("kpo");
                }
            }
        }
        private decimal _kpo;
    
        [DataMember]
        public decimal days
        {
            get { return _days; }
            set
            {
                if (_days != value)
                {
                    _days = value;
                    OnPropertyChanged("days");
                }
            }
        }
        private decimal _days;
    
        [DataMember]
        public decimal kppo_max
        {
            get { return _kppo_max; }
            set
            {
                if (_kppo_max != value)
                {
                    _kppo_max = value;
                    OnPropertyChanged("kppo_max");
                }
            }
        }
        private decimal _kppo_max;
    
        [DataMember]
        public decimal year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private decimal _year;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept; every other state becomes Modified on any field change.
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
                // Lazy creation subscribes HandleObjectStateChanging, so reading ChangeTracker
                // never yields null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the handler, so only the current tracker can trigger
                // ClearNavigationProperties.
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
            // Marks the restore phase; OnDeserializedMethod clears it.
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After restore tracking is on, so the id is locked unless the state is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Called on a move to Deleted; this type holds no links, so it does nothing.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion

    }
}
