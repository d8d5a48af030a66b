using System.ComponentModel;

namespace Torsalin.Common.Querying.Progress
{
    using System;

    /// <summary>
    /// The standart IProgressWrapping implementation
    /// </summary>
    /// <seealso cref="Torsalin.Common.Querying.IProgressWrapping" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class StandartProgresWrapping : IProgressWrapping, INotifyPropertyChanged
    {
        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// The friendly name
        /// </summary>
        private string friendlyName;

        /// <summary>
        /// The is progressing
        /// </summary>
        private bool isProgressing;

        /// <summary>
        /// The is cancelling
        /// </summary>
        private bool isCancelling;

        /// <summary>
        /// The is canceled
        /// </summary>
        private bool isCanceled;

        /// <summary>
        /// The is progressing visible
        /// </summary>
        private bool isProgressingVisible;

        /// <summary>
        /// The sub text
        /// </summary>
        private string subText;

        /// <summary>
        /// The is critical sub text
        /// </summary>
        private bool isCriticalSubText;

        /// <summary>
        /// The change progress
        /// </summary>
        private EventHandler changeProgress;

        /// <summary>
        /// The progress task listener
        /// </summary>
        private IProgressTaskListener progressTaskListener;

        /// <summary>
        /// The progress
        /// </summary>
        private int progress;

        /// <summary>
        /// The date start
        /// </summary>
        private DateTime dateStart;

        /// <summary>
        /// The date finished
        /// </summary>
        private DateTime dateFinished;

        /// <summary>
        /// The notify when started
        /// </summary>
        private bool notifyWhenStarted;

        /// <summary>
        /// The use custom progress task reciver
        /// </summary>
        private bool useCustomProgressTaskReciver;

        /// <summary>
        /// The property changed event handler
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return this.name; }

