/*
 * Event data carrying an optional progress task, a text message and a critical flag. Each
 * constructor sets only some of these and leaves the rest at their defaults.
 */
namespace Torsalin.Common.Querying.Progress
{
    using System;

    public class TasksChangeEventArgs : EventArgs
    {
        private IProgressWrapping task;
        private string textMessage;
        private bool isCritical;

        public TasksChangeEventArgs(IProgressWrapping task)
        {
            this.Task = task;
        }

        /// <summary>
        /// When only a string is passed, C# overload resolution picks this constructor over the one
        /// with the optional flag, so new TasksChangeEventArgs("x") leaves IsCritical false.
        /// </summary>
        public TasksChangeEventArgs(string text)
        {
            this.TextMessage = text;
        }

        public TasksChangeEventArgs(string text, bool isCritical=true)
        {
            this.TextMessage = text;
            this.IsCritical = isCritical;
        }

        /// <summary>
        /// A call with a task and a text binds here in the same way, so IsCritical is false rather
        /// than the optional true.
        /// </summary>
        public TasksChangeEventArgs(IProgressWrapping showMessageTask, string text)
        {
            this.Task = showMessageTask;
            this.TextMessage = text;
        }

        public TasksChangeEventArgs(IProgressWrapping showMessageTask, string text, bool isCritical=true)
        {
            this.Task = showMessageTask;
            this.TextMessage = text;
            this.IsCritical = isCritical;
        }

        public IProgressWrapping Task
        {
            get
            {
                return this.task;
            }
            // The setter is private, so only the constructors set the task, while TextMessage and
            // IsCritical stay writable.
            private set
            {
                this.task = value;
            }
        }

        public string TextMessage
        {
            get
            {
                return this.textMessage;
            }
            set
            {
                this.textMessage = value;
            }
        }

        public bool IsCritical
        {
            get
            {
                return this.isCritical;
            }
            set
            {
                this.isCritical = value;
            }
        }
    }
}
