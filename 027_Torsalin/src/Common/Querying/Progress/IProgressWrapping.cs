using System;

namespace Torsalin.Common.Querying.Progress
{
    /// <summary>
    /// Progress state of one long-running task, as shown to the user.
    /// </summary>
    public interface IProgressWrapping
    {
        /// <summary>
        /// Событие, которое возбуждается, когда выполненеи процесса изменилось
        /// </summary>
        event EventHandler ChangeProgress;

        /// <summary>
        /// Name identifies the task, for example in CancelTask; FriendlyName is the text for
        /// display.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Set when the task starts and when it finishes.
        /// </summary>
        DateTime DateStart { get; set; }
        DateTime DateFinished { get; set; }

        /// <summary>
        /// Text shown to the user for this task.
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// Выполнение процесса
        /// </summary>
        int Progress { get; set; }

        /// <summary>
        /// Процесс выполняется
        /// </summary>
        bool IsProgressing { get; set; }

        /// <summary>
        /// Процесс отменяется
        /// </summary>
        bool IsCancelling { get; set; }

        /// <summary>
        /// Операция отменена
        /// </summary>
        bool IsCanceled { get; set; }

        /// <summary>
        /// Отменить процесс
        /// </summary>
        void Cancel();

        /// <summary>
        /// Нужно ли показывать без старта?
        /// </summary>
        bool NotifyWhenStarted { get; }

        /// <summary>
        /// Остання підписка до процесса
        /// </summary>
        string SubText { get; set; }

        /// <summary>
        /// Визначає чи необхідно приховувати прогрес бар:
        /// true - приховувати,false - ні 
        /// </summary>
        bool IsCriticalSubText { get; set; }

        /// <summary>
        /// Видимість ProgressBar
        /// </summary>
        bool IsProgressingVisible { get; set; }
    }
}
