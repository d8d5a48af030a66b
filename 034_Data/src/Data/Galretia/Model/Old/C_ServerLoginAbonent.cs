/*
 * Holds one link between a server login and an abonent as an entity with a two-part key,
 * `cServerLoginID` and `idAbonent`, plus its own scalar fields and a reference to each side.
 * Setting either reference runs a fixup that moves this entry between the parents' child
 * collections, copies the parent's id into the key, and records the original reference in the
 * change tracker. Changing a key field first drops a reference whose id no longer matches. The
 * owning C_ServerLogin subscribes HandleCascadeDelete, so deleting that login marks these entries
 * deleted. Deserialization hooks suppress fixup until the object is complete.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// `IsReference=true` lets the entry and both of its parents be serialized as one graph with
    /// shared references. The known types cover both referenced entity types.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_ServerLoginAbonent))]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_ServerLogin))]
    public class C_ServerLoginAbonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// First part of the composite key, matching the `id` of the referenced C_ServerLogin.
        /// </summary>
        [DataMember]
        public string cServerLoginID
        {
            get { return _cServerLoginID; }
            set
            {
                if (_cServerLoginID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'cServerLoginID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // If the current login's id differs from the new key, the reference is dropped
                    // first, which also removes this entry from that login's collection. When
                    // FixupC_ServerLogin sets this key from the login itself, the ids already
                    // match, so the reference is kept.
                    if (!IsDeserializing)
                    {
                        if (this.C_ServerLogin != null && this.C_ServerLogin.id != value)
                        {
                            this.C_ServerLogin = null;
                        }
                    }
                    _cServerLoginID = value;
                    OnPropertyChanged("cServerLoginID");
                }
            }
        }
        private string _cServerLoginID;
    
        /// <summary>
        /// Second part of the composite key, matching `C_Abonent.id`. It follows the same guard and
        /// detach rule as `cServerLoginID`.
        /// </summary>
        [DataMember]
        public string idAbonent
        {
            get { return _idAbonent; }
            set
            {
                if (_idAbonent != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'idAbonent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if (this.C_Abonent != null && this.C_Abonent.id != value)
                        {
                            this.C_Abonent = null;
                        }
                    }
                    _idAbonent = value;
                    OnPropertyChanged("idAbonent");
                }
            }
        }
        private string _idAbonent;
    
        [DataMember]
        public bool lState
        {
            get { return _lState; }
            set
            {
                if (_lState != value)
                {
                    _lState = value;
                    OnPropertyChanged("lState");
                }
            }
        }
        private bool _lState;
    
        /// <summary>
        /// An integer field that is not part of the key. Equals and GetHashCode ignore it, and it
        /// has no key-change guard.
        /// </summary>
        [DataMember]
        public int id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        [DataMember]
        public byte nSortOrder
        {
            get { return _nSortOrder; }
            set
            {
                if (_nSortOrder != value)
                {
                    _nSortOrder = value;
                    OnPropertyChanged("nSortOrder");
                }
            }
        }
        private byte _nSortOrder;
    
        [DataMember]
        public bool lSelected
        {
            get { return _lSelected; }
            set
            {
                if (_lSelected != value)
                {
                    _lSelected = value;
                    OnPropertyChanged("lSelected");
                }
            }
        }
        private bool _lSelected;

        /// <summary>
        /// Two entries are equal when both key parts match. If either key part of this object is
        /// null, or it is still deserializing, equality falls back to reference comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_ServerLoginAbonent;
    
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            if (this.cServerLoginID == null || this.idAbonent == null)
            return base.Equals(obj);
    
            if (!this.cServerLoginID.Equals(other.cServerLoginID)
                || !this.idAbonent.Equals(other.idAbonent))
                return false;
    
            return true;
        }
    
        /// <summary>
        /// XOR of the two key hashes. A swapped pair such as ("X","Y") and ("Y","X") yields the
        /// same hash, but Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.cServerLoginID == null || this.idAbonent == null)
                return base.GetHashCode();
    
            return this.cServerLoginID.GetHashCode() ^ this.idAbonent.GetHashCode();
        }
    	
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// Reference to the abonent side. Setting it stores the new value first and then runs
        /// FixupC_Abonent with the previous one, so the fixup sees both.
        /// </summary>
        [DataMember]
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set
            {
                if (!ReferenceEquals(_c_Abonent, value))
                {
                    // For a tracked entry that is not Added, a non-null abonent must carry the id
                    // already in `idAbonent`. For example, with `idAbonent` "7", assigning an
                    // abonent whose id is "8" throws. Assigning null is always allowed.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        if (this.idAbonent != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = _c_Abonent;
                    _c_Abonent = value;
                    FixupC_Abonent(previousValue);
                    OnNavigationPropertyChanged("C_Abonent");
                }
            }
        }
        private C_Abonent _c_Abonent;
    
        /// <summary>
        /// Same guard and fixup order as C_Abonent, checked against `cServerLoginID`.
        /// </summary>
        [DataMember]
        public C_ServerLogin C_ServerLogin
        {
            get { return _c_ServerLogin; }
            set
            {
                if (!ReferenceEquals(_c_ServerLogin, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null)
                    {
                        if (this.cServerLoginID != value.id)
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    var previousValue = _c_ServerLogin;
                    _c_ServerLogin = value;
                    FixupC_ServerLogin(previousValue);
                    OnNavigationPropertyChanged("C_ServerLogin");
                }
            }
        }
        private C_ServerLogin _c_ServerLogin;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Same state rule as in C_ServerLogin: only Unchanged or Modified objects become Modified.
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
    	    
        /// <summary>
        /// Created on first read. The setter moves the Deleted-state handler to a replaced tracker.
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
        private ObjectChangeTracker _changeTracker;
    	#endregion
    	#region Serialization Handling
    	protected bool IsDeserializing { get; private set; }
    	
            
            [OnDeserializing]
    	public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    	
    	/// <summary>
    	/// Tracking is enabled only after every member, including both references, has been
    	/// assigned.
    	/// </summary>
    	[OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    	#endregion
    	#region ChangeTracking
    	
        /// <summary>
        /// On entering Deleted, both references are cleared, so the entry leaves both parents'
        /// collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Hooked onto the owning login's tracker by that login's fixup handler. When the login
        /// enters Deleted, this entry is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Each null assignment runs its fixup, which removes this entry from the previous parent's
        /// collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_Abonent = null;
            this.C_ServerLogin = null;
        }
    
    	#endregion
    	#region Association Fixup
    	
        /// <summary>
        /// Keeps both ends in step after C_Abonent changes. Skipped while deserializing, because
        /// the serializer restores both ends itself.
        /// </summary>
        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks stop the two sides from re-entering each other. When the
            // parent's collection handler has already removed or added this entry, nothing is done
            // twice.
            if (previousValue != null && previousValue.C_ServerLoginAbonent.Contains(this))
            {
                previousValue.C_ServerLoginAbonent.Remove(this);
            }
    
            if (this.C_Abonent != null)
            {
                if (!this.C_Abonent.C_ServerLoginAbonent.Contains(this))
                {
                    this.C_Abonent.C_ServerLoginAbonent.Add(this);
                }
                // Copies the parent's id into the key. Since the setter above already matched ids
                // for tracked, non-Added entries, this write only happens when the key change is
                // allowed.
                if (this.idAbonent != this.C_Abonent.id)
                {
                    this.idAbonent = this.C_Abonent.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the current reference, the change has been
                // undone and the record is dropped. For example, changing from A to B records A,
                // and changing back to A removes the entry. Otherwise the previous value is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent")
                    && ChangeTracker.OriginalValues["C_Abonent"] == this.C_Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent", previousValue);
                }
                // A newly linked parent that is not tracked yet is started, so its later changes
                // are captured as well.
                if (this.C_Abonent != null && !this.C_Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_Abonent.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupC_Abonent for the login side, using the login's C_ServerLoginAbonent
        /// collection and `cServerLoginID`.
        /// </summary>
        private void FixupC_ServerLogin(C_ServerLogin previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ServerLoginAbonent.Contains(this))
            {
                previousValue.C_ServerLoginAbonent.Remove(this);
            }
    
            if (this.C_ServerLogin != null)
            {
                if (!this.C_ServerLogin.C_ServerLoginAbonent.Contains(this))
                {
                    this.C_ServerLogin.C_ServerLoginAbonent.Add(this);
                }
                if (this.cServerLoginID != this.C_ServerLogin.id)
                {
                    this.cServerLoginID = this.C_ServerLogin.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ServerLogin")
                    && ChangeTracker.OriginalValues["C_ServerLogin"] == this.C_ServerLogin)
                {
                    ChangeTracker.OriginalValues.Remove("C_ServerLogin");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ServerLogin", previousValue);
                }
                if (this.C_ServerLogin != null && !this.C_ServerLogin.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_ServerLogin.StartTracking();
                }
            }
        }

    	#endregion
    }
}
