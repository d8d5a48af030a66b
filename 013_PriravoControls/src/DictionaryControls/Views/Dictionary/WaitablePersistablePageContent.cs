using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.GenUI.Controls;
using Torsalin.UI.WPF.Controls;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using System.Windows.Controls;
using System.Windows;

namespace Priravo.Controls.DictionaryControls.Views.Dictionary
{
    /// <summary>
    /// Контрол, имеющий ориентированную на сохраниение анимацию ожидания и поддерживающий асинхронный метод Save.
    /// </summary>
    public class WaitablePersistablePageContent : PersistablePageContent
    {
        /// <summary>
        /// Контрол ожидания асинхронной операции.
        /// </summary>
        public WaitControl WaitControl { get; set; }

        /// <summary>
        /// Выполнить функцию сохранения асинхронно в фоне.
        /// Вместо передачи результата в параметр через внешнюю ссылку.
        /// Подразумевается, что все внешее сохраняемое состояние разрвано из-под ownership интерфейса IPersistable,
        ///  и хранится где-то отдельно, на случай, если контрол будет закрыт до завершения асинхронного сохранения.
        /// Крайне не рекомендуется доступ к разделяемому состоянию в параллельных потоках без использования Dispatcher.Invoke!
        /// </summary>
        /// <returns>Информацию об успешности отправки команды сохранения.</returns>
        public override bool Save()
        {
            // Checked before anything is queued, so a missing indicator fails at once on the
            // calling thread instead of inside the worker.
            if (WaitControl == null) throw new InvalidOperationException("Сначала надо указать WaitControl");
            //Показываем пользователю анимацию процесса...
            WaitControl.Visibility = Visibility.Visible;
            //...и сохраняем документ.
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(Object a)
            {
                // Runs on a thread-pool thread; AsyncSave overrides must not touch UI or shared
                // state without going through the Dispatcher.
                try
                {
                    // A false result or a thrown exception leaves the page dirty, since IsDirty is
                    // only cleared when AsyncSave returns true.
                    this.IsDirty = !AsyncSave();
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed here, so the caller of Save never sees
                    // a failed save.
                    RC.Get<ILog>().Error(ex, true);
                }
                // Hiding the indicator is marshalled to the UI thread and runs whether AsyncSave
                // succeeded or threw.
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    WaitControl.Visibility = Visibility.Hidden;
                }));
            }));
            // True only means the save was queued; the real outcome arrives later through IsDirty.
            return true;
        }

        /// <summary>
        /// Внутренний метод, выполняемый в фоне из <see cref="Save"/>.
        /// Переопределяйте его вместо Save.
        /// </summary>
        /// <returns>Успешно ли выполнено сохранение?</returns>
        protected virtual bool AsyncSave()
        {
            // Default does nothing and reports success, so a page that does not override it simply
            // becomes clean.
            return true;
        }
    }
}
