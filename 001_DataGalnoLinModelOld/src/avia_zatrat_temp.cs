/*
 * Holds one data-contract entity made of a string key, a string link field `ter`, a block of
 * nullable decimal amounts, edit stamps, month and year numbers and flags, plus one object
 * reference `Ter1` to a `Ter`. Every scalar setter stores the value only when it differs from the
 * old one, then calls OnPropertyChanged, which moves the ChangeTracker state to Modified and
 * raises PropertyChanged. `ter` and `Ter1` are kept in step: assigning `Ter1` runs FixupTer1,
 * which moves this object between the `avia_zatrat_temp` collections of the old and new `Ter` and
 * copies the new `Ter`'s id into `ter`. Setting `ter` to a different id drops `Ter1`. While
 * deserializing, IsDeserializing holds off all of this; the OnDeserialized callback then switches
 * tracking on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// KnownType lets the DataContractSerializer accept `Ter` instances in `Ter1`. IsReference=true
    /// writes object identity, so a `Ter` whose collection points back to this object round-trips
    /// as one graph instead of recursing.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_zatrat_temp: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: once change tracking is enabled, as OnDeserializedMethod does, a new value
        /// is rejected unless the object is still in the Added state.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Example: an object read from the stream is tracked and its state is not
                    // Added, so assigning a new id throws, while an object marked Added may still
                    // take a new key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // The old key is not passed to RecordOriginalValue here, unlike `ter`; only
                    // the state change in OnPropertyChanged notes the edit.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign-key side of the `Ter1` relation; it must match `Ter1.id` whenever `Ter1` is set.
        /// </summary>
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old value is handed to the tracker before the field is overwritten, so
                    // the pre-edit id is still available to it.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
    				// Skipped during deserialization because `ter` and `Ter1` arrive in stream
    				// order, and clearing the reference then would break a graph that already
    				// agrees.
    				if (!IsDeserializing)
    				{
    					// Example: `Ter1.id` is "A" and `ter` is set to "B", so `Ter1` becomes
    					// null, and its fixup removes this object from the old collection. Setting
    					// `ter` to "A" keeps the reference. The clearing runs before `_ter`
    					// changes, and with `Ter1` null the fixup does not write `ter` back.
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
    
        /// <summary>
        /// Plain value with no original-value recording and no link to any reference; only the
        /// state and the event change.
        /// </summary>
        [DataMember]
        public string cOKPO
        {
            get { return _cOKPO; }
            set
            {
                if (_cOKPO != value)
                {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
    
        /// <summary>
        /// The lifted != on Nullable&lt;decimal&gt; treats null and null as equal but null and 0 as
        /// different, so null to 0 counts as a change. Decimal equality ignores scale, so 1.0m to
        /// 1.00m raises nothing.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZOsub
        {
            get { return _nZOsub; }
            set
            {
                if (_nZOsub != value)
                {
                    _nZOsub = value;
                    OnPropertyChanged("nZOsub");
                }
            }
        }
        private Nullable<decimal> _nZOsub;
    
        [DataMember]
        public Nullable<decimal> nZLsub
        {
            get { return _nZLsub; }
            set
            {
                if (_nZLsub != value)
                {
                    _nZLsub = value;
                    OnPropertyChanged("nZLsub");
                }
            }
        }
        private Nullable<decimal> _nZLsub;
    
        [DataMember]
        public Nullable<decimal> nZKsub
        {
            get { return _nZKsub; }
            set
            {
                if (_nZKsub != value)
                {
                    _nZKsub = value;
                    OnPropertyChanged("nZKsub");
                }
            }
        }
        private Nullable<decimal> _nZKsub;
    
        [DataMember]
        public Nullable<decimal> nAOsub
        {
            get { return _nAOsub; }
            set
            {
                if (_nAOsub != value)
                {
                    _nAOsub = value;
                    OnPropertyChanged("nAOsub");
                }
            }
        }
        private Nullable<decimal> _nAOsub;
    
        [DataMember]
        public Nullable<decimal> nALsub
        {
            get { return _nALsub; }
            set
            {
                if (_nALsub != value)
                {
                    _nALsub = value;
                    OnPropertyChanged("nALsub");
                }
            }
        }
        private Nullable<decimal> _nALsub;
    
        [DataMember]
        public Nullable<decimal> nAKsub
        {
            get { return _nAKsub; }
            set
            {
                if (_nAKsub != value)
                {
                    _nAKsub = value;
                    OnPropertyChanged("nAKsub");
                }
            }
        }
        private Nullable<decimal> _nAKsub;
    
        /// <summary>
        /// Same pattern as the amounts above: no range or sign check, so negative or very large
        /// amounts are stored as given.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZObud
        {
            get { return _nZObud; }
            set
            {
                if (_nZObud != value)
                {
                    _nZObud = value;
                    OnPropertyChanged("nZObud");
                }
            }
        }
        private Nullable<decimal> _nZObud;
    
        [DataMember]
        public Nullable<decimal> nZLbud
        {
            get { return _nZLbud; }
            set
            {
                if (_nZLbud != value)
                {
                    _nZLbud = value;
                    OnPropertyChanged("nZLbud");
                }
            }
        }
        private Nullable<decimal> _nZLbud;
    
        [DataMember]
        public Nullable<decimal> nZKbud
        {
            get { return _nZKbud; }
            set
            {
                if (_nZKbud != value)
                {
                    _nZKbud = value;
                    OnPropertyChanged("nZKbud");
                }
            }
        }
        private Nullable<decimal> _nZKbud;
    
        [DataMember]
        public Nullable<decimal> nAObud
        {
            get { return _nAObud; }
            set
            {
                if (_nAObud != value)
                {
                    _nAObud = value;
                    OnPropertyChanged("nAObud");
                }
            }
        }
        private Nullable<decimal> _nAObud;
    
        [DataMember]
        public Nullable<decimal> nALbud
        {
            get { return _nALbud; }
            set
            {
                if (_nALbud != value)
                {
                    _nALbud = value;
                    OnPropertyChanged("nALbud");
                }
            }
        }
        private Nullable<decimal> _nALbud;
    
        [DataMember]
        public Nullable<decimal> nAKbud
        {
            get { return _nAKbud; }
            set
            {
                if (_nAKbud != value)
                {
                    _nAKbud = value;
                    OnPropertyChanged("nAKbud");
                }
            }
        }
        private Nullable<decimal> _nAKbud;
    
        /// <summary>
        /// For an Added object these setters leave the state Added, so a new row is still inserted
        /// rather than updated.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZOvne
        {
            get { return _nZOvne; }
            set
            {
                if (_nZOvne != value)
                {
                    _nZOvne = value;
                    OnPropertyChanged("nZOvne");
                }
            }
        }
        private Nullable<decimal> _nZOvne;
    
        [DataMember]
        public Nullable<decimal> nZLvne
        {
            get { return _nZLvne; }
            set
            {
                if (_nZLvne != value)
                {
                    _nZLvne = value;
                    OnPropertyChanged("nZLvne");
                }
            }
        }
        private Nullable<decimal> _nZLvne;
    
        [DataMember]
        public Nullable<decimal> nZKvne
        {
            get { return _nZKvne; }
            set
            {
                if (_nZKvne != value)
                {
                    _nZKvne = value;
                    OnPropertyChanged("nZKvne");
                }
            }
        }
        private Nullable<decimal> _nZKvne;
    
        [DataMember]
        public Nullable<decimal> nAOvne
        {
            get { return _nAOvne; }
            set
            {
                if (_nAOvne != value)
                {
                    _nAOvne = value;
                    OnPropertyChanged("nAOvne");
                }
            }
        }
        private Nullable<decimal> _nAOvne;
    
        [DataMember]
        public Nullable<decimal> nALvne
        {
            get { return _nALvne; }
            set
            {
                if (_nALvne != value)
                {
                    _nALvne = value;
                    OnPropertyChanged("nALvne");
                }
            }
        }
        private Nullable<decimal> _nALvne;
    
        [DataMember]
        public Nullable<decimal> nAKvne
        {
            get { return _nAKvne; }
            set
            {
                if (_nAKvne != value)
                {
                    _nAKvne = value;
                    OnPropertyChanged("nAKvne");
                }
            }
        }
        private Nullable<decimal> _nAKvne;
    
        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, or
        /// listeners bound by name never see the update.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZOrez
        {
            get { return _nZOrez; }
            set
            {
                if (_nZOrez != value)
                {
                    _nZOrez = value;
                    OnPropertyChanged("nZOrez");
                }
            }
        }
        private Nullable<decimal> _nZOrez;
    
        [DataMember]
        public Nullable<decimal> nZLrez
        {
            get { return _nZLrez; }
            set
            {
                if (_nZLrez != value)
                {
                    _nZLrez = value;
                    OnPropertyChanged("nZLrez");
                }
            }
        }
        private Nullable<decimal> _nZLrez;
    
        [DataMember]
        public Nullable<decimal> nZKrez
        {
            get { return _nZKrez; }
            set
            {
                if (_nZKrez != value)
                {
                    _nZKrez = value;
                    OnPropertyChanged("nZKrez");
                }
            }
        }
        private Nullable<decimal> _nZKrez;
    
        [DataMember]
        public Nullable<decimal> nAOrez
        {
            get { return _nAOrez; }
            set
            {
                if (_nAOrez != value)
                {
                    _nAOrez = value;
                    OnPropertyChanged("nAOrez");
                }
            }
        }
        private Nullable<decimal> _nAOrez;
    
        [DataMember]
        public Nullable<decimal> nALrez
        {
            get { return _nALrez; }
            set
            {
                if (_nALrez != value)
                {
                    _nALrez = value;
                    OnPropertyChanged("nALrez");
                }
            }
        }
        private Nullable<decimal> _nALrez;
    
        [DataMember]
        public Nullable<decimal> nAKrez
        {
            get { return _nAKrez; }
            set
            {
                if (_nAKrez != value)
                {
                    _nAKrez = value;
                    OnPropertyChanged("nAKrez");
                }
            }
        }
        private Nullable<decimal> _nAKrez;
    
        /// <summary>
        /// Like the rest of the amounts, the setter raises only one event per real change;
        /// assigning the current value again does nothing.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nZOneo
        {
            get { return _nZOneo; }
            set
            {
                if (_nZOneo != value)
                {
                    _nZOneo = value;
                    OnPropertyChanged("nZOneo");
                }
            }
        }
        private Nullable<decimal> _nZOneo;
    
        [DataMember]
        public Nullable<decimal> nZLneo
        {
            get { return _nZLneo; }
            set
            {
                if (_nZLneo != value)
                {
                    _nZLneo = value;
                    OnPropertyChanged("nZLneo");
                }
            }
        }
        private Nullable<decimal> _nZLneo;
    
        [DataMember]
        public Nullable<decimal> nZKneo
        {
            get { return _nZKneo; }
            set
            {
                if (_nZKneo != value)
                {
                    _nZKneo = value;
                    OnPropertyChanged("nZKneo");
                }
            }
        }
        private Nullable<decimal> _nZKneo;
    
        [DataMember]
        public Nullable<decimal> nAOneo
        {
            get { return _nAOneo; }
            set
            {
                if (_nAOneo != value)
                {
                    _nAOneo = value;
                    OnPropertyChanged("nAOneo");
                }
            }
        }
        private Nullable<decimal> _nAOneo;
    
        [DataMember]
        public Nullable<decimal> nALneo
        {
            get { return _nALneo; }
            set
            {
                if (_nALneo != value)
                {
                    _nALneo = value;
                    OnPropertyChanged("nALneo");
                }
            }
        }
        private Nullable<decimal> _nALneo;
    
        [DataMember]
        public Nullable<decimal> nAKneo
        {
            get { return _nAKneo; }
            set
            {
                if (_nAKneo != value)
                {
                    _nAKneo = value;
                    OnPropertyChanged("nAKneo");
                }
            }
        }
        private Nullable<decimal> _nAKneo;
    
        /// <summary>
        /// Nullable&lt;DateTime&gt; comparison checks ticks only, so a value that differs just in
        /// DateTimeKind counts as unchanged and is not stored.
        /// </summary>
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
    
        /// <summary>
        /// String != compares contents ordinally, so "a" to "A" is a change while assigning an
        /// equal string from another instance is not.
        /// </summary>
        [DataMember]
        public string cEdit
        {
            get { return _cEdit; }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        /// <summary>
        /// Three-state flag: null, true and false are all distinct, so null to false raises a
        /// change.
        /// </summary>
        [DataMember]
        public Nullable<bool> lAct
        {
            get { return _lAct; }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
    
        /// <summary>
        /// Non-nullable decimal, so it starts at 0 and accepts any value, with no check that it is
        /// a valid month.
        /// </summary>
        [DataMember]
        public decimal month
        {
            get { return _month; }
            set
            {
                if (_month != value)
                {
                    _month = value;
                    OnPropertyChanged("month");
                }
            }
        }
        private decimal _month;
    
        /// <summary>
        /// Also defaults to 0 with no range check; month and year are set independently, with no
        /// joint validation.
        /// </summary>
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
    
        [DataMember]
        public Nullable<bool> intime
        {
            get { return _intime; }
            set
            {
                if (_intime != value)
                {
                    _intime = value;
                    OnPropertyChanged("intime");
                }
            }
        }
        private Nullable<bool> _intime;
    
        /// <summary>
        /// A plain string with no navigation property in this class, so changing it runs no fixup.
        /// </summary>
        [DataMember]
        public string id_avia_zatrat
        {
            get { return _id_avia_zatrat; }
            set
            {
                if (_id_avia_zatrat != value)
                {
                    _id_avia_zatrat = value;
                    OnPropertyChanged("id_avia_zatrat");
                }
            }
        }
        private string _id_avia_zatrat;

        #endregion
        #region Navigation & Related Primitive Properties
    
        /// <summary>
        /// Compared by reference, so a different `Ter` instance carrying the same id still runs the
        /// fixup and the notification.
        /// </summary>
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old reference is kept so FixupTer1 can take this object out of the
                    // previous owner's collection and record it as the original.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    // OnNavigationPropertyChanged does not touch the state; the object becomes
                    // Modified only if the fixup assigns a different `ter`.
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
    
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left alone so a pending insert stays an insert and a pending
        /// delete is not turned back into an update; any other state becomes Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Null when nothing has subscribed; raising then would throw.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Raises the event without setting Modified, because a reference change alone is recorded
        /// through original values in FixupTer1.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface implementation: subscribers must go through INotifyPropertyChanged to
        /// attach, and the backing event stays private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Backing field for ChangeTracker; it stays null until first read or set.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// A DataMember, so the state and recorded originals travel with the object through
        /// serialization.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            {
                // Created lazily on first read; every setter calls through here, so the first edit
                // already has a tracker wired to HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set 
            {
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker's changes to Deleted clear the reference.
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
        /// When the state is about to become Deleted, the reference is cleared, and its fixup takes
        /// this object out of the `Ter` collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Only the serialization callbacks below change this; setters and FixupTer1 read it to
        /// skip relation upkeep while the stream fills members.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is read from the stream, so every setter that follows sees
        /// IsDeserializing as true.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are set. From here on, fixups run normally, and key changes throw
        /// unless the state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual so a derived class can clear further references; here it nulls `Ter1`, which
        /// goes through the setter and its fixup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter1 = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the relation and the tracker's original value consistent after
        /// `_ter1` has already been replaced.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            // During deserialization both sides come from the stream already linked, so changing
            // collections or `ter` here would do it twice or out of order.
            if (IsDeserializing)
            {
                return;
            }
    
            // Guarded by Contains, so a previous owner that never listed this object is left
            // untouched.
            if (previousValue != null && previousValue.avia_zatrat_temp.Contains(this))
            {
                previousValue.avia_zatrat_temp.Remove(this);
            }
    
            if (Ter1 != null)
            {
                // The Contains check prevents a duplicate entry when the new owner already lists
                // this object.
                if (!Ter1.avia_zatrat_temp.Contains(this))
                {
                    Ter1.avia_zatrat_temp.Add(this);
                }
                // Goes through the `ter` setter: since the value now equals `Ter1.id`, the
                // clearing branch there does not fire, and nothing happens if `ter` was already
                // that id.
                ter = Ter1.id;
            }

            // Original-value bookkeeping is only needed while tracking is on; before that, the
            // relation change is not recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: original owner T0, then set to T1, records T0; setting back to T0 finds
                // the stored entry equal to the new `Ter1`, so the entry is removed and the
                // relation counts as unchanged again.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1") && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached `Ter` that is not yet tracked is started here, so edits made to
                // it through this object are tracked as well.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion

    }
}
