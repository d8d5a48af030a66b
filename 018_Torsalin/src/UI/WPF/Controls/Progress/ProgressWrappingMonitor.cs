/*
 * Keeps a list of progress-tracked tasks and passes their lifecycle on to listeners through
 * events. AddTask subscribes to each task's ChangeProgress. On a change, a task whose Progress
 * reads 100 or more gets its finish time stamped, and then a sweep removes every task that
 * finished more than five seconds earlier, raising OnRemovedTask for each one. Messages and blinks
 * are not stored, only forwarded as events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torsalin.Common.Querying.Progress;

namespace Torsalin.UI.WPF.Controls.Progress
{
    public sealed class ProgressWrappingMonitor : IProgressWrappingMonitor
    {
        private readonly List<IProgressWrapping> _taskList = new List<IProgressWrapping>();

        #region IProgressWrappingMonitor Members

        public event EventHandler<TasksChangeEventArgs> OnAddedTask;
        public event EventHandler<TasksChangeEventArgs> OnRemovedTask;
        public event EventHandler<TasksChangeEventArgs> OnBlinkedTask;
        public event EventHandler<TasksChangeEventArgs> OnShowedMessage;

        public void AddTask(IProgressWrapping progressWrapping)
        {
            _taskList.Add(progressWrapping);
            // This handler drives the finish stamping and the removal sweep, so tasks leave the
            // list only through progress changes or explicit RemoveTask calls.
            progressWrapping.ChangeProgress += OnChangeProgress;
            if (OnAddedTask != null)
                OnAddedTask(this, new TasksChangeEventArgs(progressWrapping));
        }

        public void RemoveTask(IProgressWrapping progressWrapping)
        {
            DateTime now = DateTime.Now;
            // Sweeps the whole list by finish time. A task finished at time t is dropped only by a
            // sweep that runs after t + 5 s, whether from an explicit call or from any task's next
            // progress change. ToList takes a snapshot of the matches, so removing from _taskList
            // inside the loop does not break enumeration.
            foreach (
                IProgressWrapping prog in
                    _taskList.Where(
                        it =>
                            it.DateFinished != new DateTime() &&
                            now.Subtract(it.DateFinished) > TimeSpan.FromSeconds(5))
                        .ToList())
            {
                _taskList.Remove(prog);
                if (OnRemovedTask != null)
                    OnRemovedTask(this, new TasksChangeEventArgs(prog));
            }
        }

        public IList<IProgressWrapping> GetAllTasks()
        {
            // Returns the live list, not a copy, so callers see later additions and removals.
            return _taskList;
        }

        public void CancelTask(string name)
        {
            // Every task with that name is marked, and no event is raised. For a
            // CommonProgresWrapping, setting IsCanceled makes Progress read 0.
            foreach (IProgressWrapping task in _taskList.Where(x => x.Name == name))
            {
                task.IsCanceled = true;
                task.IsProgressing = false;
                task.IsCancelling = false;
            }
        }

        public void ShowMessage(string message)
        {
            ShowMessage(message, false);
        }

        public void ShowMessage(string message, bool isCritical)
        {
            if (OnShowedMessage != null)
                OnShowedMessage(this, new TasksChangeEventArgs(null, message, isCritical));
        }

        public void ShowMessage(IProgressWrapping progressWrapping, string textMessage)
        {
            ShowMessage(progressWrapping, textMessage, false);
        }

        public void ShowMessage(IProgressWrapping progressWrapping, string textMessage, bool isCritical)
        {
            if (OnShowedMessage != null)
                OnShowedMessage(this, new TasksChangeEventArgs(progressWrapping, textMessage, isCritical));
        }

        public void ShowMessageBox(string textMessage)
        {
            MessageBox.Show(textMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void BlinkTask(IProgressWrapping progressWrapping)
        {
            if (OnBlinkedTask != null)
                OnBlinkedTask(this, new TasksChangeEventArgs(progressWrapping));
        }

        #endregion

        private void OnChangeProgress(object sender, EventArgs e)
        {
            var progressWrapping = sender as IProgressWrapping;
            if (progressWrapping == null)
                return;
            // The default-date check stamps DateFinished only once, so later changes keep the
            // first finish time.
            if (progressWrapping.Progress >= 100 && progressWrapping.DateFinished == new DateTime())
                progressWrapping.DateFinished = DateTime.Now;
            RemoveTask(progressWrapping);
        }
    }
}
