/*
 * Represents a count of aircraft of one Marka within one AvailabilityResources, keeping the
 * foreign keys and the matching object references consistent in both directions. Setting a
 * navigation property runs its Fixup method, which moves this object between the related objects'
 * AvailabilityAircraft collections, copies the related key into MarkaId or
 * AvailabilityResourcesId, and records or drops the previous reference in the tracker's
 * OriginalValues. Setting a foreign key to a value that no longer matches the attached object
 * drops that reference instead. Both fixups do nothing while IsDeserializing is set, and change
 * notification and tracker handling follow the same pattern as AuditConfiguration.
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
[KnownType(typeof(AvailabilityAircraft))]
[KnownType(typeof(Marka))]
[KnownType(typeof(AvailabilityResources))]
public class AvailabilityAircraft: IObjectWithChangeTracker, INotifyPropertyChanged
{
    #region Primitive Properties
    [DataMember]
    public global::System.Guid AvailabilityAircraftId
    {
        get { return _availabilityAircraftId; }
        set
        {
            if (this._availabilityAircraftId != value)
            {
                // The key can change only while tracking is off or the object is still Added;
                // otherwise a different Guid throws before the field is touched.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property '" + "AvailabilityAircraftId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }

                this._availabilityAircraftId = value;
                OnPropertyChanged("AvailabilityAircraftId");
            }
        }
    }
    private global::System.Guid _availabilityAircraftId;
    	
    [DataMember]
    public global::System.Guid AvailabilityResourcesId
    {
        get { return _availabilityResourcesId; }
        set
        {
            if (this._availabilityResourcesId != value)
            {
                // The old value goes to RecordOriginalValue before anything changes, so the
                // tracker gets the value from before this write.
                ChangeTracker.RecordOriginalValue("AvailabilityResourcesId", this._availabilityResourcesId);
                // Outside deserialization, a reference whose own key differs from the new value is
                // set to null, so the Guid and the reference never disagree; during
                // deserialization the reference is left untouched.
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
    public global::System.String MarkaId
    {
        get { return _markaId; }
        set
        {
            if (this._markaId != value)
            {
                ChangeTracker.RecordOriginalValue("MarkaId", this._markaId);
                if (!IsDeserializing)
                {
                    // Example: with Marka.id_marka "A" and a new MarkaId "B", Marka becomes null
                    // first, and FixupMarka removes this object from that Marka's collection
                    // before _markaId becomes "B"; string != compares by value.
                    if (this.Marka != null && this.Marka.id_marka != value)
                    {
                        this.Marka = null;
                    }
                }
                this._markaId = value;
                OnPropertyChanged("MarkaId");
            }
        }
    }
    private global::System.String _markaId;
    	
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

    #endregion

    #region Navigation Properties
    
    [DataMember]
    public Marka Marka
    {
        get { return _marka; }
        set
        {
            // Identity, not Equals, decides whether anything happens, so assigning a different
            // instance with the same key still runs FixupMarka.
            if (!ReferenceEquals(_marka, value))
            {
                var previousValue = _marka;
                _marka = value;
                FixupMarka(previousValue);
                // Navigation changes raise PropertyChanged without marking the tracker Modified;
                // the state moves only if FixupMarka changes MarkaId.
                OnNavigationPropertyChanged("Marka");
            }
        }
    }
    private Marka _marka;
    
    [DataMember]
    public AvailabilityResources AvailabilityResources
    {
        get { return _availabilityResources; }
        set
        {
            if (!ReferenceEquals(_availabilityResources, value))
            {
                var previousValue = _availabilityResources;
                _availabilityResources = value;
                FixupAvailabilityResources(previousValue);
                OnNavigationPropertyChanged("AvailabilityResources");
            }
        }
    }
    private AvailabilityResources _availabilityResources;

    #endregion

    #region Object state management
    
    /// <summary>
    /// Objects with the same AvailabilityAircraftId compare equal; against null, another type, or
    /// during deserialization it falls back to object.Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        var other = obj as AvailabilityAircraft;
        if (other == null || IsDeserializing)
            return base.Equals(obj);

        return AvailabilityAircraftId.Equals(other.AvailabilityAircraftId);
    }

    public override int GetHashCode()
    {
        return AvailabilityAircraftId.GetHashCode();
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
    /// On a move to Deleted, ClearNavigationProperties sets both references to null, and their
    /// fixups take this object out of the related AvailabilityAircraft collections.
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
        IsDeserializing = false;
        // Tracking starts only once all members are read, so the key becomes fixed unless the
        // state is Added.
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
        this.Marka = null;
        this.AvailabilityResources = null;
    }

    #endregion

    #region Association Fixup
    
    /// <summary>
    /// Runs after _marka already holds the new reference, so Marka here is the new value and
    /// previousValue the old one.
    /// </summary>
    private void FixupMarka(Marka previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        // The Contains checks keep this object from being removed when absent or added to a
        // collection twice.
        if (previousValue != null && previousValue.AvailabilityAircraft.Contains(this))
        {
            previousValue.AvailabilityAircraft.Remove(this);
        }
    
        if (Marka != null)
        {
            if (!Marka.AvailabilityAircraft.Contains(this))
            {
                Marka.AvailabilityAircraft.Add(this);
            }
            // Copying id_marka goes through the MarkaId setter, which then finds Marka already
            // matching and keeps it instead of setting it to null.
            if (MarkaId != Marka.id_marka)
            {
                MarkaId = Marka.id_marka;
            }
        }
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // If the stored original is the reference now set, the change has been undone and the
            // entry is removed; otherwise the previous reference is recorded. Example: Marka goes
            // from A to B, recording A; setting it back to A finds A stored and removes the entry.
            if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                && (ChangeTracker.OriginalValues["Marka"] == Marka))
            {
                ChangeTracker.OriginalValues.Remove("Marka");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("Marka", previousValue);
            }
            // A Marka attached while its own tracking is off is passed to StartTracking.
            if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
            {
                Marka.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Same steps as FixupMarka for the AvailabilityResources side, using its AvailabilityAircraft
    /// collection and the Guid AvailabilityResourcesId.
    /// </summary>
    private void FixupAvailabilityResources(AvailabilityResources previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        if (previousValue != null && previousValue.AvailabilityAircraft.Contains(this))
        {
            previousValue.AvailabilityAircraft.Remove(this);
        }
    
        if (AvailabilityResources != null)
        {
            if (!AvailabilityResources.AvailabilityAircraft.Contains(this))
            {
                AvailabilityResources.AvailabilityAircraft.Add(this);
            }
            if (AvailabilityResourcesId != AvailabilityResources.AvailabilityResourcesId)
            {
                // The AvailabilityResourcesId setter records the old Guid and finds the reference
                // already matching, so the reference stays.
                AvailabilityResourcesId = AvailabilityResources.AvailabilityResourcesId;
            }
        }
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Undoing a change back to the stored original removes the entry; any other change
            // records the previous reference.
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
    
    #endregion
}

}
