/*
 * Holds one message record as a serializable entity that tracks its own changes. Each scalar
 * setter compares the old and new values, and on a real change calls OnPropertyChanged, which
 * marks the tracker Modified and raises PropertyChanged. The C_FileContent collection is linked
 * both ways: FixupC_FileContent adds or removes this message in each file content's own C_Message
 * collection and, once tracking is on, logs the change with the tracker. Deserialization sets
 * IsDeserializing so that fixups and id-based equality are skipped while the graph is rebuilt, and
 * it turns tracking on when it ends. When the tracker moves to Deleted, the collection is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Specialized;

namespace Data.Galretia.Model.Old
{
        /// <summary>
        /// IsReference keeps object identity in the serialized graph, so a message and the file
        /// contents that refer back to it are written once and restored as the same instances.
        /// KnownType lets the serializer read C_FileContent items inside the collection.
        /// </summary>
        [DataContract(IsReference = true)]
    [KnownType(typeof(C_Message))]
    [KnownType(typeof(C_FileContent))]
            public class C_Message: IObjectWithChangeTracker, INotifyPropertyChanged
        {
                private string _id;
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // id is the key. Once tracking is enabled it may change only while the state
                    // is Added. For example, with tracking on and state Unchanged, changing id
                    // from "A" to "B" throws, while assigning "A" again passes because the
                    // equality check comes first.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        
        private string _idMain;
    
        [DataMember]
        public string idMain
        {
            get { return _idMain; }
            set
            {
                if (_idMain != value)
                {
                    _idMain = value;
                    OnPropertyChanged("idMain");
                }
            }
        }
        
        private string _cText;
    
        [DataMember]
        public string cText
        {
            get { return _cText; }
            set
            {
                if (_cText != value)
                {
                    _cText = value;
                    OnPropertyChanged("cText");
                }
            }
        }
        
        private DateTime _dDate;
    
        [DataMember]
        public DateTime dDate
        {
            get { return _dDate; }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        
        private string _cUserID;
    
        [DataMember]
        public string cUserID
        {
            get { return _cUserID; }
            set
            {
                if (_cUserID != value)
                {
                    _cUserID = value;
                    OnPropertyChanged("cUserID");
                }
            }
        }
        
        private string _cVipSource;
    
        [DataMember]
        public string cVipSource
        {
            get { return _cVipSource; }
            set
            {
                if (_cVipSource != value)
                {
                    _cVipSource = value;
                    OnPropertyChanged("cVipSource");
                }
            }
        }
        
        private string _cVipDest;
    
        [DataMember]
        public string cVipDest
        {
            get { return _cVipDest; }
            set
            {
                if (_cVipDest != value)
                {
                    _cVipDest = value;
                    OnPropertyChanged("cVipDest");
                }
            }
        }
        
        private bool _bIncoming;
    
        [DataMember]
        public bool bIncoming
        {
            get { return _bIncoming; }
            set
            {
                if (_bIncoming != value)
                {
                    _bIncoming = value;
                    OnPropertyChanged("bIncoming");
                }
            }
        }



/// <summary>
/// Two messages are equal when both are C_Message and this one has a non-null id that matches the
/// other's. That makes separate instances for the same id compare equal; every other case falls
/// back to reference equality.
/// </summary>
public override bool Equals(object obj)
{
            var other = obj as C_Message;
            if (other == null)
                    return base.Equals(obj);

    // While the object is being read, id may not be filled in yet, so instance identity is used
    // instead of comparing ids.
    if (IsDeserializing)
        return base.Equals(obj);
    
            if (this.id == null)
                    return base.Equals(obj);

             return this.id.Equals(other.id);
}

/// <summary>
/// The hash follows Equals: it comes from id when id is set, otherwise from the instance. Because
/// it changes when id is assigned, a message should keep its id fixed while it sits in a hash-based
/// set or dictionary.
/// </summary>
public override int GetHashCode()
{
            if (this.id == null)
                    return base.GetHashCode();

             return this.id.GetHashCode();
}
#region Navigation Properties
    
                private TrackableCollection<C_FileContent> _c_FileContent;
                [DataMember]
                public TrackableCollection<C_FileContent> C_FileContent
                {
                    // The collection is created on first read and wired to FixupC_FileContent, so
                    // callers never get null and every later add or remove passes through the
                    // fixup.
                    get
                    {
                        if (_c_FileContent == null)
                        {
                            _c_FileContent = new TrackableCollection<C_FileContent>();
                            _c_FileContent.CollectionChanged += FixupC_FileContent;
                        }
                        return _c_FileContent;
                    }
                    set
                    {
                        // Replacing the whole collection throws while tracking is on. Otherwise
                        // the fixup handler is moved from the old collection to the new one, and
                        // only a navigation change is raised, so the tracker state is left as it
                        // was.
                        if (!ReferenceEquals(_c_FileContent, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_FileContent != null)
                            {
                                _c_FileContent.CollectionChanged -= FixupC_FileContent;
                            }
                            _c_FileContent = value;
                            if (_c_FileContent != null)
                            {
                                _c_FileContent.CollectionChanged += FixupC_FileContent;
                            }
                            OnNavigationPropertyChanged("C_FileContent");
                        }
                    }
                }

#endregion
    
		/// <summary>
		/// This marks the entity Modified unless it is Added or Deleted, so a new entity stays an
		/// insert and a deleted one stays a delete. For example, Unchanged becomes Modified, while
		/// Added stays Added. Listeners are then told the property name.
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
		/// This raises PropertyChanged without touching the tracker state, so swapping a collection
		/// alone does not mark the message Modified.
		/// </summary>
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
        /// The tracker is created lazily with HandleObjectStateChanging attached. The setter moves
        /// that handler from the old tracker to the new one, so a tracker assigned from outside or
        /// by the serializer still triggers clearing on delete.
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
        /// Only a move to Deleted matters here: the related file contents are then dropped from
        /// this message through ClearNavigationProperties.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
            private ObjectChangeTracker _changeTracker;
        #region ChangeTracking 
            protected bool IsDeserializing { get; private set; }
    
    /// <summary>
    /// This is set before members are read, so the fixup handler and Equals skip their back-link
    /// and id work on a partly built object.
    /// </summary>
    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
                            IsDeserializing = true;
    }
    
    /// <summary>
    /// Reading ChangeTracker here creates a tracker if none was read. Tracking is then switched on,
    /// so key changes and collection edits from this point on are guarded and recorded.
    /// </summary>
    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
                    IsDeserializing = false;
                    ChangeTracker.ChangeTrackingEnabled = true;
    }
    
    
    protected virtual void ClearNavigationProperties()
    {
            C_FileContent.Clear();
    }
        #endregion
    #region Association Fixup
    
        /// <summary>
        /// This keeps the many-to-many link symmetric. Moves only reorder items and change no link,
        /// and nothing is done while deserializing.
        /// </summary>
        private void FixupC_FileContent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_FileContent item in e.NewItems)
                    {
                    // Contains relies on C_Message.Equals, so another instance with the same id
                    // already in the item's list counts as present and is not added a second time.
                    if(!item.C_Message.Contains(this)) 
                        {  
                            item.C_Message.Add(this);
                        }
    
                        // When this message is tracked, a new item is put under tracking if it is
                        // not already, and the addition is logged under the name "C_FileContent".
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_FileContent", item);
                        }
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_FileContent item in e.OldItems)
                    {
    
                        // The same id-based Contains applies on removal: the item loses whichever
                        // entry equals this message, then the removal is logged if tracking is on.
                        if (item.C_Message.Contains(this)) 
                        {
                               item.C_Message.Remove(this);
                        }
    
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_FileContent", item);
                        }
                    }
                }
            }
        }

#endregion

       }
}
