/*
 * Holds the on-board journal settings as bindable properties, each tagged with an Adjustment key
 * under the "BortJournalAdjustmentInfo" group. Every setter stores the value and then raises
 * PropertyChanged with the property's own name, so bound views and listeners see each write.
 * FollowTypeReal is not stored: it is rebuilt from FollowTypeXaml by matching enum member names.
 */
using System;
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Adjustment("BortJournalAdjustmentInfo", AdjustmentType.AdjustmentModelInfo)]
    public class BortJournalAdjustmentModel : INotifyPropertyChanged 
    {
        private double magneticDeclination;
        /// <summary>
        /// Starts as true, while the other fields start at their zero or first-enum defaults until
        /// something assigns them.
        /// </summary>
        private bool setMagneticDeclination = true;
        private double landHeight;
        private double radiusToNextRoutePointSearch;
        private int anglePointCapture;
        private int delayTimeToChangeNextRoutePoint;
        private FollowTypeToXaml followTypeXaml;

        public const string CONSTAdjustmentNotification = "BortJournalAdjustment";
        public event PropertyChangedEventHandler PropertyChanged;
        
        [Adjustment("MagneticDeclination")]
        public double MagneticDeclination
        {
            get { return magneticDeclination; }
            set
            {
                magneticDeclination = value;
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                OnPropertyChanged(nameof(MagneticDeclination));
            }
        }

        [Adjustment("SetMagneticDeclination")]
        public bool SetMagneticDeclination
        {
            get { return setMagneticDeclination; }
            set
            {
                setMagneticDeclination = value;
                OnPropertyChanged(nameof(SetMagneticDeclination));
            }
        }

        [Adjustment("LandHeight")]
        public double LandHeight
        {
            get { return landHeight; }
            set
            {
                landHeight = value;
                OnPropertyChanged(nameof(LandHeight));
            }
        }

        [Adjustment("AnglePointCapture")]
        public int AnglePointCapture
        {
            get { return anglePointCapture; }
            set
            {
                anglePointCapture = value;
                OnPropertyChanged(nameof(AnglePointCapture));
            }
        }

        [Adjustment("DelayTimeToChangeNextRoutePoint")]
        public int DelayTimeToChangeNextRoutePoint
        {
            get { return delayTimeToChangeNextRoutePoint; }
            set
            {
                delayTimeToChangeNextRoutePoint = value;
                OnPropertyChanged(nameof(DelayTimeToChangeNextRoutePoint));
            }
        }

        [Adjustment("RadiusToNextRoutePointSearch")]
        public double RadiusToNextRoutePointSearch
        {
            get { return radiusToNextRoutePointSearch; }
            set
            {
                radiusToNextRoutePointSearch = value;
                OnPropertyChanged(nameof(RadiusToNextRoutePointSearch));
            }
        }

        [Adjustment("FollowTypeXaml")]
        public FollowTypeToXaml FollowTypeXaml
        {
            get { return followTypeXaml; }
            set
            {
                followTypeXaml = value;
                OnPropertyChanged(nameof(FollowTypeXaml));
            }
        }

        public FollowType FollowTypeReal
        {
            // Computed on each read: the FollowTypeXaml member name is looked up in FollowType
            // ignoring case, so a member named "Route" maps to "route" or "ROUTE". Enum.Parse
            // throws ArgumentException if FollowType has no member with that name.
            get { return (FollowType) Enum.Parse(typeof(FollowType), FollowTypeXaml.ToString(),true); }
        }

        public BortJournalAdjustmentModel()
        {
            
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
