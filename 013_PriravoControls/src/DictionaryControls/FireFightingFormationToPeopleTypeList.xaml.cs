namespace Priravo.Controls.DictionaryControls
{
    using Priravo.Controls.DictionaryControls.ViewModels;
    using Torsalin.Common;
    using Torsalin.Common.Notification;
    using Torsalin.GenUI.Controls;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.ReferenceCollector;
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Логика взаимодействия с окном "Список связей ЛПФ с типами команд".
    /// </summary>
    public partial class FireFightingFormationToPeopleTypeList
    {
        /// <summary>
        /// ViewModel.
        /// </summary>
        private FireFightingFormationToPeopleTypeListViewModel viewModel;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FireFightingFormationToPeopleTypeList"/>.
        /// </summary>
        public FireFightingFormationToPeopleTypeList()
        {
            InitializeComponent();

            // The view model comes from the page resources, so it exists before any binding and
            // the same instance serves the grid's DataContext.
            viewModel = FindResource("viewModel") as FireFightingFormationToPeopleTypeListViewModel;
            viewModel.ChangeIsDirty = ChangeIsDirty;
        }

        /// <summary>
        /// Сохранить.
        /// </summary>
        /// <returns>Признак успешности сохранения.</returns>
        public override bool Save()
        {
            // The view model saves first; the base save runs only if that succeeds, and a failure
            // there returns false without calling it.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        /// <summary>
        /// Обработчик DoubleClick CellItem'a в таблице.
        /// </summary>
        /// <param name="sender">DataGridControlItem.</param>
        /// <param name="e">EventArgs.</param>
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Изменить IsDirty.
        /// </summary>
        /// <param name="value">Значение.</param>
        private void ChangeIsDirty(bool value)
        {
            try
            {
                // The flag is set before the monitor is notified, so subscribers reading IsDirty
                // during EntitySave see the new value.
                IsDirty = value;
                var monitor = RC.Get<IEntityMonitor>();

                if (monitor != null)
                {
                    monitor.Notify<IPersistable>(EntityMonitorEvent.EntitySave, this);
                }
            }
            catch
            {
                // A failure in the notification keeps the requested value, so pending edits
                // stay marked as dirty.
                IsDirty = value;
            }
        }
    }
}
