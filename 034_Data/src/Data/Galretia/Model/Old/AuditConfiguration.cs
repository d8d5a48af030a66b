/*
 * Holds one audit configuration row as a serializable object with a Guid key and two strings, and
 * reports every change both to listeners and to an attached ObjectChangeTracker. Each setter
 * ignores writes of the same value, stores the new one, then calls OnPropertyChanged, which sets
 * the tracker state and raises PropertyChanged. The tracker is created on first read and wired to
 * HandleObjectStateChanging. The deserialization callbacks flag the object while its members are
 * filled and switch tracking on afterwards. Equality and hashing follow the key.
 */
using Torsalin.Common;
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
[DataContract(IsReference=true)]
[KnownType(typeof(AuditConfiguration))]
public class AuditConfiguration: IObjectWithChangeTracker, INotifyPropertyChanged
{
    #region Primitive Properties
    [DataMember]
    public global::System.Guid AuditConfigurationId
    {
        get { return _auditConfigurationId; }
        set
        {
            if (this._auditConfigurationId != value)
            {
                // The key can change only while tracking is off or the object is still Added; in
                // any other tracked state a different Guid throws before the field is touched.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property '" + "AuditConfigurationId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }

                this._auditConfigurationId = value;
                OnPropertyChanged("AuditConfigurationId");
            }
        }
    }
    private global::System.Guid _auditConfigurationId;
    	
    [DataMember]
    public global::System.String ObjectType
    {
        get { return _objectType; }
        set
        {
            if (this._objectType != value)
            {
                this._objectType = value;
                OnPropertyChanged("ObjectType");
            }
        }
    }
    private global::System.String _objectType;
    
    [DataMember]
    public global::System.String Triggers
    {
        get { return _triggers; }
        set
        {
            if (this._triggers != value)
            {
                this._triggers = value;
                OnPropertyChanged("Triggers");
            }
        }
    }
    private global::System.String _triggers;

    #endregion

    #region Object state management
    
    /// <summary>
    /// Two instances with the same AuditConfigurationId compare equal; against null, another type,
    /// or while this object is deserializing, it falls back to object.Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        var other = obj as AuditConfiguration;
        if (other == null || IsDeserializing)
            return base.Equals(obj);

        return AuditConfigurationId.Equals(other.AuditConfigurationId);
    }

    public override int GetHashCode()
    {
        return AuditConfigurationId.GetHashCode();
    }

    
    /// <summary>
    /// Explicit implementation, so handlers can subscribe only through an INotifyPropertyChanged
    /// reference; they are kept in the private _propertyChanged event.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;
    /// <summary>
    /// Added stays Added and Deleted stays Deleted; any other state becomes Modified, and this
    /// happens whether or not ChangeTrackingEnabled is set.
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
    /// Raises the event but leaves the tracker state as it is, unlike OnPropertyChanged.
    /// </summary>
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
            // Created on first read, so every setter that reads ChangeTracker gets a tracker
            // rather than null.
            if (_changeTracker == null)
            {
                _changeTracker = new ObjectChangeTracker();
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return _changeTracker;
        }
        set
        {
            // Moving the handler from the old tracker to the new one stops a replaced tracker from
            // calling into this object; assigning null leaves it detached until the next read
            // creates a fresh tracker.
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
    /// On a move to Deleted it calls ClearNavigationProperties, which is empty in this class.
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
        // Tracking is enabled only after every member is read, so from then on the key setter
        // rejects changes unless the state is Added.
        IsDeserializing = false;
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    protected virtual void ClearNavigationProperties()
    {
    }

    #endregion

}

}
