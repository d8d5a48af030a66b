/*
 * Page content listing availability-resources records in a grid. Initialize creates
 * AvailabilityResourcesListViewModel, makes it the DataContext and subscribes it. A double-click
 * on a cell and the end of a date-range edit both route to commands on that view model.
 */
using Torsalin.GenUI.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.GenUI.Enums;
using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid.Views;

using Xceed.Wpf.DataGrid;


using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;


namespace Priravo.Controls.PolpControls.AvailabilityResources.Grid
{
    /// <summary>
    /// Логика взаимодействия для AvailabilityResourcesListPart.xaml
    /// </summary>
    public partial class AvailabilityResourcesListPart : UIPageContent
    {
        #region Field

        /// <summary>
        /// Stays null until Initialize runs, so the event handlers below depend on Initialize
        /// having been called first.
        /// </summary>
        private AvailabilityResourcesListViewModel model;
        #endregion
        
        public AvailabilityResourcesListPart()
        {
            InitializeComponent();
        }

        #region public override

        /// <summary> Добавление объекта в контейнер для всех списков аналитки </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {

            model = new AvailabilityResourcesListViewModel();
            DataContext = model;
            // The view model is built here rather than in the constructor, so each Initialize call
            // replaces the DataContext with a fresh, subscribed instance.
            model.Subscribe();
        }
        //Вызов двойного нажатия по клетке таблицы
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var command = model.DataGridDoubleClickCommand;
            // CanExecute is checked first so that a double-click does nothing when the command is
            // unavailable.
            if (command.CanExecute(null))
                command.Execute(null);
        }

        private void DateRangeExtendedControl_OnFinished (object sender, RoutedEventArgs e)
        {
            // Reads the view model through the grid's inherited DataContext. If that context is
            // not this view model type, the date change is ignored.
            var model = dgwGrid.DataContext as AvailabilityResourcesListViewModel;
            if (model != null)
                model.RefreshCommand.Execute(null);
        }
        #endregion
    }
}
