using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    #region Entities
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.GisReportRate))]
    public class GisData : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public string GisDataId
        {
            get
            {
                return _gisDataId;
            }
            set
            {
                if (_gisDataId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "GisDataId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _gisDataId = value;
                    OnPropertyChanged("GisDataId");
                }
            }
        }
        private string _gisDataId;
    
        [DataMemberAttribute()]
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (_code != value)
                {
                    _code = value;
                    OnPropertyChanged("Code");
                }
            }
        }
        private string _code;
    
        [DataMemberAttribute()]
        public decimal Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        private decimal _value;
    
        [DataMemberAttribute()]
        public string GisReportRateId
        {
            get
            {
                return _gisReportRateId;
            }
            set
            {
                if (_gisReportRateId != value)
                {
                    ChangeTracker.RecordOriginalValue("GisReportRateId", _gisReportRateId);
                    if (!IsDeserializing)
                    {
                        if (this.GisReportRate != null && this.GisReportRate.GisReportRateId != value)
                        {
                            this.GisReportRate = null;
                        }
                    }
                    _gisReportRateId = value;
                    OnPropertyChanged("GisReportRateId");
                }
            }
        }
        private string _gisReportRateId;

        #endregion

        #region Navigation Properties
    
        [DataMemberAttribute()]
        public Data.GalnoLin.Model.Old.GisReportRate GisReportRate
        {
            get
            {
                return _gisReportRate;
            }
            set
            {
                if (!ReferenceEquals(_gisReportRate, value))
                {
                    var previousValue = _gisReportRate;
                    _gisReportRate = value;
                    FixupGisReportRate(previousValue);
                    OnNavigationPropertyChanged("GisReportRate");
                }
            }
        }
        private Data.GalnoLin.Model.Old.GisReportRate _gisReportRate;

        #endregion
        #region ChangeTracking
    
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
        [DataMemberAttribute()]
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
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
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            this.GisReportRate = null;
        }
    
        private void FixupGisReportRate(Data.GalnoLin.Model.Old.GisReportRate previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.GisData.Contains(this))
            {
                previousValue.GisData.Remove(this);
            }
    
            if (GisReportRate != null)
            {
                if (!GisReportRate.GisData.Contains(this))
                {
                    GisReportRate.GisData.Add(this);
                }
                GisReportRateId = GisReportRate.GisReportRateId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("GisReportRate")
                    && (ChangeTracker.OriginalValues["GisReportRate"] == GisReportRate))
                {
                    ChangeTracker.OriginalValues.Remove("GisReportRate");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("GisReportRate", previousValue);
                }
                if (GisReportRate != null && !GisReportRate.ChangeTracker.ChangeTrackingEnabled)
                {
                    GisReportRate.StartTracking();
                }
            }
        }

        #endregion
    }
    #endregion
    
}
