/*
 * Keeps the map display settings, gives them defaults in the constructor and raises
 * PropertyChanged whenever a setting is assigned. Clone produces an independent copy: it detaches
 * the copy from the original's listeners and gives it a separate table of stored objects, so later
 * edits to either object leave the other unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Collections;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Adjustment("GisAdjustmentInfo", AdjustmentType.Private)]
    public sealed class GisAdjustmentInfo : System.ICloneable, INotifyPropertyChanged
    {
        private int _maxVectorMapCount;
        private bool _drawLineToFollowPoint;
        private bool _showStoredObjectsOnStart;
        private bool _zoomButtonIsRepeat;
        private int _radiusToSearchObjectsOnMap;

        /// <summary>
        /// This text differs from the class attribute name GisAdjustmentInfo.
        /// </summary>
        public const string CONSTAdjustmentNotification = "GisAdjustment";

        private SerializableDictionary<string, string> _storedObjectsToShowOnMap2;

        #region PUBLIC

        [Adjustment("MaxVectorMapCount")]
        public int MaxVectorMapCount { get => _maxVectorMapCount; set { _maxVectorMapCount = value; OnPropertyChanged(nameof(MaxVectorMapCount)); } }
        [Adjustment("DrawLineToFollowPoint")]
        public bool DrawLineToFollowPoint { get => _drawLineToFollowPoint; set { _drawLineToFollowPoint = value; OnPropertyChanged(nameof(DrawLineToFollowPoint)); } }
        [Adjustment("ShowStoredObjectsOnStart")]
        public bool ShowStoredObjectsOnStart { get => _showStoredObjectsOnStart; set { _showStoredObjectsOnStart = value; OnPropertyChanged(nameof(ShowStoredObjectsOnStart)); } }
        [Adjustment("ZoomButtonIsRepeat")]
        public bool ZoomButtonIsRepeat { get => _zoomButtonIsRepeat; set { _zoomButtonIsRepeat = value; OnPropertyChanged(nameof(ZoomButtonIsRepeat)); } }
        [Adjustment("RadiusToSearchObjectsOnMap")]
        public int RadiusToSearchObjectsOnMap { get => _radiusToSearchObjectsOnMap; set { _radiusToSearchObjectsOnMap = value; OnPropertyChanged(nameof(RadiusToSearchObjectsOnMap)); } }

        /// <summary>
        /// Outside code can read the table and change its entries but cannot replace it; the
        /// constructor leaves it null.
        /// </summary>
        [Adjustment("StoredObjectsToShowOnMap2")]
        public SerializableDictionary<string, string> StoredObjectsToShowOnMap2 { get => _storedObjectsToShowOnMap2; private set { _storedObjectsToShowOnMap2 = value; OnPropertyChanged(nameof(StoredObjectsToShowOnMap2)); } }

        #endregion
        /// <summary>
        /// Not a stored setting: it has no Adjustment attribute and runs the detection again on
        /// every read.
        /// </summary>
        public bool IsMobile => Torsalin.Common.MobileDetector.DetectMobile();
        /// <summary>
        /// Defaults used until the saved settings are filled in.
        /// </summary>
        public GisAdjustmentInfo()
        {
            // No one can have subscribed yet, so these assignments raise PropertyChanged with no
            // listeners.
            MaxVectorMapCount = 13;
            ShowStoredObjectsOnStart = false;
            ZoomButtonIsRepeat = false;
            RadiusToSearchObjectsOnMap = 15;
            DrawLineToFollowPoint = false;
        }

#region IClonable members

        public object Clone()
        {
            // A copy with its own table of stored objects.
            var copy = (GisAdjustmentInfo)MemberwiseClone();
            // MemberwiseClone also copies the event's delegate, so without this the copy would
            // notify the original's subscribers.
            copy.PropertyChanged = null;
            if (_storedObjectsToShowOnMap2 != null)
            {
                // Copied entry by entry, because a shared reference would let changes made through
                // the copy show up in the original. A null table stays null in the copy.
                copy._storedObjectsToShowOnMap2 = new SerializableDictionary<string, string>();
                foreach (var pair in _storedObjectsToShowOnMap2)
                    copy._storedObjectsToShowOnMap2.Add(pair.Key, pair.Value);
            }
            return copy;
        }

    #endregion

    #region INotification members

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    public void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
}
