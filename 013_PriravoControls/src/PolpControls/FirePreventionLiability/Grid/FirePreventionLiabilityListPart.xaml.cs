/*
 * Grid part listing fire prevention liabilities. Initialize creates the list view model, binds it
 * and, depending on the current association's branch, inserts a forestry column before calling
 * Subscribe on the model. A double click on a cell runs the model's DataGridDoubleClickCommand
 * only when it can execute.
 */
using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Grid;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using System.Collections.Generic;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.Grid
{
    /// <summary>
    /// Interaction logic for FirePreventionLiabilityListPart.xaml
    /// </summary>
    public partial class FirePreventionLiabilityListPart : Part
    {
        private FirePreventionLiabilityListViewModel model;

        public FirePreventionLiabilityListPart(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Инициализация модели данных.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            model = new FirePreventionLiabilityListViewModel();
            DataContext = model;

            var association = RC.Get<IPriravoAssociation>();
            
            // && binds tighter than ||, so the column is added for a Leshoz branch, or for a
            // Subject branch whose LhCode is blank. A Subject branch with a filled LhCode gets no
            // column.
            if (association.BranchType == Common.Model.PriravoBranchType.Leshoz
                || association.BranchType == Common.Model.PriravoBranchType.Subject && string.IsNullOrWhiteSpace(association.LhCode))
            {
                AddForestryColumn();
            }

            model.Subscribe();
        }

        /// <summary>
        /// Обработчик двойного клика по строке таблицы.
        /// </summary>
        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (model.DataGridDoubleClickCommand.CanExecute(null))
            {
                model.DataGridDoubleClickCommand.Execute(null);
            }
        }

        /// <summary>
        /// Добавление к таблице столбца Лесничество.
        /// </summary>
        private void AddForestryColumn()
        {
            var lesvoColumn = new Column
            {
                FieldName = "Lesvo",
                Title = "Лесничество"
            };
            // Inserting at index 1 and also setting VisiblePosition to 1 keeps the forestry column
            // second on screen, right after the first column.
            dgwGrid.Columns.Insert(1, lesvoColumn);
            lesvoColumn.VisiblePosition = 1;
        }
    }
}
