/*
 * Represents one avia_13_tech record: a child of avia_13, linked by the id_main key and the
 * avia_13 reference, with the same change tracking and notification handling as its parent.
 * Setting id_main drops a parent whose id no longer matches. Setting avia_13 runs Fixupavia_13,
 * which moves this item between parents' avia_13_tech collections, copies the parent's id into
 * id_main and records the old parent. The parent subscribes HandleCascadeDelete to its own
 * tracker, so the parent moving to Deleted marks this item deleted. This item's own deletion
 * clears its parent reference.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// IsReference=true keeps the parent and child as shared instances across the cycle between
    /// them. KnownType lets the serializer resolve the parent type.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_13))]
    public class avia_13_tech: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Same key rule as avia_13.id: the value is fixed once tracking is on, unless the item is
        /// still Added.
        /// </summary>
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
        /// Key of the parent record. The old value is recorded first; a loaded parent with a
        /// different id is then dropped unless deserializing. For example, with avia_13.id "X",
        /// setting id_main to "Y" sets avia_13 to null. Fixupavia_13 then removes this item from
        /// X's avia_13_tech collection, and X's handler, finding the back reference already null,
        /// only records the removal and unsubscribes the cascade. id_main ends as "Y".
        /// </summary>
        [DataMember]
        public string id_main
        {
            get
            {
                return _id_main;
            }
            set
            {
                if (_id_main != value)
                {
                    ChangeTracker.RecordOriginalValue("id_main", _id_main);
                    if (!IsDeserializing)
                    {
                        if (avia_13 != null && avia_13.id != value)
                        {
                            avia_13 = null;
                        }
                    }
                    _id_main = value;
                    OnPropertyChanged("id_main");
                }
            }
        }
        private string _id_main;
    
        /// <summary>
        /// cTipVs and the fields after it are plain values. Each setter ignores an unchanged value
        /// and otherwise calls OnPropertyChanged, with no original value recorded.
        /// </summary>
        [DataMember]
        public string cTipVs
        {
            get
            {
                return _cTipVs;
            }
            set
            {
                if (_cTipVs != value)
                {
                    _cTipVs = value;
                    OnPropertyChanged("cTipVs");
                }
            }
        }
        private string _cTipVs;
    
        /// <summary>
        /// Nullable comparison treats two nulls as equal, so only a real change to or from null
        /// raises a notification.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dtBegTech
        {
            get
            {
                return _dtBegTech;
            }
            set
            {
                if (_dtBegTech != value)
                {
                    _dtBegTech = value;
                    OnPropertyChanged("dtBegTech");
                }
            }
        }
        private Nullable<System.DateTime> _dtBegTech;
    
        [DataMember]
        public Nullable<System.DateTime> dtEndTech
        {
            get
            {
                return _dtEndTech;
            }
            set
            {
                if (_dtEndTech != value)
                {
                    _dtEndTech = value;
                    OnPropertyChanged("dtEndTech");
                }
            }
        }
        private Nullable<System.DateTime> _dtEndTech;
    
        [DataMember]
        public Nullable<int> nKolTech
        {
            get
            {
                return _nKolTech;
            }
            set
            {
                if (_nKolTech != value)
                {
                    _nKolTech = value;
                    OnPropertyChanged("nKolTech");
                }
            }
        }
        private Nullable<int> _nKolTech;
    
        [DataMember]
        public Nullable<int> nObTech
        {
            get
            {
                return _nObTech;
            }
            set
            {
                if (_nObTech != value)
                {
                    _nObTech = value;
                    OnPropertyChanged("nObTech");
                }
            }
        }
        private Nullable<int> _nObTech;
    
        [DataMember]
        public Nullable<int> nNalAllTech
        {
            get
            {
                return _nNalAllTech;
            }
            set
            {
                if (_nNalAllTech != value)
                {
                    _nNalAllTech = value;
                    OnPropertyChanged("nNalAllTech");
                }
            }
        }
        private Nullable<int> _nNalAllTech;
    
        [DataMember]
        public Nullable<int> nNalBorbaTech
        {
            get
            {
                return _nNalBorbaTech;
            }
            set
            {
                if (_nNalBorbaTech != value)
                {
                    _nNalBorbaTech = value;
                    OnPropertyChanged("nNalBorbaTech");
                }
            }
        }
        private Nullable<int> _nNalBorbaTech;
    
        [DataMember]
        public Nullable<int> nNalProchTech
        {
            get
            {
                return _nNalProchTech;
            }
            set
            {
                if (_nNalProchTech != value)
                {
                    _nNalProchTech = value;
                    OnPropertyChanged("nNalProchTech");
                }
            }
        }
        private Nullable<int> _nNalProchTech;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Compares by identity and writes the field before Fixupavia_13, which reads the new
        /// parent through the property and receives the old one as its argument. Only
        /// PropertyChanged is raised afterwards; the state is left as it was.
        /// </summary>
        [DataMember]
        public avia_13 avia_13
        {
            get
            {
                return _avia_13;
            }
            set
            {
                if (!ReferenceEquals(_avia_13, value))
                {
                    var previousValue = _avia_13;
                    _avia_13 = value;
                    Fixupavia_13(previousValue);
                    OnNavigationPropertyChanged("avia_13");
                }
            }
        }
        private avia_13 _avia_13;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Moves the item to Modified unless it is Added or Deleted, then notifies any subscriber.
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
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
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
        /// The tracker is created lazily and serialized with the item. Replacing it moves the
        /// HandleObjectStateChanging subscription to the new tracker.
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
    
        /// <summary>
        /// When this item itself moves to Deleted, its parent reference is cleared. That removes it
        /// from the parent's avia_13_tech collection through the fixups on both sides.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Set only by the serialization callbacks. While true, Fixupavia_13 and the id_main
        /// mismatch check do nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking starts only after the item has been fully read.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Subscribed to the parent's tracker, not this item's, so e.NewState here is the parent's
        /// new state. A parent moving to Deleted makes this item call MarkAsDeleted on itself.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Setting the parent to null runs Fixupavia_13, which removes this item from the old
        /// parent's avia_13_tech collection. id_main is left unchanged.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            avia_13 = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Does nothing while deserializing. Otherwise it removes this item from the previous
        /// parent's collection if present, adds it to the new parent's collection if absent, and
        /// copies the parent's id into id_main. The Contains checks stop a repeated add when the
        /// change began in the parent's collection.
        /// </summary>
        private void Fixupavia_13(avia_13 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_13_tech.Contains(this))
            {
                previousValue.avia_13_tech.Remove(this);
            }
    
            if (avia_13 != null)
            {
                if (!avia_13.avia_13_tech.Contains(this))
                {
                    avia_13.avia_13_tech.Add(this);
                }
                // The id_main setter sees a matching parent id, so it does not drop the reference
                // it was called to support.
                if (id_main != avia_13.id)
                {
                    id_main = avia_13.id;
                }
            }
    
            // With tracking on, a parent set back to the stored original removes the stored entry;
            // any other change passes the previous parent to RecordOriginalValue. A new parent
            // that is not yet tracked gets StartTracking.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("avia_13")
                    && ChangeTracker.OriginalValues["avia_13"] == avia_13)
                {
                    ChangeTracker.OriginalValues.Remove("avia_13");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("avia_13", previousValue);
                }
                if (avia_13 != null && !avia_13.ChangeTracker.ChangeTrackingEnabled)
                {
                    avia_13.StartTracking();
                }
            }
        }

        #endregion
    }
}
