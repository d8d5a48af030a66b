/*
 * Holds three adjustment values, a last project id, a report folder and a style flag, each tagged
 * with an Adjustment attribute under its own property name. The two string setters raise
 * PropertyChanged so subscribers learn of each change; the flag does not notify anyone.
 */
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Adjustment(nameof(TklAdjustmentModel), AdjustmentType.User)]
    public class TklAdjustmentModel : INotifyPropertyChanged
    {
        private string lastTklProjectId;
        private string reportFolder;

        public const string CONSTTklAdjustmentNotification = nameof(CONSTTklAdjustmentNotification);

        [Adjustment(nameof(LastTklProjectId))]
        public string LastTklProjectId
        {
            get => this.lastTklProjectId;
            set
            {
                this.lastTklProjectId = value;
                // Raised on every assignment, even when the new value equals the old one, because
                // the setter makes no comparison.
                this.RaisePropertyChanged(nameof(LastTklProjectId));
            }
        }

        [Adjustment(nameof(ReportFolder))]
        public string ReportFolder
        {
            get => this.reportFolder;
            set
            {
                this.reportFolder = value;
                this.RaisePropertyChanged(nameof(ReportFolder));
            }
        }

        /// <summary>
        /// Starts as true on a new instance; as an auto-property, setting it notifies no
        /// subscriber.
        /// </summary>
        [Adjustment(nameof(StyleOneTimeSet))]
        public bool StyleOneTimeSet { get; set; } = true;

        #region INotifyPropertyChanged implementation

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
