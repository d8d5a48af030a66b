/*
 * Represents a count of people of one PeopleType in one FireFightingFormation within one
 * AvailabilityResources, each held both as a Guid foreign key and as an object reference. Setting
 * a reference runs its Fixup method, which copies the related key into the matching Guid and
 * records or drops the previous reference in the tracker's OriginalValues. Only the
 * AvailabilityResources link is kept from both sides, by moving this object between
 * AvailabilityPeople collections; the PeopleType and FireFightingFormation fixups touch only this
 * object. Setting a Guid that no longer matches its attached object drops that reference. While
 * IsDeserializing is set, every fixup returns at once and Equals uses reference identity.
 */
using Torsalin.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
[DataContract(IsReference=true)]
[KnownType(typeof(AvailabilityPeople))]
[KnownType(typeof(AvailabilityResources))]
[KnownType(typeof(PeopleType))]
[KnownType(typeof(FireFightingFormation))]
public class AvailabilityPeople: IObjectWithChangeTracker, INotifyPropertyChanged
{
    #region Primitive Properties
    [DataMember]
    public global::System.Guid AvailabilityPeopleId
    {
        get { return _availabilityPeopleId; }
        set
        {
            if (this._availabilityPeopleId != value)
            {
                // The key can change only while tracking is off or the object is still Added;
                // otherwise a different Guid throws before the field is touched.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property '" + "AvailabilityPeopleId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }

                this._availabilityPeopleId = value;
                OnPropertyChanged("AvailabilityPeopleId");
            }
        }
    }
    private global::System.Guid _availabilityPeopleId;
    	
    [DataMember]
    public global::System.Guid AvailabilityResourcesId
    {
        get { return _availabilityResourcesId; }
        set
        {
            if (this._availabilityResourcesId != value)
            {
                // The old Guid goes to RecordOriginalValue before anything changes, so the tracker
                // gets the value from before this write.
                ChangeTracker.RecordOriginalValue("AvailabilityResourcesId", this._availabilityResourcesId);
                // Outside deserialization, an attached AvailabilityResources with a different key
                // is set to null, and its fixup removes this object from that object's
                // AvailabilityPeople; during deserialization the reference is left untouched.
                if (!IsDeserializing)
                {
                    if (this.AvailabilityResources != null && this.AvailabilityResources.AvailabilityResourcesId != value)
                    {
                        this.AvailabilityResources = null;
                    }
                }
                this._availabilityResourcesId = value;
                OnPropertyChanged("AvailabilityResourcesId");
            }
        }
    }
    private global::System.Guid _availabilityResourcesId;
    	
    [DataMember]
    public global::System.Guid PeopleTypeId
    {
        get { return _peopleTypeId; }
        set
        {
            if (this._peopleTypeId != value)
            {
                ChangeTracker.RecordOriginalValue("PeopleTypeId", this._peopleTypeId);
                if (!IsDeserializing)
                {
                    // A PeopleType whose key no longer matches is dropped; because FixupPeopleType
                    // changes no collection, nothing else on the PeopleType side is updated.
                    if (this.PeopleType != null && this.PeopleType.PeopleTypeId != value)
                    {
                        this.PeopleType = null;
                    }
                }
                this._peopleTypeId = value;
                OnPropertyChanged("PeopleTypeId");
            }
        }
    }
    private global::System.Guid _peopleTypeId;
    	
    [DataMember]
    public global::System.Int16 Count
    {
        get { return _count; }
        set
        {
            if (this._count != value)
            {
                this._count = value;
                OnPropertyChanged("Count");
            }
        }
    }
    private global::System.Int16 _count;
    	
    [DataMember]
    public global::System.Guid FireFightingFormationId
    {
        get { return _fireFightingFormationId; }
        set
        {
            if (this._fireFightingFormationId != value)
            {
                ChangeTracker.RecordOriginalValue("FireFightingFormationId", this._fireFightingFormationId);
                if (!IsDeserializing)
                {
                    // Same rule as PeopleTypeId: a mismatching FireFightingFormation is set to
                    // null before the new Guid is stored.
                    if (this.FireFightingFormation != null && this.FireFightingFormation.FireFightingFormationId != value)
                    {
                        this.FireFightingFormation = null;
                    }
                }
                this._fireFightingFormationId = value;
                OnPropertyChanged("FireFightingFormationId");
            }
        }
    }
    private global::System.Guid _fireFightingFormationId;

