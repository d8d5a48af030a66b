using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Pstate set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Pstate : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal kod { get { return _kod; } set { if (_kod != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "kod"); _kod = value; OnPropertyChanged("kod"); } } }
        private decimal _kod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public string short_name { get { return _short_name; } set { if (_short_name != value) { _short_name = value; OnPropertyChanged("short_name"); } } }
        private string _short_name;

        [DataMember]
        public string sokr3 { get { return _sokr3; } set { if (_sokr3 != value) { _sokr3 = value; OnPropertyChanged("sokr3"); } } }
        private string _sokr3;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set
            {
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) ClearNavigationProperties();
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        protected virtual void ClearNavigationProperties()
        {
        }

        #endregion

        /// <summary>
        /// Full and short text of the state, under the names the client's view models read.
        /// </summary>
        public string cOpiWork { get { return name; } }
        public string cVydOtch { get { return short_name; } }
    }
}
