/*
 * Defines a data-contract entity whose property setters report their own edits to a per-object
 * change tracker, and which keeps a two-way link to a Ter object. Each setter does nothing when
 * the new value equals the old one; otherwise scalar setters go through OnPropertyChanged, which
 * marks the tracker Modified and raises PropertyChanged. Assigning Ter1 runs FixupTer1, which
 * moves this object between Ter.table_4 collections, copies the Ter's id into ter and records the
 * previous Ter1. Assigning ter to a different id drops Ter1. While a data contract deserializer is
 * filling the object, that fixup is skipped; tracking is switched on once deserialization
 * completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference keeps object identity through serialization, so a Ter and this object that point
    /// at each other serialize as shared references rather than endless copies.
    /// </summary>
    [DataContract(IsReference = true)] // Important! for N-Tier Applications to support change-tracking in POCOs
    [KnownType(typeof(Ter))]
    public class table_4: IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Key edits are refused once tracking is enabled unless the object is new: an
                    // enabled tracker in Modified state throws here, while an Added object, or one
                    // whose tracker is disabled, accepts the new id.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old foreign key is handed to the tracker before anything else changes,
                    // even when the change then drops Ter1.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // When FixupTer1 writes Ter1.id back into ter, the ids match and Ter1 is
                        // kept. A different id means the linked Ter no longer matches, so it is
                        // unlinked; that runs FixupTer1, which removes this object from the old
                        // Ter's table_4 and leaves ter alone.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                // Decimal equality ignores scale, so setting 1.00m over a stored 1.0m counts as no
                // change and raises no notification.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        [DataMember]
        public Nullable<decimal> nProdOtch
        {
            get { return _nProdOtch; }
            set
            {
                // Lifted comparison: null against null is equal and does nothing, but null against
                // 0 is a change and marks the object Modified.
                if (_nProdOtch != value)
                {
                    _nProdOtch = value;
                    OnPropertyChanged("nProdOtch");
                }
            }
        }
        private Nullable<decimal> _nProdOtch;
    
        [DataMember]
        public Nullable<decimal> nProdSr
        {
            get { return _nProdSr; }
            set
            {
                if (_nProdSr != value)
                {
                    _nProdSr = value;
                    OnPropertyChanged("nProdSr");
                }
            }
        }
        private Nullable<decimal> _nProdSr;
    
        [DataMember]
        public Nullable<decimal> nNaprOtch
        {
            get { return _nNaprOtch; }
            set
            {
                if (_nNaprOtch != value)
                {
                    _nNaprOtch = value;
                    OnPropertyChanged("nNaprOtch");
                }
            }
        }
        private Nullable<decimal> _nNaprOtch;
    
        [DataMember]
        public Nullable<decimal> nNaprSr
        {
            get { return _nNaprSr; }
            set
            {
                if (_nNaprSr != value)
                {
                    _nNaprSr = value;
                    OnPropertyChanged("nNaprSr");
                }
            }
        }
        private Nullable<decimal> _nNaprSr;
    
        [DataMember]
        public Nullable<decimal> nPlOtch
        {
            get { return _nPlOtch; }
            set
            {
                if (_nPlOtch != value)
                {
                    _nPlOtch = value;
                    OnPropertyChanged("nPlOtch");
                }
            }
        }
        private Nullable<decimal> _nPlOtch;
    
        [DataMember]
        public Nullable<decimal> nPlSr
        {
            get { return _nPlSr; }
            set
            {
                if (_nPlSr != value)
                {
                    _nPlSr = value;
                    OnPropertyChanged("nPlSr");
                }
            }
        }
        private Nullable<decimal> _nPlSr;
    
        [DataMember]
        public Nullable<decimal> nPokrOtch
        {
            get { return _nPokrOtch; }
            set
            {
                if (_nPokrOtch != value)
                {
                    _nPokrOtch = value;
                    OnPropertyChanged("nPokrOtch");
                }
            }
        }
        private Nullable<decimal> _nPokrOtch;
    
        [DataMember]
        public Nullable<decimal> nPokrSr
        {
            get { return _nPokrSr; }
            set
            {
                if (_nPokrSr != value)
                {
                    _nPokrSr = value;
                    OnPropertyChanged("nPokrSr");
                }
            }
        }
        private Nullable<decimal> _nPokrSr;
    
        [DataMember]
        public Nullable<decimal> nPrOtch
        {
            get { return _nPrOtch; }
            set
            {
                if (_nPrOtch != value)
                {
                    _nPrOtch = value;
                    OnPropertyChanged("nPrOtch");
                }
            }
        }
        private Nullable<decimal> _nPrOtch;
    
        [DataMember]
        public Nullable<decimal> nPrSr
        {
            get { return _nPrSr; }
            set
            {
                if (_nPrSr != value)
                {
                    _nPrSr = value;
                    OnPropertyChanged("nPrSr");
                }
            }
        }
        private Nullable<decimal> _nPrSr;
    
        [DataMember]
        public Nullable<int> nKolOtchVs
        {
            get { return _nKolOtchVs; }
            set
            {
                if (_nKolOtchVs != value)
                {
                    _nKolOtchVs = value;
                    OnPropertyChanged("nKolOtchVs");
                }
            }
        }
        private Nullable<int> _nKolOtchVs;
    
        [DataMember]
        public Nullable<int> nKolSrVs
        {
            get { return _nKolSrVs; }
            set
            {
                if (_nKolSrVs != value)
                {
                    _nKolSrVs = value;
                    OnPropertyChanged("nKolSrVs");
                }
            }
        }
        private Nullable<int> _nKolSrVs;
    
        [DataMember]
        public Nullable<decimal> nPlOtchVs
        {
            get { return _nPlOtchVs; }
            set
            {
                if (_nPlOtchVs != value)
                {
                    _nPlOtchVs = value;
                    OnPropertyChanged("nPlOtchVs");
                }
            }
        }
        private Nullable<decimal> _nPlOtchVs;
    
        [DataMember]
        public Nullable<decimal> nPlSrVs
        {
            get { return _nPlSrVs; }
            set
            {
                if (_nPlSrVs != value)
                {
                    _nPlSrVs = value;
                    OnPropertyChanged("nPlSrVs");
                }
            }
        }
        private Nullable<decimal> _nPlSrVs;
    
        [DataMember]
        public Nullable<int> nVerhOtch
        {
            get { return _nVerhOtch; }
            set
            {
                if (_nVerhOtch != value)
                {
                    _nVerhOtch = value;
                    OnPropertyChanged("nVerhOtch");
                }
            }
        }
        private Nullable<int> _nVerhOtch;
    
        [DataMember]
        public Nullable<int> nVerhSr
        {
            get { return _nVerhSr; }
            set
            {
                if (_nVerhSr != value)
                {
                    _nVerhSr = value;
                    OnPropertyChanged("nVerhSr");
                }
            }
        }
        private Nullable<int> _nVerhSr;
    
        [DataMember]
        public Nullable<decimal> nVerhPlOtch
        {
            get { return _nVerhPlOtch; }
            set
            {
                if (_nVerhPlOtch != value)
                {
                    _nVerhPlOtch = value;
                    OnPropertyChanged("nVerhPlOtch");
                }
            }
        }
        private Nullable<decimal> _nVerhPlOtch;
    
        [DataMember]
        public Nullable<decimal> nVerhPlSr
        {
            get { return _nVerhPlSr; }
            set
            {
                if (_nVerhPlSr != value)
                {
                    _nVerhPlSr = value;
                    OnPropertyChanged("nVerhPlSr");
                }
            }
        }
        private Nullable<decimal> _nVerhPlSr;
    
        [DataMember]
        public Nullable<int> nTorfOtch
        {
            get { return _nTorfOtch; }
            set
            {
                if (_nTorfOtch != value)
                {
                    _nTorfOtch = value;
                    OnPropertyChanged("nTorfOtch");
                }
            }
        }
        private Nullable<int> _nTorfOtch;
    
        [DataMember]
        public Nullable<int> nTorfSr
        {
            get { return _nTorfSr; }
            set
            {
                if (_nTorfSr != value)
                {
                    _nTorfSr = value;
                    OnPropertyChanged("nTorfSr");
                }
            }
        }
        private Nullable<int> _nTorfSr;
    
        [DataMember]
        public Nullable<decimal> nTorfPlSr
        {
            get { return _nTorfPlSr; }
            set
            {
                if (_nTorfPlSr != value)
                {
                    _nTorfPlSr = value;
                    OnPropertyChanged("nTorfPlSr");
                }
            }
        }
        private Nullable<decimal> _nTorfPlSr;
    
        [DataMember]
        public Nullable<decimal> nTorfPlOtch
        {
            get { return _nTorfPlOtch; }
            set
            {
                if (_nTorfPlOtch != value)
                {
                    _nTorfPlOtch = value;
                    OnPropertyChanged("nTorfPlOtch");
                }
            }
        }
        private Nullable<decimal> _nTorfPlOtch;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                // Compared by reference, so assigning a different Ter instance that carries the
                // same id still counts as a change and runs the fixup.
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old value is kept so the fixup can remove this object from the previous
                    // Ter's collection and record it as the original.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Added and Deleted states are preserved, so editing a new or deleted object does not turn
        /// it into Modified. Every other state, including one already Modified, becomes Modified.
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
    
        /// <summary>
        /// Unlike OnPropertyChanged, this leaves the tracker state untouched; relationship changes
        /// are recorded through the original values written in FixupTer1.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so listeners must subscribe through an INotifyPropertyChanged
        /// reference. Handlers are stored in the private event below.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region IObjectWithChangeTracker Members
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access and immediately hooked, so a
                // Deleted transition clears Ter1 even if no tracker was ever assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked first so its later state changes no longer clear
                // this object's navigation. Assigning null is allowed; the next get then creates a
                // fresh tracker.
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
    
        #region ChangeTracking Methods
        
        /// <summary>
        /// Handles object state changing event on the change tracker and performs fixup of
        /// all two-way relationships when the state changes to <see cref="ObjectState.Deleted"/>.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move into Deleted unlinks the Ter; other state transitions leave the
            // relationship as it is.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True when this instance is being deserialized via a data contract deserializer.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Raised before members are filled, so setters and fixup can tell that values are arriving
        /// from the serializer rather than from user code.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is enabled only after all members are restored, so the assignments made by
            // the deserializer are not themselves recorded as edits.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Clears all navigation properties that track relationships in both directions.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Going through the property runs FixupTer1, which removes this object from the Ter's
            // table_4. The foreign key ter keeps its last value, because the fixup copies an id
            // only when Ter1 is not null.
            Ter1 = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupTer1(Ter previousValue)
        {
            // During deserialization both ends arrive already consistent, so assigning Ter1 here
            // neither edits Ter.table_4, nor rewrites ter, nor records an original value.
            if (IsDeserializing)
            {
                return;
            }
    
            // Guarded by Contains so that only a previous Ter that still lists this object is
            // edited.
            if (previousValue != null && previousValue.table_4.Contains(this))
            {
                previousValue.table_4.Remove(this);
            }
    
            if (Ter1 != null)
            {
                // The Ter side may already hold this object, for example when it added the object
                // itself; the check keeps the collection from getting a duplicate entry.
                if (!Ter1.table_4.Contains(this))
                {
                    Ter1.table_4.Add(this);
                }
                // Keeps the foreign key in step with the reference. The ter setter sees matching
                // ids and does not null Ter1 again.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new Ter1 equals the recorded original, the assignment has been undone, so
                // the entry is removed instead of recording the intermediate value. For example,
                // going A to B records A; going back from B to A then clears the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                        && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // Starts tracking on a newly linked Ter that is not yet tracked, so both ends of
                // the relationship record their own changes.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion

        #endregion
    }
}
