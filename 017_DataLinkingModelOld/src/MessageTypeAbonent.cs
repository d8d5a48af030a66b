/*
 * Holds one link between a message type and an abonent group, keyed by nMsgType, nAbonentGroup and
 * cSendParent, and keeps the two key numbers in step with the MessageType and AbonentGroup
 * references. Assigning a reference runs a fixup: it moves this object out of the old principal's
 * MessageTypeAbonent collection and into the new one's, copies the principal's id into the
 * matching key field, and records the previous reference in the change tracker. Setting a key
 * field to a value that differs from the loaded principal's id clears that reference.
 * IsDeserializing switches the fixups off until OnDeserializedMethod ends the pass and turns
 * tracking on.
 */
namespace Data.Linking.Model.Old{
/// <summary>
/// IsReference=true lets the serializer write each object once and refer back to it, which the
/// cycle between this object and its principals' collections needs.
/// </summary>
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.AbonentGroup))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.MessageType))]
public class MessageTypeAbonent : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
{
    #region Primitive Properties
    
    /// <summary>
    /// First part of the key; once tracking is on, it can change only while the object is Added.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public short nMsgType
    {
        get
        {
            return _nMsgType;
        }
        set
        {
            if (_nMsgType != value)
            {
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new System.InvalidOperationException("The property 'nMsgType' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                // While deserializing, the reference check is skipped, so a reference restored in
                // the same pass is not dropped because its key arrived later.
                if (!IsDeserializing)
                {
                    // Example: MessageType.id is 5 and the new value is 7, so the reference is
                    // cleared, and FixupMessageType removes this object from that type's
                    // MessageTypeAbonent collection.
                    if (this.MessageType != null && this.MessageType.id != value)
                    {
                        this.MessageType = null;
                    }
                }
                _nMsgType = value;
                // For a tracked object this only runs in the Added state, which OnPropertyChanged
                // keeps as Added rather than Modified.
                OnPropertyChanged("nMsgType");
            }
        }
    }
    private short _nMsgType;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public byte nAbonentGroup
    {
        get
        {
            return _nAbonentGroup;
        }
        set
        {
            if (_nAbonentGroup != value)
            {
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new System.InvalidOperationException("The property 'nAbonentGroup' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                if (!IsDeserializing)
                {
                    // Same rule as for nMsgType: a loaded AbonentGroup whose id no longer matches
                    // the new byte value is detached.
                    if (this.AbonentGroup != null && this.AbonentGroup.id != value)
                    {
                        this.AbonentGroup = null;
                    }
                }
                _nAbonentGroup = value;
                OnPropertyChanged("nAbonentGroup");
            }
        }
    }
    private byte _nAbonentGroup;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string cSendParent
    {
        get
        {
            return _cSendParent;
        }
        set
        {
            if (_cSendParent != value)
            {
                // cSendParent is guarded like a key, but no reference depends on it, so nothing is
                // detached.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new System.InvalidOperationException("The property 'cSendParent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                _cSendParent = value;
                OnPropertyChanged("cSendParent");
            }
        }
    }
    private string _cSendParent;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string id
    {
        get
        {
            return _id;
        }
        set
        {
            // Unlike the key fields, id can be changed in any tracking state.
            if (_id != value)
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    }
    private string _id;

    #endregion
    #region Navigation Properties
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Data.Linking.Model.Old.AbonentGroup AbonentGroup
    {
        get
        {
            return _abonentGroup;
        }
        set
        {
            // Assigning the object that is already held does nothing and raises no event.
            if (!global::System.Object.ReferenceEquals(_abonentGroup, value))
            {
                // A tracked object that is not Added can only take a principal whose id equals the
                // current key, so the key cannot shift through the reference; null is always
                // accepted, which lets ClearNavigationProperties detach on delete.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                {
                    if (nAbonentGroup != value.id)
                    {
                        throw new global::System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                }
                // The old principal is kept so the fixup can take this object out of its
                // collection and record it as the original value.
                var previousValue = _abonentGroup;
                _abonentGroup = value;
                // The fixup runs before the event, so listeners already see the updated key and
                // collections.
                FixupAbonentGroup(previousValue);
                OnNavigationPropertyChanged("AbonentGroup");
            }
        }
    }
    private global::Data.Linking.Model.Old.AbonentGroup _abonentGroup;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Data.Linking.Model.Old.MessageType MessageType
    {
        get
        {
            return _messageType;
        }
        set
        {
            if (!global::System.Object.ReferenceEquals(_messageType, value))
            {
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                {
                    if (nMsgType != value.id)
                    {
                        throw new global::System.InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                }
                var previousValue = _messageType;
                _messageType = value;
                FixupMessageType(previousValue);
                OnNavigationPropertyChanged("MessageType");
            }
        }
    }
    private global::Data.Linking.Model.Old.MessageType _messageType;

    #endregion
    #region ChangeTracking
    
    #region ChangeTracker
    
    /// <summary>
    /// Created on first read and hooked to HandleObjectStateChanging, so a move to Deleted always
    /// detaches the references.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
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
            // The handler moves with the tracker, so only the current tracker's state changes
            // reach this object.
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

    #region ChangeTrackingMethods
    
    /// <summary>
    /// Unchanged becomes Modified; Added and Deleted stay as they are, so a new or deleted object
    /// is not turned into an update.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        if (ChangeTracker.State != ObjectState.Added && 
            ChangeTracker.State != ObjectState.Deleted)
        {
            ChangeTracker.State = ObjectState.Modified;
        }
        if (_propertyChanged != null)
        {
            _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    
    /// <summary>
    /// Reference changes leave the state alone; the fixups record them as original values instead.
    /// </summary>
    protected virtual void OnNavigationPropertyChanged(string propertyName)
    {
        if (_propertyChanged != null)
        {
            _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
    
    private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
    #endregion
    
    #region ChangeTrackingHelperMethods
    
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }
    
    /// <summary>
    /// Hooked by a principal to its own tracker, so deleting that principal marks this link deleted
    /// too.
    /// </summary>
    internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            this.MarkAsDeleted();
        }
    }
    
    protected bool IsDeserializing { get; private set; }
    
    [global::System.Runtime.Serialization.OnDeserializingAttribute()]
    public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
        IsDeserializing = true;
    }
    
    [global::System.Runtime.Serialization.OnDeserializedAttribute()]
    public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
        IsDeserializing = false;
        // Tracking starts only after all members are read, so the key setters and fixups did not
        // react to the loaded values.
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    
    /// <summary>
    /// Setting each reference to null runs its fixup, which removes this object from the
    /// principal's collection.
    /// </summary>
    protected virtual void ClearNavigationProperties()
    {
            this.AbonentGroup = null;
            this.MessageType = null;
    }

    #endregion

    #endregion
    #region Association Fixup
    
    /// <summary>
    /// Keeps both sides of the AbonentGroup link and the tracker's original value in step after the
    /// reference has changed.
    /// </summary>
    private void FixupAbonentGroup(global::Data.Linking.Model.Old.AbonentGroup previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        // The Contains checks keep the object from being removed twice or listed twice in a
        // principal's collection.
        if (previousValue != null && previousValue.MessageTypeAbonent.Contains(this))
        {
            previousValue.MessageTypeAbonent.Remove(this);
        }
    
        if (AbonentGroup != null)
        {
            if (!AbonentGroup.MessageTypeAbonent.Contains(this))
            {
                AbonentGroup.MessageTypeAbonent.Add(this);
            }
            // For a tracked, non-Added object the reference setter already demanded an equal id,
            // so this assignment changes nothing; otherwise it rewrites the key.
            nAbonentGroup = AbonentGroup.id;
        }
    
    
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Switching back to the recorded original drops the record: A to B records A, and then
            // B to A finds A and removes the entry.
            if (ChangeTracker.OriginalValues.ContainsKey("AbonentGroup") 
                    && ChangeTracker.OriginalValues["AbonentGroup"] == AbonentGroup)
            {
                ChangeTracker.OriginalValues.Remove("AbonentGroup");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("AbonentGroup", previousValue);
            }
            // A newly attached principal that is not yet tracked is brought into tracking with
            // this object.
            if (AbonentGroup != null && !AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
            {
                AbonentGroup.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Mirrors FixupAbonentGroup for the MessageType reference and the nMsgType key.
    /// </summary>
    private void FixupMessageType(global::Data.Linking.Model.Old.MessageType previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        if (previousValue != null && previousValue.MessageTypeAbonent.Contains(this))
        {
            previousValue.MessageTypeAbonent.Remove(this);
        }
    
        if (MessageType != null)
        {
            if (!MessageType.MessageTypeAbonent.Contains(this))
            {
                MessageType.MessageTypeAbonent.Add(this);
            }
            nMsgType = MessageType.id;
        }
    
    
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            if (ChangeTracker.OriginalValues.ContainsKey("MessageType") 
                    && ChangeTracker.OriginalValues["MessageType"] == MessageType)
            {
                ChangeTracker.OriginalValues.Remove("MessageType");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("MessageType", previousValue);
            }
            if (MessageType != null && !MessageType.ChangeTracker.ChangeTrackingEnabled)
            {
                MessageType.StartTracking();
            }
        }
    }

    #endregion
}
}
