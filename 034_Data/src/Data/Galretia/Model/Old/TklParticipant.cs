/*
 * Holds one participant record with a Guid key, several scalar fields and a single TklProject
 * reference mirrored by TklProjectId, keeping the reference, the key and the project's
 * TklParticipant collection in step. Assigning TklProject runs FixupTklProject, which moves this
 * object between projects' collections, copies the project's Id into TklProjectId and records the
 * previous project on the ChangeTracker. Assigning a TklProjectId that differs from the loaded
 * project's Id drops that project. Scalar setters mark the tracker Modified unless it is Added or
 * Deleted, fixups are skipped while IsDeserializing is true, and tracking is enabled once
 * deserialization completes.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Data.Objects;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;

    [DataContract(IsReference=true)]
    [KnownType(typeof(TklParticipant))]
    [KnownType(typeof(TklProject))]
    public partial class TklParticipant: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public global::System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // As the key, Id may change under tracking only while the state is Added; any
                    // other tracked state throws before the field is written.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _id;
    
        [DataMember]
        public global::System.String Fio
        {
            get
            {
                return _fio;
            }
            set
            {
                // Fio, Position, IsMain and FamiliarWithAct record no original value; they
                // compare, store and mark the object Modified through OnPropertyChanged.
                if (_fio != value)
                {
                    _fio = value;
                    OnPropertyChanged("Fio");
                }
            }
        }
        private global::System.String _fio;
    
        [DataMember]
        public global::System.String Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged("Position");
                }
            }
        }
        private global::System.String _position;
    
        [DataMember]
        public global::System.Guid TklProjectId
        {
            get
            {
                return _tklProjectId;
            }
            set
            {
                if (_tklProjectId != value)
                {
                    // The old Guid is handed to RecordOriginalValue before the field changes.
                    ChangeTracker.RecordOriginalValue("TklProjectId", _tklProjectId);
                    if (!IsDeserializing)
                    {
                        // With a loaded project of Id X and a new value Y, TklProject becomes
                        // null, FixupTklProject removes this participant from X's TklParticipant,
                        // and then Y is stored, since a null project leaves TklProjectId
                        // untouched.
                        if (this.TklProject != null && this.TklProject.Id != value)
                        {
                            this.TklProject = null;
                        }
                    }
                    _tklProjectId = value;
                    OnPropertyChanged("TklProjectId");
                }
            }
        }
        private global::System.Guid _tklProjectId;
    
        [DataMember]
        public Nullable<global::System.Boolean> IsMain
        {
            get
            {
                return _isMain;
            }
            set
            {
                // Nullable comparison treats null and false as different, so going from null to
                // false counts as a change and marks the object Modified.
                if (_isMain != value)
                {
                    _isMain = value;
                    OnPropertyChanged("IsMain");
                }
            }
        }
        private Nullable<global::System.Boolean> _isMain;
    
        [DataMember]
        public Nullable<global::System.Boolean> FamiliarWithAct
        {
            get
            {
                return _familiarWithAct;
            }
            set
            {
                if (_familiarWithAct != value)
                {
                    _familiarWithAct = value;
                    OnPropertyChanged("FamiliarWithAct");
                }
            }
        }
        private Nullable<global::System.Boolean> _familiarWithAct;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public TklProject TklProject
        {
            get { return _tklProject; }
            set
            {
                // Compared by reference; the field is set before FixupTklProject so the fixup sees
                // the new project and receives the old one as its argument.
                if (!ReferenceEquals(_tklProject, value))
                {
                    var previousValue = _tklProject;
                    _tklProject = value;
                    FixupTklProject(previousValue);
                    OnNavigationPropertyChanged("TklProject");
                }
            }
        }
        private TklProject _tklProject;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Scalar edits promote any state other than Added or Deleted to Modified, so new and
            // deleted objects keep their state.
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
        /// Raises the event only; the tracker entry for the reference is written by
        /// FixupTklProject.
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
        #endregion
    
        #region IObjectWithChangeTracker Members
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access so setters never see null; replacing it through the
                // setter moves the state-changing handler to the new tracker.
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

        #region ChangeTracking Methods
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)	
        {
            // On Deleted the project reference is cleared, which takes this participant out of the
            // project's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion

        #region Deserialization Methods
    
        protected Boolean IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so later assignments run fixups and
            // get recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    
        #region Equals and GetHashCode Support
    
        public override bool Equals(object obj)
        {
            var other = obj as TklParticipant;
            // An Empty Id also falls back to reference equality, so two participants without an Id
            // are equal only if they are the same instance; their hash codes still match, which
            // equality allows.
            if (other == null || IsDeserializing || Id == Guid.Empty)
            {
                return base.Equals(obj);
            }
            return Id.Equals(other.Id);
        }
    
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion

        #region Private Methods
    
        /// <summary>
        /// Has the ObjectStateChanging handler signature; when the reported state is Deleted it
        /// calls MarkAsDeleted, so a deletion reported by that event carries over to this
        /// participant.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #endregion
    
        #region Association Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            // Goes through the setter and FixupTklProject, so the participant leaves the project's
            // collection while TklProjectId keeps its value.
            this.TklProject = null;
        }
    
        private void FixupTklProject(TklProject previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Leaves the old project's collection and joins the new one only when absent, so a
            // link made from the project side is not added twice; the new project's Id is then
            // copied into TklProjectId.
            if (previousValue != null && previousValue.TklParticipant.Contains(this))
            {
                previousValue.TklParticipant.Remove(this);
            }
    
            if (TklProject != null)
            {
                if (!TklProject.TklParticipant.Contains(this))
                {
                    TklProject.TklParticipant.Add(this);
                }
                TklProjectId = TklProject.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // == compares references: after X→Y, X is recorded as the original; after Y→X the
                // stored original equals the current project and the entry is removed. A newly
                // attached project is also put under tracking.
                if (ChangeTracker.OriginalValues.ContainsKey("TklProject")
                    && ChangeTracker.OriginalValues["TklProject"] == TklProject)
                {
                    ChangeTracker.OriginalValues.Remove("TklProject");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TklProject", previousValue);
                }
                if (TklProject != null && !TklProject.ChangeTracker.ChangeTrackingEnabled)
                {
                    TklProject.StartTracking();
                }
            }
        }

        #endregion

    }
}
