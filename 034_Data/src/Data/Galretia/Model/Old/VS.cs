/*
 * Implements VS as a self-tracking entity: scalar properties, two reference properties (Dogovor,
 * Marka) and a Nalet collection, all reporting changes through an ObjectChangeTracker and
 * PropertyChanged. Scalar setters call OnPropertyChanged, which moves the tracker to Modified
 * unless the entity is Added or Deleted. Reference setters store the new value and then run a
 * Fixup method, which syncs the foreign-key string, the opposite side of the association and the
 * tracker's original values. While DataContract deserialization is running, IsDeserializing
 * suppresses all fixups; OnDeserializedMethod then clears it and turns tracking on. Equality and
 * hashing use id when it is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.Common.Attributes;
namespace Data.Galretia.Model.Old
{
    #region Entities

        #region VS
        /// <summary>
        /// IsReference = true makes DataContractSerializer keep object identity, so the VS–Nalet–VS
        /// and VS–Dogovor–VS cycles serialize as references instead of recursing; the KnownType
        /// list lets the serializer resolve the related types found in the graph.
        /// </summary>
        [DataContract(IsReference = true)]
        [KnownType(typeof(VS))]
        [KnownType(typeof(Dogovor))]
        [KnownType(typeof(Marka))]
        [KnownType(typeof(Nalet))]
        public class VS : IObjectWithChangeTracker, INotifyPropertyChanged
        {
            /// <summary>
            /// Yields the Marka1 text, a comma and cNum; with no Marka the null interpolates as
            /// empty, so cNum "123" gives ", 123".
            /// </summary>
            [NotVisibleForAudit(true)]
            public string DisplayName => $"{(Marka != null ? Marka.Marka1 : null)}, {cNum}";
            #region Primitive Properties
            [DataMember]
            public string id
            {
                get
                {
                    return _id;
                }
                set
                {
                    // Assigning the same value does nothing, so re-setting an unchanged key never
                    // throws even while tracked.
                    if (_id != value)
                    {
                        // The key may change only while tracking is off or the entity is still
                        // Added; otherwise the write throws.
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
            public string id_marka
            {
                get
                {
                    return _id_marka;
                }
                set
                {
                    if (_id_marka != value)
                    {
                        // The old foreign key is handed to the tracker before it is overwritten.
                        ChangeTracker.RecordOriginalValue("id_marka", _id_marka);
                        if (!IsDeserializing)
                        {
                            // A loaded Marka whose key disagrees with the new value is dropped so
                            // reference and key cannot diverge; setting Marka to null runs
                            // FixupMarka with the old reference. Skipped while deserializing
                            // because members may arrive in any order.
                            if (Marka != null && Marka.id_marka != value)
                            {
                                Marka = null;
                            }
                        }
                        _id_marka = value;
                        OnPropertyChanged("id_marka");
                    }
                }
            }
            private string _id_marka;
            [DataMember]
            public string id_Dogovor
            {
                get
                {
                    return _id_Dogovor;
                }
                set
                {
                    if (_id_Dogovor != value)
                    {
                        ChangeTracker.RecordOriginalValue("id_Dogovor", _id_Dogovor);
                        // Same reconciliation as id_marka; dropping Dogovor also removes this
                        // entity from the old Dogovor's VS collection through FixupDogovor.
                        if (!IsDeserializing)
                        {
                            if (Dogovor != null && Dogovor.id != value)
                            {
                                Dogovor = null;
                            }
                        }
                        _id_Dogovor = value;
                        OnPropertyChanged("id_Dogovor");
                    }
                }
            }
            private string _id_Dogovor;
            [DataMember]
            public Nullable<bool> lVed
            {
                get
                {
                    return _lVed;
                }
                set
                {
                    // Plain data properties like this one record no original value; they only flag
                    // the entity Modified through OnPropertyChanged.
                    if (_lVed != value)
                    {
                        _lVed = value;
                        OnPropertyChanged("lVed");
                    }
                }
            }
            private Nullable<bool> _lVed;
            [DataMember]
            public string cNum
            {
                get
                {
                    return _cNum;
                }
                set
                {
                    if (_cNum != value)
                    {
                        _cNum = value;
                        OnPropertyChanged("cNum");
                    }
                }
            }
            private string _cNum;
            [DataMember]
            public Nullable<System.DateTime> dEdit
            {
                get
                {
                    return _dEdit;
                }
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
            [DataMember]
            public Nullable<bool> lAct
            {
                get
                {
                    return _lAct;
                }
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
            [DataMember]
            public DateTime DateModify
            {
                get
                {
                    return _dateModify;
                }
                set
                {
                    // Non-nullable, so a new entity holds DateTime.MinValue until assigned.
                    if (_dateModify != value)
                    {
                        _dateModify = value;
                        OnPropertyChanged("DateModify");
                    }
                }
            }
            private DateTime _dateModify;
            [DataMember]
            public Nullable<decimal> Price
            {
                get
                {
                    return _price;
                }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }
            private Nullable<decimal> _price;
            [DataMember]
            public Nullable<int> FlightTime
            {
                get
                {
                    return _flightTime;
                }
                set
                {
                    if (_flightTime != value)
                    {
                        _flightTime = value;
                        OnPropertyChanged("FlightTime");
                    }
                }
            }
            private Nullable<int> _flightTime;
    
            #endregion
    		#region Equals + GetHashCode
    
            /// <summary>
            /// Determines whether the specified object is equal to the current object.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns>false if the input is null or is not of type VS; result of the compare of the ids if the id is not null; otherwise result of the base call</returns>
            public override bool Equals(object obj)
            {
                // A non-VS argument or an entity still being deserialized falls back to
                // base.Equals, which is reference equality.
                var other = obj as VS;
                if (other == null || IsDeserializing)
                    return base.Equals(obj);
                // Two distinct instances with the same non-null id compare equal; with a null id
                // only the same instance is equal.
                if (id == null)
                    return base.Equals(obj);
                return id.Equals(other.id);
            }
            /// <summary>
            /// Returns the hash code for this object.
            /// </summary>
            /// <returns>The hash code for the entity.</returns>
            /// <remarks>If the id is null then return the hashcode of the base object.</remarks>
            public override int GetHashCode()
            {
                // Because the id setter throws once the entity is tracked and not Added, this hash
                // stays stable for such entities in hashed collections.
                if (id == null)
                    return base.GetHashCode();
                return id.GetHashCode();
            }
            #endregion
            #region Complex Properties
    
            #endregion
            #region Navigation Properties
            [DataMember]
            public Dogovor Dogovor
            {
                get
                {
                    return _dogovor;
                }
                set
                {
                    if (!ReferenceEquals(_dogovor, value))
                    {
                        // The field is assigned before FixupDogovor runs so the fixup reads the
                        // new reference through the property and receives the old one as an
                        // argument.
                        var previousValue = _dogovor;
                        _dogovor = value;
                        FixupDogovor(previousValue);
                        // Reference changes only raise PropertyChanged; their tracking is done in
                        // the fixup through original values, not by setting Modified.
                        OnNavigationPropertyChanged("Dogovor");
                    }
                }
            }
            private Dogovor _dogovor;
            [DataMember]
            public Marka Marka
            {
                get
                {
                    return _marka;
                }
                set
                {
                    if (!ReferenceEquals(_marka, value))
                    {
                        var previousValue = _marka;
                        _marka = value;
                        FixupMarka(previousValue);
                        OnNavigationPropertyChanged("Marka");
                    }
                }
            }
            private Marka _marka;
            [DataMember]
            public TrackableCollection<Nalet> Nalet
            {
                get
                {
                    // Created lazily with FixupNalet attached, so adding or removing items updates
                    // each item's VS back-reference.
                    if (_nalet == null)
                    {
                        _nalet = new TrackableCollection<Nalet>();
                        _nalet.CollectionChanged += FixupNalet;
                    }
                    return _nalet;
                }
                set
                {
                    if (!ReferenceEquals(_nalet, value))
                    {
                        // The whole collection can be replaced only while tracking is off; tracked
                        // entities must edit it in place.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                        }
                        // The handler moves from the old collection to the new one, so events from
                        // the old collection no longer affect this entity.
                        if (_nalet != null)
                        {
                            _nalet.CollectionChanged -= FixupNalet;
                        }
                        _nalet = value;
                        if (_nalet != null)
                        {
                            _nalet.CollectionChanged += FixupNalet;
                        }
                        OnNavigationPropertyChanged("Nalet");
                    }
                }
            }
            private TrackableCollection<Nalet> _nalet;

            #endregion
    
            #region ChangeTracking
    
            protected virtual void OnPropertyChanged(String propertyName)
            {
                // Added and Deleted are kept as they are; an Unchanged or Modified entity becomes
                // Modified on any scalar change.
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
            /// <summary>
            /// Explicit interface implementation backed by the private _propertyChanged event,
            /// which the OnPropertyChanged methods raise.
            /// </summary>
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

            [DataMember]
            public ObjectChangeTracker ChangeTracker
            {
                get
                {
                    // Created on first access with the state handler attached; the setter, also
                    // used during deserialization, moves the handler to the incoming tracker.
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
                // Entering Deleted detaches the entity from its associations so related objects
                // stop referring to it.
                if (e.NewState == ObjectState.Deleted)
                {
                    ClearNavigationProperties();
                }
            }

            protected bool IsDeserializing { get; private set; }

            [OnDeserializing]
            public void OnDeserializingMethod(StreamingContext context)
            {
                // Set before any member is populated so setters and fixups skip key reconciliation
                // and back-reference changes while the graph is rebuilt.
                IsDeserializing = true;
            }

            [OnDeserialized]
            public void OnDeserializedMethod(StreamingContext context)
            {
                IsDeserializing = false;
                // Tracking starts only after the whole object is populated, so deserialized values
                // are not recorded as changes.
                ChangeTracker.ChangeTrackingEnabled = true;
            }
    		
            protected virtual void ClearNavigationProperties()
            {
                // Each assignment goes through its setter, so the fixups run and record the
                // previous references.
                Dogovor = null;
                Marka = null;
                Nalet.Clear();
            }

            #endregion
            #region Association Fixup
    
            private void FixupDogovor(Dogovor previousValue)
            {
                if (IsDeserializing)
                {
                    return;
                }
                // The Contains checks keep the association from being added twice when the other
                // side has already added this entity.
                if (previousValue != null && previousValue.VS.Contains(this))
                {
                    previousValue.VS.Remove(this);
                }
                if (Dogovor != null)
                {
                    if (!Dogovor.VS.Contains(this))
                    {
                        Dogovor.VS.Add(this);
                    }
                    // Copying the key here does not clear Dogovor again, because the id_Dogovor
                    // setter compares against the same Dogovor.id.
                    id_Dogovor = Dogovor.id;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    // If the recorded original equals the current reference, the change was undone
                    // and the entry is dropped; otherwise the previous reference is recorded.
                    // Example: A to B records A, then B back to A finds A and removes it.
                    if (ChangeTracker.OriginalValues.ContainsKey("Dogovor")
                        && ChangeTracker.OriginalValues["Dogovor"] == Dogovor)
                    {
                        ChangeTracker.OriginalValues.Remove("Dogovor");
                    }
                    else
                    {
                        ChangeTracker.RecordOriginalValue("Dogovor", previousValue);
                    }
                    // A newly attached Dogovor that is not yet tracked starts tracking, so the
                    // whole graph is tracked together.
                    if (Dogovor != null && !Dogovor.ChangeTracker.ChangeTrackingEnabled)
                    {
                        Dogovor.StartTracking();
                    }
                }
            }
    
            private void FixupMarka(Marka previousValue)
            {
                if (IsDeserializing)
                {
                    return;
                }
                // Marka has no back collection to update here; only the key is copied, and setting
                // Marka to null leaves id_marka unchanged.
                if (Marka != null)
                {
                    id_marka = Marka.id_marka;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                        && ChangeTracker.OriginalValues["Marka"] == Marka)
                    {
                        ChangeTracker.OriginalValues.Remove("Marka");
                    }
                    else
                    {
                        ChangeTracker.RecordOriginalValue("Marka", previousValue);
                    }
                    if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                    {
                        Marka.StartTracking();
                    }
                }
            }
    
            private void FixupNalet(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (IsDeserializing)
                {
                    return;
                }
                // A Move only reorders items, so no back-reference or tracker entry changes.
                if (e.Action == NotifyCollectionChangedAction.Move)
                {
                    return;
                }
                if (e.NewItems != null)
                {
                    foreach (Nalet item in e.NewItems)
                    {
                        // Each added item points back to this entity and, when tracking is on, is
                        // itself tracked and logged as an addition.
                        item.VS = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (!item.ChangeTracker.ChangeTrackingEnabled)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("Nalet", item);
                        }
                    }
                }
                if (e.OldItems != null)
                {
                    foreach (Nalet item in e.OldItems)
                    {
                        // The back-reference is cleared only if it still points here, so an item
                        // already moved to another VS keeps its new owner.
                        if (ReferenceEquals(item.VS, this))
                        {
                            item.VS = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Removals are logged only while tracking is enabled, matching the
                            // additions above.
                            ChangeTracker.RecordRemovalFromCollectionProperties("Nalet", item);
                        }
                    }
                }
            }

            #endregion
        }

        #endregion


    #endregion

}
