/*
 * Org1 is a self-tracking entity for data-contract serialization with only primitive values and no
 * navigation properties. Its setters store changed values and call OnPropertyChanged, which marks
 * the ChangeTracker Modified unless the object is Added or Deleted. The string key id rejects
 * changes once tracking is enabled unless the object is Added. Equality and hashing follow id when
 * it is set, and fall back to the object's own identity when id is null or during deserialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(Org1))]
    public class Org1: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Strings compare by value with ordinal, case-sensitive equality, so "A" replacing
                // "a" is a change. The key guard then throws when tracking is on and the state is
                // not Added; with tracking off, any value, null included, is accepted.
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
        /// Every other primitive setter follows one pattern: only a different value is stored and
        /// reported, so repeats leave the tracker state unchanged.
        /// </summary>
        [DataMember]
        public string id_ter
        {
            get { return _id_ter; }
            set
            {
                if (_id_ter != value)
                {
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
        
        [DataMember]
        public string id_prinad
        {
            get { return _id_prinad; }
            set
            {
                if (_id_prinad != value)
                {
                    _id_prinad = value;
                    OnPropertyChanged("id_prinad");
                }
            }
        }
        private string _id_prinad;
        
        [DataMember]
        public string okpo
        {
            get { return _okpo; }
            set
            {
                if (_okpo != value)
                {
                    _okpo = value;
                    OnPropertyChanged("okpo");
                }
            }
        }
        private string _okpo;
        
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
        public string fio
        {
            get { return _fio; }
            set
            {
                if (_fio != value)
                {
                    _fio = value;
                    OnPropertyChanged("fio");
                }
            }
        }
        private string _fio;
        
        [DataMember]
        public string phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    OnPropertyChanged("phone");
                }
            }
        }
        private string _phone;
        
        [DataMember]
        public string fax
        {
            get { return _fax; }
            set
            {
                if (_fax != value)
                {
                    _fax = value;
                    OnPropertyChanged("fax");
                }
            }
        }
        private string _fax;
        
        [DataMember]
        public string email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged("email");
                }
            }
        }
        private string _email;
        
        [DataMember]
        public string teletype
        {
            get { return _teletype; }
            set
            {
                if (_teletype != value)
                {
                    _teletype = value;
                    OnPropertyChanged("teletype");
                }
            }
        }
        private string _teletype;
        
        [DataMember]
        public string prim
        {
            get { return _prim; }
            set
            {
                if (_prim != value)
                {
                    _prim = value;
                    OnPropertyChanged("prim");
                }
            }
        }
        private string _prim;
        
        /// <summary>
        /// year is a nullable decimal, and decimal equality ignores trailing zeros, so setting 1.0
        /// over 1 counts as no change.
        /// </summary>
        [DataMember]
        public Nullable<decimal> year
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
        private Nullable<decimal> _year;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The state becomes Modified from any state other than Added or Deleted, so a new
            // object stays Added and a deleted one stays Deleted through later edits.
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
        /// Raises PropertyChanged without touching the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers reach the event through an INotifyPropertyChanged
        /// reference.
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
                // The tracker is created on first access, and both accessors keep
                // HandleObjectStateChanging attached only to the current tracker.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted calls ClearNavigationProperties, which is empty here, so deletion
            // changes nothing else on the object.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // This entity supports the change-tracking and object-graph fix-up features of the Entity Framework. 
        // It is a POCO entity and does not inherit from any Entity Framework types.
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is enabled only after the flag is cleared, so from then on a change to id
            // throws unless the state is Added.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
        }
    
        public override bool Equals(object obj)
        {
            var other = obj as Org1;
            // Anything that is not an Org1, and any comparison made while this object is
            // deserializing, uses reference equality.
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            
            // A null id falls back to reference equality, so two Org1 with null ids are equal only
            // if they are the same instance. Ids "x" and "x" are equal, while "x" and "X" are not,
            // since string Equals is ordinal.
            if (id == null)
                return base.Equals(obj);
            else
                return id.Equals(other.id);
        }
    
        public override int GetHashCode()
        {
            // Hashing follows the same split as Equals: the id's hash when id is set, the
            // instance's own hash when it is null, so equal ids give equal hashes. Changing id
            // while the object is in a hash-based collection loses the object there.
            if (id == null)
                return base.GetHashCode();
            else
                return id.GetHashCode();
        }

        #endregion
    }
}
