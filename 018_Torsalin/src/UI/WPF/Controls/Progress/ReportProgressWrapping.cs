/*
 * Tracks one long-running operation for display: it holds a name, start and finish times, a
 * sub-text, several visibility and state flags, and an integer progress value. Only the Progress
 * setter raises notifications. It fires ChangeProgress for plain event listeners and then
 * PropertyChanged so WPF bindings refresh. Every other property changes without notice, so a bound
 * view will not see later changes to those properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Torsalin.Common.Querying.Progress;

namespace Torsalin.UI.WPF.Controls.Progress
{
    public class ReportProgressWrapping : IProgressWrapping, INotifyPropertyChanged
    {
        private Action<string> cancelMethod;
        private bool isCancelling;

        /// <summary>
        /// Both dates start equal to DateTime.MinValue, so a date that was never set can be
        /// recognised by comparing it with that value.
        /// </summary>
        private DateTime dateStart = new DateTime(1, 1, 1, 0, 0, 0);
        private DateTime dateFinished = new DateTime(1, 1, 1, 0, 0, 0);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReportProgressWrapping(string uniqName, string friendlyName, Action<string> cancelMethod, bool isCancelling = false)
        {
        }

        public DateTime DateStart
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return dateStart; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { dateStart = value; }
        }

        public DateTime DateFinished
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return dateFinished; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { dateFinished = value; }
        }

        public event EventHandler ChangeProgress;

        public string Name { get; set; }

        public string FriendlyName { get; private set; }

        private int progress;
        /// <summary>
        /// The setter stores any int without a range check or an equality test, so assigning the
        /// same value twice, say 40 and then 40 again, still raises both events each time.
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                ChangeProgress?.Invoke(this, EventArgs.Empty);
                NotifyPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// These flags start true, while IsCanceled starts false.
        /// </summary>
        public bool IsProgressing { get; set; } = true;

        public bool IsCancelling { get; set; } = true;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Cancel()
        {
            
        }

        public bool NotifyWhenStarted { get; } = true;

        public string SubText { get; set; }

        public bool IsCriticalSubText { get; set; } = true;

        public bool IsProgressingVisible { get; set; } = true;

        public bool IsCanceled { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers nothing is raised. The name passed must match the property name
        /// exactly, or bindings to that property will not refresh.
        /// </summary>
        private void NotifyPropertyChanged(string strPropertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(strPropertyName);

                this.PropertyChanged(this, e);
            }
        }
    }
}
