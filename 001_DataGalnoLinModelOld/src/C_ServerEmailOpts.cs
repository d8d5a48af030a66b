/*
 * Holds one record of server and login settings (two server names, a login, a password and a
 * refresh interval) keyed by a string id and linked to one C_ChannelSub through the byte
 * nChannelID. The object tracks its own changes: scalar setters go through OnPropertyChanged,
 * which marks the tracker Modified, and the id setter refuses key changes once tracking is on.
 * Assigning C_ChannelSub runs FixupC_ChannelSub, which moves this object between the parents'
 * C_ServerEmailOpts collections, copies the parent id into nChannelID and records the original
 * reference. Setting nChannelID to a different id drops the reference instead. IsDeserializing
 * switches these fixups off until deserialization ends, and then tracking is turned on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference makes the serializer keep object identity, so the cycle between this object and
    /// its parent's collection is written as references rather than nested again.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_ChannelSub))]
    public class C_ServerEmailOpts : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // A tracked object that is not Added cannot change its key: for example,
                    // changing an Unchanged entity's id from "a" to "b" throws and leaves _id as
                    // it was.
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
        public byte nChannelID
        {
            get { return _nChannelID; }
            set
            {
                if (_nChannelID != value)
                {
                    // The old key is recorded before anything else changes, so the tracker keeps
                    // the value the object had before the edit.
                    ChangeTracker.RecordOriginalValue("nChannelID", _nChannelID);
                    // Skipped during deserialization, so restoring the key cannot clear a
                    // reference that was already restored. Otherwise, with a parent whose id is 3,
                    // setting 5 drops the link and setting 3 keeps it.
                    if (!IsDeserializing)
                    {
                        if (this.C_ChannelSub != null && this.C_ChannelSub.id != value)
                        {
                            this.C_ChannelSub = null;
                        }
                    }
                    _nChannelID = value;
                    OnPropertyChanged("nChannelID");
                }
            }
        }
        private byte _nChannelID;
    
        [DataMember]
        public string cPop3Server
        {
            get { return _cPop3Server; }
            set
            {
                // String != compares by value, so assigning an equal string raises no event and
                // leaves the state as it is.
                if (_cPop3Server != value)
                {
                    _cPop3Server = value;
                    OnPropertyChanged("cPop3Server");
                }
            }
        }
        private string _cPop3Server;
    
        [DataMember]
        public string cSmtpServer
        {
            get { return _cSmtpServer; }
            set
            {
                if (_cSmtpServer != value)
                {
                    _cSmtpServer = value;
                    OnPropertyChanged("cSmtpServer");
                }
            }
        }
        private string _cSmtpServer;
    
        [DataMember]
        public string cLogin
        {
            get { return _cLogin; }
            set
            {
                if (_cLogin != value)
                {
                    _cLogin = value;
                    OnPropertyChanged("cLogin");
                }
            }
        }
        private string _cLogin;
    
        [DataMember]
        public string cPass
        {
            get { return _cPass; }
            set
            {
                if (_cPass != value)
                {
                    _cPass = value;
                    OnPropertyChanged("cPass");
                }
            }
        }
        private string _cPass;
    
        [DataMember]
        public short nRefreshTime
        {
            get { return _nRefreshTime; }
            set
            {
                if (_nRefreshTime != value)
                {
                    _nRefreshTime = value;
                    OnPropertyChanged("nRefreshTime");
                }
            }
        }
        private short _nRefreshTime;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set
            {
                // The reference is compared by identity, so assigning the same instance again does
                // nothing.
                if (!ReferenceEquals(_c_ChannelSub, value))
                {
                    var previousValue = _c_ChannelSub;
                    // The field is written before the fixup runs, because the fixup reads the new
                    // parent from the property and gets the old one only through previousValue.
                    _c_ChannelSub = value;
                    FixupC_ChannelSub(previousValue);
                    // Unlike OnPropertyChanged, this does not mark the object Modified. The state
                    // changes only if the fixup changes nChannelID.
                    OnNavigationPropertyChanged("C_ChannelSub");
                }
            }
        }
        private C_ChannelSub _c_ChannelSub;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, so a new or removed entity does not turn into an update.
            // Any other state becomes Modified.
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
        /// This is an explicit implementation, so listeners must subscribe through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
    
        #region ChangeTracker
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, so a new object gets one on first use. The
                // Deleted handler is attached at the same time.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved to the replacing tracker so that only the current tracker
                // can clear the navigation property.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Clearing C_ChannelSub runs the fixup, which takes this object out of its
                // parent's collection.
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #region Serialization Handling
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Going through the property creates a tracker if the stream carried none, then
            // enables tracking once the graph is complete.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected bool IsDeserializing { get; private set; }

        #endregion
    
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This handler is for another object's ObjectStateChanging event: when that object moves
        /// to Deleted, this one is marked deleted too.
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
            this.C_ChannelSub = null;
        }
    
        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            // While deserializing, no collection edits, key copies or original-value records
            // happen.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep each parent collection free of duplicates when the link is
            // set from either side.
            if (previousValue != null && previousValue.C_ServerEmailOpts.Contains(this))
            {
                previousValue.C_ServerEmailOpts.Remove(this);
            }
    
            if (this.C_ChannelSub != null)
            {
                if (!this.C_ChannelSub.C_ServerEmailOpts.Contains(this))
                {
                    this.C_ChannelSub.C_ServerEmailOpts.Add(this);
                }
                // Example: a parent with id 7 sets nChannelID to 7 through its setter, which
                // records the old key. There is no else branch, so clearing the reference leaves
                // nChannelID unchanged.
                nChannelID = this.C_ChannelSub.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // OriginalValues returns object, so == compares references. Example: the original
                // is A and the reference is set to B, then back to A. The recorded entry is
                // removed, so no change remains.
                if (ChangeTracker.OriginalValues.ContainsKey("C_ChannelSub")
                    && ChangeTracker.OriginalValues["C_ChannelSub"] == this.C_ChannelSub)
                {
                    ChangeTracker.OriginalValues.Remove("C_ChannelSub");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ChannelSub", previousValue);
                }
                // Starts tracking on the new parent so that both ends of the link are tracked.
                if (this.C_ChannelSub != null && !this.C_ChannelSub.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_ChannelSub.StartTracking();
                }
            }
        }

        #endregion
    }
}
