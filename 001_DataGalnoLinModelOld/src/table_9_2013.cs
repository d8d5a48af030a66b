/*
 * Holds a record keyed by a string id, with a short Year, a patrol start date, short fire counts,
 * decimal areas and a link to a Ter. The link is kept in step with the scalar TerId and with the
 * Ter's table_9_2013 collection. Setting Ter runs FixupTer, which moves this object between
 * collections, copies Ter.id into TerId and records original values. Setting TerId to another id
 * drops Ter. Change tracking, notification and deserialization work as in table_9, with
 * IsDeserializing suppressing both fixups while a serializer fills the object.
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
    /// IsReference keeps shared Ter instances, and the cycle back through table_9_2013, as
    /// references when serialized.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class table_9_2013: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// The key. Once tracking is enabled, changing it outside the Added state throws
        /// InvalidOperationException; assigning the same value never throws.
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
        /// The old value goes to RecordOriginalValue first. Outside deserialization, a value
        /// different from Ter.id clears Ter, and its fixup removes this object from that Ter's
        /// table_9_2013 before _terId changes. The assignment made by FixupTer passes the matching
        /// id and keeps Ter.
        /// </summary>
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// A short holds only -32768 to 32767, so a caller converting from int must cast.
        /// </summary>
        [DataMember]
        public short Year
        {
            get { return _year; }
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
    
        /// <summary>
        /// DateTime inequality compares ticks only, so the same instant with a different Kind
        /// counts as no change.
        /// </summary>
        [DataMember]
        public System.DateTime DateBeginPatrol
        {
            get { return _dateBeginPatrol; }
            set
            {
                if (_dateBeginPatrol != value)
                {
                    _dateBeginPatrol = value;
                    OnPropertyChanged("DateBeginPatrol");
                }
            }
        }
        private System.DateTime _dateBeginPatrol;
    
        [DataMember]
        public short CountFiresBeforePatrol
        {
            get { return _countFiresBeforePatrol; }
            set
            {
                if (_countFiresBeforePatrol != value)
                {
                    _countFiresBeforePatrol = value;
                    OnPropertyChanged("CountFiresBeforePatrol");
                }
            }
        }
        private short _countFiresBeforePatrol;
    
        [DataMember]
        public short CountFiresMoreFiveGectare
        {
            get { return _countFiresMoreFiveGectare; }
            set
            {
                if (_countFiresMoreFiveGectare != value)
                {
                    _countFiresMoreFiveGectare = value;
                    OnPropertyChanged("CountFiresMoreFiveGectare");
                }
            }
        }
        private short _countFiresMoreFiveGectare;
    
        /// <summary>
        /// Decimal comparison is by value, so 5 and 5.00 are equal and do not mark the object
        /// Modified.
        /// </summary>
        [DataMember]
        public decimal SquareMoreFiveGectare
        {
            get { return _squareMoreFiveGectare; }
            set
            {
                if (_squareMoreFiveGectare != value)
                {
                    _squareMoreFiveGectare = value;
                    OnPropertyChanged("SquareMoreFiveGectare");
                }
            }
        }
        private decimal _squareMoreFiveGectare;
    
        [DataMember]
        public short CountBigFires
        {
            get { return _countBigFires; }
            set
            {
                if (_countBigFires != value)
                {
                    _countBigFires = value;
                    OnPropertyChanged("CountBigFires");
                }
            }
        }
        private short _countBigFires;
    
        [DataMember]
        public decimal SquareBigFires
        {
            get { return _squareBigFires; }
            set
            {
                if (_squareBigFires != value)
                {
                    _squareBigFires = value;
                    OnPropertyChanged("SquareBigFires");
                }
            }
        }
        private decimal _squareBigFires;
    
        /// <summary>
        /// Compared by reference. The field is updated before FixupTer reads Ter, and the previous
        /// instance is passed so it can be detached. Listeners are notified here; any state change
        /// comes from TerId being assigned in the fixup.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        /// <summary>
        /// Any state other than Added or Deleted becomes Modified before listeners hear of the
        /// change.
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
        /// Used for Ter only; the tracker state is left alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region INotifyPropertyChanged Members
    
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
        /// Created on first read. The setter rewires HandleObjectStateChanging to the new tracker,
        /// so a Deleted state on the current tracker clears Ter.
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
        /// A new state of Deleted sets Ter to null, which detaches this record from its Ter's
        /// collection.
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
        /// Set by OnDeserializingMethod and cleared by OnDeserializedMethod, which also enables
        /// tracking.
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
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }

        /// <summary>
        /// Moving from Ter A to Ter B removes this object from A.table_9_2013, adds it to B's
        /// collection if it is absent, and sets TerId to B's id. With tracking on, returning Ter to
        /// the value stored under "Ter" removes that entry; otherwise the previous Ter is recorded.
        /// A new Ter that is not yet tracking is then started.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.table_9_2013.Contains(this))
            {
                previousValue.table_9_2013.Remove(this);
            }

            if (Ter != null)
            {
                if (!Ter.table_9_2013.Contains(this))
                {
                    Ter.table_9_2013.Add(this);
                }
                TerId = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter") 
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                     ChangeTracker.OriginalValues.Remove("Ter");   
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
    }
}
