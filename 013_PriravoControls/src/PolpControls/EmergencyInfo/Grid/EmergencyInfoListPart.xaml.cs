using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;

namespace Priravo.Controls.PolpControls.EmergencyInfo.Grid
{
    /// <summary>
    /// Логика взаимодействия для EmergencyInfoListPart.xaml
    /// </summary>
    public partial class EmergencyInfoListPart : UIPageContent
    {
        #region Field

        /// <summary>
        /// Page listing emergency regimes by date range. A new view model is created and subscribed
        /// on every Initialize.
        /// </summary>
        private EmergencyInfoListViewModel model;
        #endregion

        public EmergencyInfoListPart()
        {
            InitializeComponent();
        }

        #region public override

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            model = new EmergencyInfoListViewModel();
            DataContext = model;
            model.Subscribe();
        }

        public override void PageContentUnloaded()
        {
            // Each Subscribe must be matched by UnSubscribe, or the monitor keeps refreshing the model.
            if (model != null)
                model.UnSubscribe();
        }

        //Вызов двойного нажатия по клетке таблицы
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on a data cell opens the selected regime's card.
            var command = model.EditCommand;
            if (command.CanExecute(null))
                command.Execute(null);
        }

        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            if (model != null)
                model.RefreshCommand.Execute(null);
        }
        #endregion
    }
}
