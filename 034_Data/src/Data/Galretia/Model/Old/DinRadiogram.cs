/*
 * Holds a self-tracking row with a string key, a string id_meteoKPO, an edit date and one
 * reference, Radiogram, whose key is mirrored in id_radiogram. Scalar setters mark the tracker
 * Modified and raise PropertyChanged. Setting Radiogram runs FixupRadiogram, which moves this row
 * between Radiogram objects' DinRadiogram collections, copies the key and records the previous
 * reference. Writing an id_radiogram that differs from the linked Radiogram's id drops the
 * reference, and all fixups stay idle while IsDeserializing is true.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(DinRadiogram))]
    [KnownType(typeof(Radiogram))]
    public class DinRadiogram : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Once tracking is on, the key may only change while the state is Added;
                    // otherwise the setter throws before anything is stored.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string id_radiogram
        {
            get { return _id_radiogram; }
            set
            {
                if (_id_radiogram != value)
                {
                    // The replaced key is passed to RecordOriginalValue first, then a mismatching
                    // reference is dropped.
                    ChangeTracker.RecordOriginalValue("id_radiogram", _id_radiogram);
                    if (!IsDeserializing)
                    {
                        // E.g. Radiogram.id "a" and a new value "b" leaves Radiogram null, which
                        // also takes this row out of that Radiogram's DinRadiogram collection;
                        // id_radiogram ends as "b".
                        if (Radiogram != null && Radiogram.id != value)
                        {
                            Radiogram = null;
                        }
                    }
                    _id_radiogram = value;
                    OnPropertyChanged("id_radiogram");
                }
            }
        }
        private string _id_radiogram;
    
        [DataMember]
        public string id_meteoKPO
        {
            get { return _id_meteoKPO; }
            set
            {
                if (_id_meteoKPO != value)
                {
                    _id_meteoKPO = value;
                    OnPropertyChanged("id_meteoKPO");
                }
            }
        }
        private string _id_meteoKPO;
    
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

        #endregion

        #region Equality

        /// <summary>
        /// Equality is by id only when both sides are DinRadiogram, this object is not
        /// mid-deserialization and id is set; otherwise it falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DinRadiogram;
            if (other == null || IsDeserializing || id == null)
            {
                return base.Equals(obj);
            }
            return id.Equals(other.id);
        }

        /// <summary>
        /// Uses the same id as Equals, with the reference hash when id is null, so equal objects
        /// always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
            {
                return base.GetHashCode();
            }
            return id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The new reference is stored before FixupRadiogram runs, so the fixup sees the new value
        /// through Radiogram and the old one as previousValue.
        /// </summary>
        [DataMember]
        public Radiogram Radiogram
        {
            get { return _radiogram; }
            set
            {
                if (!ReferenceEquals(_radiogram, value))
                {
                    var previousValue = _radiogram;
                    _radiogram = value;
                    FixupRadiogram(previousValue);
                    OnNavigationPropertyChanged("Radiogram");
                }
            }
        }
        private Radiogram _radiogram;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted states are kept as they are; every other state becomes Modified on a
        /// real value change.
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
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Lazily created; the setter unhooks HandleObjectStateChanging from the old tracker and
        /// hooks it to the new one, so exactly the current tracker drives delete cleanup.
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
        /// Moving to Deleted drops the Radiogram link, which removes this row from that Radiogram's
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

        #region NotifyObjects
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking starts only after the whole object is read, so values set by the serializer are
        /// not recorded as edits by fixups.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Goes through the Radiogram setter, so collection removal and original-value recording
        /// happen; id_radiogram is left unchanged.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Radiogram = null;
        }
    
        /// <summary>
        /// Removes this row from previousValue.DinRadiogram and adds it to Radiogram.DinRadiogram
        /// when missing, then copies Radiogram.id into id_radiogram; that setter sees a match and
        /// keeps the reference.
        /// </summary>
        private void FixupRadiogram(Radiogram previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.DinRadiogram.Contains(this))
            {
                previousValue.DinRadiogram.Remove(this);
            }
    
            if (Radiogram != null)
            {
                if (!Radiogram.DinRadiogram.Contains(this))
                {
                    Radiogram.DinRadiogram.Add(this);
                }
                if (id_radiogram != Radiogram.id)
                {
                    id_radiogram = Radiogram.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the one already recorded as original, the record
                // is removed; any other change records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("Radiogram")
                    && ChangeTracker.OriginalValues["Radiogram"] == Radiogram)
                {
                    ChangeTracker.OriginalValues.Remove("Radiogram");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Radiogram", previousValue);
                }
                if (Radiogram != null && !Radiogram.ChangeTracker.ChangeTrackingEnabled)
                {
                    Radiogram.StartTracking();
                }
            }
        }

        #endregion

    }
}