    #endregion

    #region Navigation Properties
    
    [DataMember]
    public AvailabilityResources AvailabilityResources
    {
        get { return _availabilityResources; }
        set
        {
            // Identity, not Equals, decides whether anything happens, so a different instance with
            // the same key still runs the fixup.
            if (!ReferenceEquals(_availabilityResources, value))
            {
                var previousValue = _availabilityResources;
                _availabilityResources = value;
                FixupAvailabilityResources(previousValue);
                // Navigation changes raise PropertyChanged without marking Modified; the state
                // moves only if the fixup changes the Guid.
                OnNavigationPropertyChanged("AvailabilityResources");
            }
        }
    }
    private AvailabilityResources _availabilityResources;
    
    [DataMember]
    public PeopleType PeopleType
    {
        get { return _peopleType; }
        set
        {
            // Assigning null runs FixupPeopleType, which records the previous reference but leaves
            // PeopleTypeId unchanged.
            if (!ReferenceEquals(_peopleType, value))
            {
                var previousValue = _peopleType;
                _peopleType = value;
                FixupPeopleType(previousValue);
                OnNavigationPropertyChanged("PeopleType");
            }
        }
    }
    private PeopleType _peopleType;
    
    [DataMember]
    public FireFightingFormation FireFightingFormation
    {
        get { return _fireFightingFormation; }
        set
        {
            // Assigning null runs FixupFireFightingFormation, which records the previous reference
            // but leaves FireFightingFormationId unchanged.
            if (!ReferenceEquals(_fireFightingFormation, value))
            {
                var previousValue = _fireFightingFormation;
                _fireFightingFormation = value;
                FixupFireFightingFormation(previousValue);
                OnNavigationPropertyChanged("FireFightingFormation");
            }
        }
    }
    private FireFightingFormation _fireFightingFormation;

    #endregion

    #region Object state management
    
    public override bool Equals(object obj)
    {
        var other = obj as AvailabilityPeople;
        // An object whose key is still Guid.Empty compares only by reference, so two objects with
        // empty keys are never equal; GetHashCode gives all of them the hash of Guid.Empty.
        if (other == null || IsDeserializing || AvailabilityPeopleId == Guid.Empty)
            return base.Equals(obj);

        return AvailabilityPeopleId.Equals(other.AvailabilityPeopleId);
    }

    public override int GetHashCode()
    {
        return AvailabilityPeopleId.GetHashCode();
    }

    
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;
    /// <summary>
    /// Added and Deleted states are kept; any other state becomes Modified before listeners are
    /// told.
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
    [DataMember]
    public ObjectChangeTracker ChangeTracker
    { get {
            // Created on first read, because the setters and fixups read ChangeTracker and must
            // not see null.
            if (_changeTracker == null)
            {
                _changeTracker = new ObjectChangeTracker();
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return _changeTracker;
        }
        set
        {
            // The handler is moved from the old tracker to the new one so a replaced tracker no
            // longer calls into this object.
            if (_changeTracker != null)
            {
                _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
            }
            _changeTracker = value;
            if (_changeTracker != null)
            {
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }
    }
    private ObjectChangeTracker _changeTracker;
    /// <summary>
    /// On a move to Deleted, ClearNavigationProperties nulls all three references; only the
    /// AvailabilityResources fixup removes this object from a collection.
    /// </summary>
    void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }
    protected bool IsDeserializing { get; private set; }
    [OnDeserializing()]
    public void OnDeserializingMethod(StreamingContext context)
    {
        IsDeserializing = true;
    }
    [OnDeserialized()]
    public void OnDeserializedMethod(StreamingContext context)
    {
        // Tracking starts only once all members are read, so the key becomes fixed unless the
        // state is Added.
        IsDeserializing = false;
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    
    /// <summary>
    /// Has the ObjectStateChanging handler signature; when the object it listens to moves to
    /// Deleted, this object is passed to MarkAsDeleted as well.
    /// </summary>
    internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            this.MarkAsDeleted();
        }
    }
    protected virtual void ClearNavigationProperties()
    {
        this.AvailabilityResources = null;
        this.PeopleType = null;
        this.FireFightingFormation = null;
    }

