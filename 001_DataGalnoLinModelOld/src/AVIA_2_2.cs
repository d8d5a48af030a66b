/*
 * Defines a serializable data entity that tracks its own changes and notifies listeners whenever a
 * property changes. It has a string key `id`, two foreign-key strings (`ter`, `pri_kpri`) paired
 * with the object references `Ter1` and `Prinad`, and a set of numeric values. Scalar setters call
 * OnPropertyChanged, which raises PropertyChanged and moves the tracker to Modified. Reference
 * setters call a Fixup method. It keeps the other side's `avia_2_2` collection in step, copies the
 * related id into the foreign-key string and records the original reference. A deserializing flag
 * suppresses these side effects until OnDeserializedMethod switches tracking on, and a move to
 * Deleted detaches both references.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// With IsReference=true, DataContractSerializer keeps object identity, so this entity and the
    /// parent collections holding it can form a cycle and still serialize. KnownType admits Prinad
    /// and Ter instances as member values.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_2_2 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        /// <summary>
        /// Holds the key of the related Ter. FixupTer1 writes it from Ter1.id, and the `ter` setter
        /// drops Ter1 when the two disagree.
        /// </summary>
        private string _ter;
        /// <summary>
        /// Holds the key of the related Prinad, kept in step with the Prinad reference the same way
        /// `_ter` is kept with Ter1.
        /// </summary>
        private string _pri_kpri;
        private string _cPred;
        /// <summary>
        /// The numbered nKol/nNal/nTarif groups are independent tracked values with no logic
        /// between them. They are nullable, so null stays distinct from zero.
        /// </summary>
        private int? _nKol;
        private int? _nNal;
        private decimal? _nTarif;
        private int? _nKol2;
        private int? _nNal2;
        private decimal? _nTarif2;
        private int? _nKol3;
        private int? _nNal3;
        private decimal? _nTarif3;
        private int? _nKol4;
        private int? _nNal4;
        private decimal? _nTarif4;
        private int? _nKol5;
        private int? _nNal5;
        private decimal? _nTarif5;
        private int? _nKol6;
        private int? _nNal6;
        private decimal? _nTarif6;
        /// <summary>
        /// This is the only non-nullable numeric field, so an unset value reads as 0 rather than
        /// null.
        /// </summary>
        private decimal _nYear;
        private decimal? _nZatr;
        private int? _nKol7;
        private int? _nNal7;
        private decimal? _nTarif7;
        private int? _nKol8;
        private int? _nNal8;
        private decimal? _nTarif8;

        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Strings compare by value here, so assigning an equal string does nothing: no
                // notification and no state change.
                if (_id != value)
                {
                    // A key change is allowed while tracking is off or the object is in Added
                    // state. Otherwise it throws and the old id stays.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // Unlike the foreign keys, the key's old value is not passed to
                    // RecordOriginalValue.
                    OnPropertyChanged("id");
                }
            }
        }

        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The previous foreign-key value goes to the tracker before it is overwritten,
                    // so the original can be restored or compared later.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // This check is skipped while deserializing, because Ter1 may already be set
                    // before this value arrives and a mismatch then means nothing.
                    if (!IsDeserializing)
                    {
                        // If the attached Ter object carries a different id than the new key, the
                        // reference is dropped so key and reference never disagree. Example:
                        // Ter1.id "A" with the new value "B" clears Ter1.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            // Clearing Ter1 runs FixupTer1, which removes this entity from the old
                            // Ter's collection. Because Ter1 is then null, FixupTer1 leaves `ter`
                            // alone and the assignment below still applies.
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }

        [DataMember]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    if (!IsDeserializing)
                    {
                        // Same rule as for `ter`: a Prinad whose id differs from the new key is
                        // detached through FixupPrinad.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }

        [DataMember]
        public string cPred
        {
            get { return _cPred; }
            set
            {
                // cPred only notifies; it records no original value and touches no reference.
                if (_cPred != value)
                {
                    _cPred = value;
                    OnPropertyChanged("cPred");
                }
            }
        }

        [DataMember]
        public int? nKol
        {
            get { return _nKol; }
            set
            {
                // The comparison is lifted to nullable, so null to 0 counts as a change and fires
                // a notification, while 5 to 5 does not.
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }

        [DataMember]
        public int? nNal
        {
            get { return _nNal; }
            set
            {
                if (_nNal != value)
                {
                    _nNal = value;
                    OnPropertyChanged("nNal");
                }
            }
        }

        [DataMember]
        public decimal? nTarif
        {
            get { return _nTarif; }
            set
            {
                if (_nTarif != value)
                {
                    _nTarif = value;
                    OnPropertyChanged("nTarif");
                }
            }
        }

        [DataMember]
        public int? nKol2
        {
            get { return _nKol2; }
            set
            {
                if (_nKol2 != value)
                {
                    _nKol2 = value;
                    OnPropertyChanged("nKol2");
                }
            }
        }

        [DataMember]
        public int? nNal2
        {
            get { return _nNal2; }
            set
            {
                if (_nNal2 != value)
                {
                    _nNal2 = value;
                    OnPropertyChanged("nNal2");
                }
            }
        }

        [DataMember]
        public decimal? nTarif2
        {
            get { return _nTarif2; }
            set
            {
                if (_nTarif2 != value)
                {
                    _nTarif2 = value;
                    OnPropertyChanged("nTarif2");
                }
            }
        }

        [DataMember]
        public int? nKol3
        {
            get { return _nKol3; }
            set
            {
                if (_nKol3 != value)
                {
                    _nKol3 = value;
                    OnPropertyChanged("nKol3");
                }
            }
        }

        [DataMember]
        public int? nNal3
        {
            get { return _nNal3; }
            set
            {
                if (_nNal3 != value)
                {
                    _nNal3 = value;
                    OnPropertyChanged("nNal3");
                }
            }
        }

        [DataMember]
        public decimal? nTarif3
        {
            get { return _nTarif3; }
            set
            {
                if (_nTarif3 != value)
                {
                    _nTarif3 = value;
                    OnPropertyChanged("nTarif3");
                }
            }
        }

        [DataMember]
        public int? nKol4
        {
            get { return _nKol4; }
            set
            {
                if (_nKol4 != value)
                {
                    _nKol4 = value;
                    OnPropertyChanged("nKol4");
                }
            }
        }

        [DataMember]
        public int? nNal4
        {
            get { return _nNal4; }
            set
            {
                if (_nNal4 != value)
                {
                    _nNal4 = value;
                    OnPropertyChanged("nNal4");
                }
            }
        }

        [DataMember]
        public decimal? nTarif4
        {
            get { return _nTarif4; }
            set
            {
                if (_nTarif4 != value)
                {
                    _nTarif4 = value;
                    OnPropertyChanged("nTarif4");
                }
            }
        }

        [DataMember]
        public int? nKol5
        {
            get { return _nKol5; }
            set
            {
                if (_nKol5 != value)
                {
                    _nKol5 = value;
                    OnPropertyChanged("nKol5");
                }
            }
        }

        [DataMember]
        public int? nNal5
        {
            get { return _nNal5; }
            set
            {
                if (_nNal5 != value)
                {
                    _nNal5 = value;
                    OnPropertyChanged("nNal5");
                }
            }
        }

        [DataMember]
        public decimal? nTarif5
        {
            get { return _nTarif5; }
            set
            {
                if (_nTarif5 != value)
                {
                    _nTarif5 = value;
                    OnPropertyChanged("nTarif5");
                }
            }
        }

        [DataMember]
        public int? nKol6
        {
            get { return _nKol6; }
            set
            {
                if (_nKol6 != value)
                {
                    _nKol6 = value;
                    OnPropertyChanged("nKol6");
                }
            }
        }

        [DataMember]
        public int? nNal6
        {
            get { return _nNal6; }
            set
            {
                if (_nNal6 != value)
                {
                    _nNal6 = value;
                    OnPropertyChanged("nNal6");
                }
            }
        }

        [DataMember]
        public decimal? nTarif6
        {
            get { return _nTarif6; }
            set
            {
                if (_nTarif6 != value)
                {
                    _nTarif6 = value;
                    OnPropertyChanged("nTarif6");
                }
            }
        }

        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                // Decimal equality ignores scale, so changing 2.0 to 2.00 is not a change and
                // raises nothing.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }

        [DataMember]
        public decimal? nZatr
        {
            get { return _nZatr; }
            set
            {
                if (_nZatr != value)
                {
                    _nZatr = value;
                    OnPropertyChanged("nZatr");
                }
            }
        }

        [DataMember]
        public int? nKol7
        {
            get { return _nKol7; }
            set
            {
                if (_nKol7 != value)
                {
                    _nKol7 = value;
                    OnPropertyChanged("nKol7");
                }
            }
        }

        [DataMember]
        public int? nNal7
        {
            get { return _nNal7; }
            set
            {
                if (_nNal7 != value)
                {
                    _nNal7 = value;
                    OnPropertyChanged("nNal7");
                }
            }
        }

        [DataMember]
        public decimal? nTarif7
        {
            get { return _nTarif7; }
            set
            {
                if (_nTarif7 != value)
                {
                    _nTarif7 = value;
                    OnPropertyChanged("nTarif7");
                }
            }
        }

        [DataMember]
        public int? nKol8
        {
            get { return _nKol8; }
            set
            {
                if (_nKol8 != value)
                {
                    _nKol8 = value;
                    OnPropertyChanged("nKol8");
                }
            }
        }

        [DataMember]
        public int? nNal8
        {
            get { return _nNal8; }
            set
            {
                if (_nNal8 != value)
                {
                    _nNal8 = value;
                    OnPropertyChanged("nNal8");
                }
            }
        }

        [DataMember]
        public decimal? nTarif8
        {
            get { return _nTarif8; }
            set
            {
                if (_nTarif8 != value)
                {
                    _nTarif8 = value;
                    OnPropertyChanged("nTarif8");
                }
            }
        }

        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                // Identity is compared, not Equals, so a different instance with the same id still
                // counts as a change and runs the fixup.
                if (!ReferenceEquals(_prinad, value))
                {
                    // The old reference is kept so FixupPrinad can remove this entity from the old
                    // parent's collection after the field is replaced.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // OnNavigationPropertyChanged does not change state on its own. The state
                    // moves to Modified only if FixupPrinad changes `pri_kpri`.
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;

        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so a new or deleted entity is not
            // downgraded. Any other state becomes Modified on the first scalar change.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Listeners are notified regardless of the tracker state.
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
        /// The event is implemented explicitly, so subscribers must reach it through an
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
                // The getter never returns null. If the setter stored null, the next read builds a
                // fresh tracker and subscribes to it.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing from the old tracker first stops its later state changes from
                // clearing this entity's references.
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
            // Only a move to Deleted matters: it detaches both references so the deleted entity
            // leaves its parents' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, the foreign-key setters skip the reference check and both
            // Fixup methods return at once, so members can arrive in any order.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so a received object starts tracking
            // from its deserialized values as the baseline.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each null assignment runs its fixup and removes this entity from the parent collection.
        /// The foreign-key strings keep their values, because the fixups write them only for a
        /// non-null reference.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Prinad = null;
            Ter1 = null;
        }

        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The old parent is checked first so that only a collection that really holds this
            // entity is changed.
            if (previousValue != null && previousValue.avia_2_2.Contains(this))
            {
                previousValue.avia_2_2.Remove(this);
            }

            if (Prinad != null)
            {
                // The Add happens only when the entity is absent, so the collection gets no
                // duplicate when the parent side already added it.
                if (!Prinad.avia_2_2.Contains(this))
                {
                    Prinad.avia_2_2.Add(this);
                }
                // Through the `pri_kpri` setter, this records the old key and marks the entity
                // Modified if the id differs. The setter's own check passes because Prinad.id
                // equals the value.
                pri_kpri = Prinad.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the recorded original, the change is undone and
                // the entry is removed. Example: A to B records A; then B to A finds A and removes
                // it.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    // Otherwise previousValue is passed to RecordOriginalValue. When the key
                    // already exists, the earliest value stays only if that method keeps it.
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached parent that is not yet tracking is started here, so changes
                // spread across the graph from a tracked entity.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupPrinad for the Ter side: it keeps Ter1's collection, the `ter` key and the
        /// Ter1 original value consistent.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_2_2.Contains(this))
            {
                previousValue.avia_2_2.Remove(this);
            }

            if (Ter1 != null)
            {
                if (!Ter1.avia_2_2.Contains(this))
                {
                    Ter1.avia_2_2.Add(this);
                }
                // This assigns through the `ter` setter, which records the old key and marks the
                // entity Modified when the id differs.
                ter = Ter1.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting Ter1 back to its recorded original removes the entry. Any other change
                // records previousValue as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    }
}
