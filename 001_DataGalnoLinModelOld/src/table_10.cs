/*
 * table_10 is a serializable entity that tracks its own changes. Each primitive setter ignores an
 * equal value and otherwise calls OnPropertyChanged, which raises PropertyChanged and marks the
 * entity Modified unless it is Added or Deleted. The navigations Ter1 and TipVs are kept in step
 * with the key fields ter and nVs. Assigning a navigation runs a Fixup method: it moves this row
 * between the related objects' table_10 collections, copies the related id into the key field, and
 * records the previous reference in ChangeTracker.OriginalValues. Writing a key field that no
 * longer matches the attached object detaches that object. While IsDeserializing is set, all of
 * this linking is skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [KnownType(typeof(Ter))]
    [KnownType(typeof(TipVs))]	
    [DataContract(IsReference=true)]
    public class table_10: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key of the entity. Once change tracking is on, the key may change only while the entity
        /// is in the Added state. In any other state the setter throws before the field is touched.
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
                // String != compares by value, so assigning an equal string is a no-op that raises
                // no event and leaves the state alone. Note that null and an empty string count as
                // different.
                if (_id != value)
                {
                    // When ChangeTrackingEnabled is false, the key can be changed freely in any
                    // state.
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
    
        /// <summary>
        /// Key field paired with the Ter1 navigation. FixupTer1 writes Ter1.id into it, and writing
        /// it directly can detach Ter1.
        /// </summary>
        [DataMember]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    // The old value is handed to the tracker before anything changes, so the
                    // tracker receives the value that was in place before this write.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    // Skipped while deserializing, so reading ter can never drop a Ter1 that has
                    // already been read.
                    if (!IsDeserializing)
                    {
                        // Example: Ter1 has id "A" and ter is set to "B". Ter1 no longer matches,
                        // so it is set to null; that runs FixupTer1, which takes this row out of
                        // the old object's table_10. When FixupTer1 itself writes ter = Ter1.id,
                        // the ids match and the navigation is kept.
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
        /// This setter, like cPatr and all the other plain value setters below, does not pass the
        /// old value to RecordOriginalValue. These setters only mark the entity Modified through
        /// OnPropertyChanged.
        /// </summary>
        [DataMember]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
            set
            {
                // Decimal equality ignores scale. For example, changing 1.0m to 1.00m counts as no
                // change and raises no event.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        /// <summary>
        /// Key field paired with the TipVs navigation. It goes through the same record, detach and
        /// notify steps as ter, comparing against TipVs.id.
        /// </summary>
        [DataMember]
        public int nVs
        {
            get
            {
                return _nVs;
            }
            set
            {
                if (_nVs != value)
                {
                    ChangeTracker.RecordOriginalValue("nVs", _nVs);
                    if (!IsDeserializing)
                    {
                        if (TipVs != null && TipVs.id != value)
                        {
                            TipVs = null;
                        }
                    }
                    _nVs = value;
                    OnPropertyChanged("nVs");
                }
            }
        }
        private int _nVs;
    
        /// <summary>
        /// The lifted != treats null and null as equal, and null and any number as different. So
        /// clearing a value from 5 to null raises a change for nNalet and marks the entity
        /// Modified; the other nullable fields behave the same way.
        /// </summary>
        [DataMember]
        public Nullable<int> nNalet
        {
            get
            {
                return _nNalet;
            }
            set
            {
                if (_nNalet != value)
                {
                    _nNalet = value;
                    OnPropertyChanged("nNalet");
                }
            }
        }
        private Nullable<int> _nNalet;
    
        [DataMember]
        public Nullable<int> nObslKol
        {
            get
            {
                return _nObslKol;
            }
            set
            {
                if (_nObslKol != value)
                {
                    _nObslKol = value;
                    OnPropertyChanged("nObslKol");
                }
            }
        }
        private Nullable<int> _nObslKol;
    
        [DataMember]
        public Nullable<decimal> nObslPl
        {
            get
            {
                return _nObslPl;
            }
            set
            {
                if (_nObslPl != value)
                {
                    _nObslPl = value;
                    OnPropertyChanged("nObslPl");
                }
            }
        }
        private Nullable<decimal> _nObslPl;
    
        [DataMember]
        public Nullable<int> nSliv
        {
            get
            {
                return _nSliv;
            }
            set
            {
                if (_nSliv != value)
                {
                    _nSliv = value;
                    OnPropertyChanged("nSliv");
                }
            }
        }
        private Nullable<int> _nSliv;
    
        [DataMember]
        public Nullable<decimal> nVoda
        {
            get
            {
                return _nVoda;
            }
            set
            {
                if (_nVoda != value)
                {
                    _nVoda = value;
                    OnPropertyChanged("nVoda");
                }
            }
        }
        private Nullable<decimal> _nVoda;
    
        [DataMember]
        public Nullable<decimal> nRastv
        {
            get
            {
                return _nRastv;
            }
            set
            {
                if (_nRastv != value)
                {
                    _nRastv = value;
                    OnPropertyChanged("nRastv");
                }
            }
        }
        private Nullable<decimal> _nRastv;
    
        [DataMember]
        public Nullable<int> nKrom
        {
            get
            {
                return _nKrom;
            }
            set
            {
                if (_nKrom != value)
                {
                    _nKrom = value;
                    OnPropertyChanged("nKrom");
                }
            }
        }
        private Nullable<int> _nKrom;
    
        [DataMember]
        public Nullable<int> nOpor
        {
            get
            {
                return _nOpor;
            }
            set
            {
                if (_nOpor != value)
                {
                    _nOpor = value;
                    OnPropertyChanged("nOpor");
                }
            }
        }
        private Nullable<int> _nOpor;
    
        [DataMember]
        public Nullable<int> nVozd
        {
            get
            {
                return _nVozd;
            }
            set
            {
                if (_nVozd != value)
                {
                    _nVozd = value;
                    OnPropertyChanged("nVozd");
                }
            }
        }
        private Nullable<int> _nVozd;
    
        [DataMember]
        public string cPatr
        {
            get
            {
                return _cPatr;
            }
            set
            {
                if (_cPatr != value)
                {
                    _cPatr = value;
                    OnPropertyChanged("cPatr");
                }
            }
        }
        private string _cPatr;
    
        [DataMember]
        public Nullable<int> nPatr
        {
            get
            {
                return _nPatr;
            }
            set
            {
                if (_nPatr != value)
                {
                    _nPatr = value;
                    OnPropertyChanged("nPatr");
                }
            }
        }
        private Nullable<int> _nPatr;
    
        [DataMember]
        public Nullable<int> nKolOsadki
        {
            get
            {
                return _nKolOsadki;
            }
            set
            {
                if (_nKolOsadki != value)
                {
                    _nKolOsadki = value;
                    OnPropertyChanged("nKolOsadki");
                }
            }
        }
        private Nullable<int> _nKolOsadki;
    
        [DataMember]
        public Nullable<decimal> nPlOsadki
        {
            get
            {
                return _nPlOsadki;
            }
            set
            {
                if (_nPlOsadki != value)
                {
                    _nPlOsadki = value;
                    OnPropertyChanged("nPlOsadki");
                }
            }
        }
        private Nullable<decimal> _nPlOsadki;
    
        [DataMember]
        public Nullable<int> nVlKol
        {
            get
            {
                return _nVlKol;
            }
            set
            {
                if (_nVlKol != value)
                {
                    _nVlKol = value;
                    OnPropertyChanged("nVlKol");
                }
            }
        }
        private Nullable<int> _nVlKol;
    
        [DataMember]
        public Nullable<decimal> nVlPl
        {
            get
            {
                return _nVlPl;
            }
            set
            {
                if (_nVlPl != value)
                {
                    _nVlPl = value;
                    OnPropertyChanged("nVlPl");
                }
            }
        }
        private Nullable<decimal> _nVlPl;
    
        [DataMember]
        public Nullable<int> nBezOs
        {
            get
            {
                return _nBezOs;
            }
            set
            {
                if (_nBezOs != value)
                {
                    _nBezOs = value;
                    OnPropertyChanged("nBezOs");
                }
            }
        }
        private Nullable<int> _nBezOs;
    
        [DataMember]
        public Nullable<int> nOstPatr
        {
            get
            {
                return _nOstPatr;
            }
            set
            {
                if (_nOstPatr != value)
                {
                    _nOstPatr = value;
                    OnPropertyChanged("nOstPatr");
                }
            }
        }
        private Nullable<int> _nOstPatr;
    
        [DataMember]
        public Nullable<int> nPotrPatr
        {
            get
            {
                return _nPotrPatr;
            }
            set
            {
                if (_nPotrPatr != value)
                {
                    _nPotrPatr = value;
                    OnPropertyChanged("nPotrPatr");
                }
            }
        }
        private Nullable<int> _nPotrPatr;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the related Ter object. The setter compares by reference, so assigning the
        /// same instance again does nothing. Any other assignment stores the new object first and
        /// then lets FixupTer1 bring both sides into line.
        /// </summary>
        [DataMember]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    // The previous object is kept because FixupTer1 needs it for two things:
                    // removing this row from its table_10 collection and recording it as the
                    // original value.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    // A navigation change only notifies and does not touch State itself. Any
                    // Modified state comes from the ter write inside FixupTer1, and only when the
                    // id actually differs.
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;
    
        /// <summary>
        /// Navigation for TipVs, kept in step with nVs by FixupTipVs in the same way that Ter1 is
        /// kept in step with ter.
        /// </summary>
        [DataMember]
        public TipVs TipVs
        {
            get
            {
                return _tipVs;
            }
            set
            {
                if (!ReferenceEquals(_tipVs, value))
                {
                    var previousValue = _tipVs;
                    _tipVs = value;
                    FixupTipVs(previousValue);
                    OnNavigationPropertyChanged("TipVs");
                }
            }
        }
        private TipVs _tipVs;

        #endregion

    #region ChangeTracking
        #region INotifyPropertyChanged
        /// <summary>
        /// Called for primitive changes. Added and Deleted are left as they are, so an Added entity
        /// stays Added and a Deleted one stays Deleted. Reading ChangeTracker here creates a
        /// tracker if none exists yet.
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
        /// Used for navigation properties. It raises the event only and leaves ChangeTracker.State
        /// unchanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through an
        /// INotifyPropertyChanged reference. The On... methods invoke the private _propertyChanged
        /// delegate behind it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
        
        #region ChangeTracking
    
        /// <summary>
        /// Serialized with the entity. The getter creates a tracker on first read, so it never
        /// returns null, and that tracker is wired to HandleObjectStateChanging.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if(_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the ObjectStateChanging subscription from the old
                // tracker to the new one, so the old tracker no longer clears navigations here.
                // Assigning null is allowed, and the next read creates a fresh tracker.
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
        /// Runs when the tracker's state is about to change. On a move to Deleted the navigations
        /// are cleared, and through the Fixup methods this removes the row from the related
        /// objects' table_10 collections.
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
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, the
        /// Fixup methods and the key-field detach checks do nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {    	
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After the graph is read, linking is switched back on and tracking is enabled. From then
        /// on a deserialized entity is tracked, and later key changes are refused unless it is
        /// Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each null assignment goes through its setter and Fixup method. The related collections
        /// therefore lose this row, and when tracking is on the old references are recorded as
        /// originals.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter1 = null;
            TipVs = null;
        }

        /// <summary>
        /// Runs after the Ter1 field has already been set. It removes this row from the old
        /// object's collection, adds it to the new one's, copies the key, and then updates the
        /// recorded original.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }	
    
            // The Contains checks mean a row is never removed twice or listed twice in a table_10
            // collection.
            if (previousValue != null && previousValue.table_10.Contains(this))
            {
                previousValue.table_10.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_10.Contains(this))
                {
                    Ter1.table_10.Add(this);
                }
    
                // Writing ter goes through its setter, which records the old key and marks the
                // entity Modified only when the id differs. Because Ter1.id now equals the new
                // value, the setter's mismatch check leaves Ter1 attached. When Ter1 is null, ter
                // keeps its old value.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares object references. Example: Ter1 goes from A to B, and
                // later back to A while the recorded entry still holds A. At that point the entry
                // equals the current value and is dropped, so the link is no longer reported as
                // changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    // Original value is the same as the new value, so we don't record modification
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    // Store the original value
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
    
                // A newly attached object that is not yet tracked is started on tracking as well,
                // so changes across linked objects are tracked together.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupTer1, applied to the TipVs link and writing TipVs.id into nVs.
        /// </summary>
        private void FixupTipVs(TipVs previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }	
    
            if (previousValue != null && previousValue.table_10.Contains(this))
            {
                previousValue.table_10.Remove(this);
            }
    
            if (TipVs != null)
            {
                if (!TipVs.table_10.Contains(this))
                {
                    TipVs.table_10.Add(this);
                }
    
                // nVs is an int, so a value is always written here. The nVs setter skips both the
                // write and the Modified mark when nVs already equals TipVs.id.
                nVs = TipVs.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TipVs")
                    && (ChangeTracker.OriginalValues["TipVs"] == TipVs))
                {
                    // Original value is the same as the new value, so we don't record modification
                    ChangeTracker.OriginalValues.Remove("TipVs");
                }
                else
                {
                    // Store the original value
                    ChangeTracker.RecordOriginalValue("TipVs", previousValue);
                }
    
                if (TipVs != null && !TipVs.ChangeTracker.ChangeTrackingEnabled)
                {
                    TipVs.StartTracking();
                }
            }
        }

        #endregion
    #endregion
    
    }
}
