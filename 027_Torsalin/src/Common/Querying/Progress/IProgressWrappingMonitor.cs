/*
 * Keeps the list of progress tasks and reports changes to it through events carrying
 * TasksChangeEventArgs. AddTask, RemoveTask, ShowMessage and BlinkTask have matching OnAddedTask,
 * OnRemovedTask, OnShowedMessage and OnBlinkedTask events; ShowMessageBox has none. CancelTask
 * finds its task by name, while the other task methods take the IProgressWrapping itself.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Common.Querying.Progress
{
    public interface IProgressWrappingMonitor
    {
        void AddTask(IProgressWrapping progressWrapping);

        void RemoveTask(IProgressWrapping progressWrapping);

        IList<IProgressWrapping> GetAllTasks();

        void CancelTask(string name);

        event EventHandler<TasksChangeEventArgs> OnAddedTask;

        event EventHandler<TasksChangeEventArgs> OnRemovedTask;

        void ShowMessage(string message);
        void ShowMessage(string message, bool isCritical);
        void ShowMessage(IProgressWrapping progressWrapping, string message);
        /// <summary>
        /// Calls that leave out isCritical bind to the overload above, because C# prefers a
        /// candidate that needs no default arguments.
        /// </summary>
        void ShowMessage(IProgressWrapping progressWrapping, string message, bool isCritical = true);

        void ShowMessageBox(string message);

        event EventHandler<TasksChangeEventArgs> OnShowedMessage;


        void BlinkTask(IProgressWrapping progressWrapping);

        event EventHandler<TasksChangeEventArgs> OnBlinkedTask;
    }
}