    #endregion

    #region Association Fixup
    
    /// <summary>
    /// Runs after _availabilityResources holds the new reference, so AvailabilityResources here is
    /// the new value and previousValue the old one.
    /// </summary>
    private void FixupAvailabilityResources(AvailabilityResources previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        // The Contains checks keep this object from being removed when absent or added to
        // AvailabilityPeople twice.
        if (previousValue != null && previousValue.AvailabilityPeople.Contains(this))
        {
            previousValue.AvailabilityPeople.Remove(this);
        }
    
        if (AvailabilityResources != null)
        {
            if (!AvailabilityResources.AvailabilityPeople.Contains(this))
            {
                AvailabilityResources.AvailabilityPeople.Add(this);
            }
            // Copying the key goes through the AvailabilityResourcesId setter, which then finds
            // the reference matching and keeps it.
            if (AvailabilityResourcesId != AvailabilityResources.AvailabilityResourcesId)
            {
                AvailabilityResourcesId = AvailabilityResources.AvailabilityResourcesId;
            }
        }
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // If the stored original is the reference now set, the change has been undone and the
            // entry is removed; otherwise the previous reference is recorded. Example: A to B
            // records A, and B back to A removes the entry.
            if (ChangeTracker.OriginalValues.ContainsKey("AvailabilityResources")
                && (ChangeTracker.OriginalValues["AvailabilityResources"] == AvailabilityResources))
            {
                ChangeTracker.OriginalValues.Remove("AvailabilityResources");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("AvailabilityResources", previousValue);
            }
            // A related object attached while its tracking is off is passed to StartTracking.
            if (AvailabilityResources != null && !AvailabilityResources.ChangeTracker.ChangeTrackingEnabled)
            {
                AvailabilityResources.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Unlike FixupAvailabilityResources, this has no collection on the PeopleType side to update,
    /// so only the key and the original values are handled.
    /// </summary>
    private void FixupPeopleType(PeopleType previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        if (PeopleType != null)
        {
            // Example: a PeopleType with key K attached while PeopleTypeId holds another Guid sets
            // PeopleTypeId to K, marking this object Modified unless it is Added or Deleted.
            if (PeopleTypeId != PeopleType.PeopleTypeId)
            {
                PeopleTypeId = PeopleType.PeopleTypeId;
            }
        }
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Undoing a change back to the stored original removes the entry; any other change
            // records the previous reference.
            if (ChangeTracker.OriginalValues.ContainsKey("PeopleType")
                && (ChangeTracker.OriginalValues["PeopleType"] == PeopleType))
            {
                ChangeTracker.OriginalValues.Remove("PeopleType");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("PeopleType", previousValue);
            }
            // A PeopleType attached while its tracking is off is passed to StartTracking.
            if (PeopleType != null && !PeopleType.ChangeTracker.ChangeTrackingEnabled)
            {
                PeopleType.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Same steps as FixupPeopleType for FireFightingFormation: no collection on the other side,
    /// only the key copy and original-value bookkeeping.
    /// </summary>
    private void FixupFireFightingFormation(FireFightingFormation previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        if (FireFightingFormation != null)
        {
            // The FireFightingFormationId setter records the old Guid and finds the reference
            // already matching, so the reference stays.
            if (FireFightingFormationId != FireFightingFormation.FireFightingFormationId)
            {
                FireFightingFormationId = FireFightingFormation.FireFightingFormationId;
            }
        }
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Undoing a change back to the stored original removes the entry; any other change
            // records the previous reference.
            if (ChangeTracker.OriginalValues.ContainsKey("FireFightingFormation")
                && (ChangeTracker.OriginalValues["FireFightingFormation"] == FireFightingFormation))
            {
                ChangeTracker.OriginalValues.Remove("FireFightingFormation");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("FireFightingFormation", previousValue);
            }
            // A FireFightingFormation attached while its tracking is off is passed to
            // StartTracking.
            if (FireFightingFormation != null && !FireFightingFormation.ChangeTracker.ChangeTrackingEnabled)
            {
                FireFightingFormation.StartTracking();
            }
        }
    }
    
    #endregion
}

}