            set
            {
                this.name = value;
                this.NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>
        /// The friendly name.
        /// </value>
        public string FriendlyName
        {
            get { return this.friendlyName; }

            set
            {
                this.friendlyName = value;
                this.NotifyPropertyChanged("FriendlyName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is progressing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is progressing; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgressing
        {
            get { return this.isProgressing; }

            set
            {
                // The value is applied and notified only when it differs. IsProgressingVisible is
                // set to the same value first, so its notification is raised before the one for
                // IsProgressing.
                if (this.isProgressing != value)
                {
                    this.isProgressing = value;
                    // IsProgressingVisible has its own public setter, so it can still differ from
                    // IsProgressing if it is set directly.
                    IsProgressingVisible = value;
                    this.NotifyPropertyChanged("IsProgressing");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancelling.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cancelling; otherwise, <c>false</c>.
        /// </value>
        public bool IsCancelling
        {
            get { return this.isCancelling; }

            set
            {
                // Unlike IsProgressing and Progress, this setter notifies even when the value is
                // unchanged.
                this.isCancelling = value;
                this.NotifyPropertyChanged("IsCancelling");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is canceled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is canceled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCanceled
        {
            get { return this.isCanceled; }

            set
            {
                this.isCanceled = value;
                this.NotifyPropertyChanged("IsCanceled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating  whether this wrapping listening by custom wrapping
        /// </summary>
        public bool UseCustomProgressTaskReciver
        {
            // This value is only stored and notified, and nothing in this class reads it.
            get { return this.useCustomProgressTaskReciver; }

            set
            {
                this.useCustomProgressTaskReciver = value;
                this.NotifyPropertyChanged("UseCustomProgressTaskReciver");
            }
        }

        /// <summary>
        /// Gets or sets the sub text.
        /// </summary>
        /// <value>
        /// The sub text.
        /// </value>
        public string SubText
        {
            get { return this.subText; }

            set
            {
                this.subText = value;
                this.NotifyPropertyChanged("SubText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sub text is critical.
        /// </summary>
        /// <value>
        /// <c>true</c> if the sub text is critical; otherwise, <c>false</c>.
        /// </value>
        public bool IsCriticalSubText
        {
            get { return this.isCriticalSubText; }

            set
            {
                this.isCriticalSubText = value;
                this.NotifyPropertyChanged("IsCriticalSubText");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandartProgresWrapping" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="progressTaskListener">The progress task listener.</param>
        public StandartProgresWrapping(string name, string friendlyName, int progress, IProgressTaskListener progressTaskListener)
        {
            // The listener must be set before Cancel is called, since Cancel forwards the request
            // through it.
            this.progressTaskListener = progressTaskListener;
            this.Name = name;
            // Progress is written to the field directly, so construction raises neither a Progress
            // notification nor ChangeProgress.
            this.progress = progress;
            this.FriendlyName = friendlyName;
        }

        /// <summary>
        /// Occurs when [change progress].
        /// </summary>
        public event EventHandler ChangeProgress
        {
            // This is a lock-free add. If another thread replaced the delegate between the read
            // and the CompareExchange, the loop retries with the newer value, so concurrent
            // subscriptions are not lost.
            add
            {
                EventHandler eventHandler;

                EventHandler initial = changeProgress;

                do
                {
                    eventHandler = initial;
                    initial = System.Threading.Interlocked.CompareExchange(ref changeProgress, (EventHandler)System.Delegate.Combine(eventHandler, value), eventHandler);
                }
                while ((object)initial != (object)eventHandler);
            }
            // The remove works like add: it retries until Delegate.Remove is applied to the
            // delegate that is current at that moment.
            remove
            {
                EventHandler eventHandler;

                EventHandler initial = this.changeProgress;

                do
                {
                    eventHandler = initial;
                    initial = System.Threading.Interlocked.CompareExchange(ref changeProgress, (EventHandler)System.Delegate.Remove(eventHandler, value), eventHandler);
                }
                while ((object)initial != (object)eventHandler);
            }
        }

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        /// <value>
        /// The progress.
        /// </value>
        public int Progress
        {
            get
            {
                return this.progress;
            }

            set
            {
                // Setting the same value twice raises events only once. For example, setting 40
                // and then 40 again notifies once.
                if (this.progress != value)
                {
                    this.progress = value;
                    // PropertyChanged for Progress is raised before ChangeProgress, and both run
                    // synchronously on the setter's thread.
                    this.NotifyPropertyChanged("Progress");

                    // ChangeProgress is raised only when at least one handler is attached, and it
                    // carries empty event arguments.
                    if (changeProgress != null)
                    {
                        this.changeProgress(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            // IsCancelling is raised before the request goes out, so the pending state shows at
            // once. The listener clears it when the task reports Canceled or Finished.
            this.IsCancelling = true;
            this.progressTaskListener.CancelTask(this.Name);
        }

        /// <summary>
        /// Gets or sets the date start.
        /// </summary>
        /// <value>
        /// The date start.
        /// </value>
        public DateTime DateStart
        {
            get { return this.dateStart; }

            // DateStart and DateFinished raise no change notification, so bound views do not
            // refresh when they change.
            set { this.dateStart = value; }
        }

        /// <summary>
        /// Gets or sets the date finished.
        /// </summary>
        /// <value>
        /// The date finished.
        /// </value>
        public DateTime DateFinished
        {
            get { return this.dateFinished; }

            set { this.dateFinished = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [notify when started].
        /// </summary>
        /// <value>
        /// <c>true</c> if [notify when started]; otherwise, <c>false</c>.
        /// </value>
        public bool NotifyWhenStarted
        {
            get
            {
                return this.notifyWhenStarted;
            }

            set
            {
                this.notifyWhenStarted = value;
                this.NotifyPropertyChanged("NotifyWhenStarted");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is progressing visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is progressing visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgressingVisible
        {
            get
            {
                return this.isProgressingVisible;
            }

            set
            {
                this.isProgressingVisible = value;
                this.NotifyPropertyChanged("IsProgressingVisible");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The add and remove accessors use the same compare-and-retry pattern as
            // ChangeProgress, so concurrent subscription changes are not lost.
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler;

                PropertyChangedEventHandler initial = this.propertyChanged;

                do
                {
                    propertyChangedEventHandler = initial;
                    initial = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler)System.Delegate.Combine(propertyChangedEventHandler, value), propertyChangedEventHandler);
                }
                while ((object)initial != (object)propertyChangedEventHandler);
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler;

                PropertyChangedEventHandler initial = this.propertyChanged;

                do
                {
                    propertyChangedEventHandler = initial;
                    initial = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler)System.Delegate.Remove(propertyChangedEventHandler, value), propertyChangedEventHandler);
                }
                while ((object)initial != (object)propertyChangedEventHandler);
            }
        }

        /// <summary>
        /// Notifies subscribers that a property has been updated.
        /// </summary>
        /// <param name="strPropertyName">Name of the string property.</param>
        private void NotifyPropertyChanged(string strPropertyName)
        {
            // With no subscribers nothing is raised. Otherwise the handlers run synchronously on
            // the thread that called the setter.
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
    }
}
