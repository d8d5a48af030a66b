/*
 * Represents a stored file's content as a self-tracking entity that is serialized by reference and
 * linked to many Message entities. A scalar setter does nothing when given an equal value. On a
 * real change, OnPropertyChanged moves an Unchanged or Modified tracker to Modified and notifies
 * listeners, while key changes are refused once tracking is on outside the Added state.
 * FixupMessage watches the Message collection, mirrors each addition or removal onto the message's
 * FileContent collection, and records it in the ChangeTracker. Deserialization suppresses that
 * fixup until it finishes and then turns tracking on, and a tracker moving to Deleted clears the
 * message links.
 */
namespace Data.Linking.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    
    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so a file and a message that
    /// point at each other are written once instead of recursing.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Message))]
    public class FileContent : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Example: a loaded FileContent being tracked in the Unchanged state throws
                    // here on any new id. A freshly constructed one accepts it, because its
                    // tracker starts as Added with tracking off.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string cFileName
        {
            get { return _cFileName; }
            set
            {
                if (_cFileName != value)
                {
                    _cFileName = value;
                    OnPropertyChanged("cFileName");
                }
            }
        }
        private string _cFileName;
    
        [DataMember]
        public byte[] bData
        {
            get { return _bData; }
            set
            {
                // Arrays are compared by reference. Assigning a different array with the same
                // bytes counts as a change and marks the entity Modified, while editing the
                // current array in place raises nothing.
                if (_bData != value)
                {
                    _bData = value;
                    OnPropertyChanged("bData");
                }
            }
        }
        private byte[] _bData;
    
        [DataMember]
        public string cHash
        {
            get { return _cHash; }
            set
            {
                if (_cHash != value)
                {
                    _cHash = value;
                    OnPropertyChanged("cHash");
                }
            }
        }
        private string _cHash;
    
        [DataMember]
        public int nSize
        {
            get { return _nSize; }
            set
            {
                if (_nSize != value)
                {
                    _nSize = value;
                    OnPropertyChanged("nSize");
                }
            }
        }
        private int _nSize;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public TrackableCollection<Message> Message
        {
            get
            {
                if (_message == null)
                {
                    // Created on first read and subscribed at once, so fixup runs for items added
                    // to a collection nobody assigned.
                    _message = new TrackableCollection<Message>();
                    _message.CollectionChanged += FixupMessage;
                }
                return _message;
            }
            set
            {
                if (!ReferenceEquals(_message, value))
                {
                    // The whole collection can be replaced only with tracking off, since a swap
                    // would bypass the per-item records FixupMessage keeps. With tracking on,
                    // callers must add or remove items instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_message != null)
                    {
                        _message.CollectionChanged -= FixupMessage;
                    }
                    _message = value;
                    if (_message != null)
                    {
                        _message.CollectionChanged += FixupMessage;
                    }
                    // Listeners are notified but ChangeTracker.State is left alone; the item-level
                    // records carry this change.
                    OnNavigationPropertyChanged("Message");
                }
            }
        }
        private TrackableCollection<Message> _message;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept so a new row stays an insert and a deleted row stays a
            // delete. The assignment has no effect unless tracking is on or the tracker is
            // deserializing, because ObjectChangeTracker.State ignores it otherwise.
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
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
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
                   // Moving the subscription leaves only the current tracker wired to this entity,
                   // so a replaced tracker no longer clears this entity's links when it changes
                   // state.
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
            // ObjectStateChanging fires before the tracker stores the new state, so the links are
            // cleared while State still holds its previous value.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, FixupMessage ignores collection changes. Messages restored
            // by the serializer are therefore neither re-linked nor recorded as new additions.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on only after this object has been read, so values the serializer
            // assigned are not counted as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.Message.Clear();
        }

        #endregion

        #region Association Fixup
    
        private void FixupMessage(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Message item in e.NewItems)
                {
                    // Adding only when absent stops the two sides from looping: a reverse fixup
                    // that adds this file again finds it already present.
                    if (!item.FileContent.Contains(this))
                    {
                        item.FileContent.Add(this);
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A message joining a tracked file starts tracking too, so its own later
                        // edits are recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The key "Message" must match this property's name, since the tracker
                        // groups records per collection property.
                        ChangeTracker.RecordAdditionToCollectionProperties("Message", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Message item in e.OldItems)
                {
                    // Mirrors removal on the message side; the Contains check again keeps a
                    // reverse fixup from repeating the work.
                    if (item.FileContent.Contains(this))
                    {
                        item.FileContent.Remove(this);
                    }

                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Message", item);
                    }
                }
            }
        }

        #endregion

    }
}
