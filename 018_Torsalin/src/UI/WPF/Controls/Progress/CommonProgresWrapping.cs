/*
 * Holds the state of one tracked operation: start and finish times, flags for progressing,
 * cancelling and cancellation, and a sub-text for display. Setting Progress to a new value raises
 * ChangeProgress, which is how a monitor learns of changes. Reading Progress reports 0 until
 * DateStart is set, and also while the task is cancelled or cancelling.
 */
using System;
using Torsalin.Common.Querying.Progress;

namespace Torsalin.UI.WPF.Controls.Progress
{
    /// <summary>
    /// Реализация IProgressWrapping
    /// </summary>
    public class CommonProgresWrapping : IProgressWrapping
    {
        public CommonProgresWrapping(string name, string friendlyName)
        {
            Name = name;
            FriendlyName = friendlyName;
        }

        #region IProgressWrapping Members

        private int _progress;

        public event EventHandler ChangeProgress;
        public DateTime DateStart { get; set; }
        public DateTime DateFinished { get; set; }
        public string Name { get; private set; }
        public string FriendlyName { get; private set; }

        public int Progress
        {
            get
            {
                // A DateStart left at default(DateTime) means the task has not started. For
                // example, after Progress = 50 with no DateStart, the getter still returns 0.
                if (DateStart == new DateTime() || IsCanceled || IsCancelling)
                    return 0;
                else if (DateStart != new DateTime())
                    return _progress;
                else
                    return 100;
            }
            set
            {
                // Only a real change raises the event, so setting the same value twice notifies
                // once.
                if (_progress != value)
                {
                    _progress = value;
                    if (ChangeProgress != null)
                        ChangeProgress(this, new EventArgs());
                }
            }
        }

        public bool IsProgressing { get; set; }
        public bool IsCancelling { get; set; }

        public virtual void Cancel()
        {
        }

        public bool NotifyWhenStarted { get; set; }
        public string SubText { get; set; }
        public bool IsCriticalSubText { get; set; }
        public bool IsProgressingVisible { get; set; }
        public bool IsCanceled { get; set; }

        #endregion
    }
}
