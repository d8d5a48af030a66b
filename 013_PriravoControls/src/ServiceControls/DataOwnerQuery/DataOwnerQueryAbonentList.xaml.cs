using Priravo.Controls.ServiceControls.DataOwnerQuery.ViewModels;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.ServiceControls.DataOwnerQuery
{
    /// <summary>
    /// Interaction logic for DataOwnerQueryAbonentList.xaml
    /// </summary>
    public partial class DataOwnerQueryAbonentList : Part
    {
        private readonly DataOwnerQueryAbonentListViewModel model;

        public DataOwnerQueryAbonentList(PartDefinition partDefinition)
            : base(partDefinition)
        {
            this.InitializeComponent();
            model = new DataOwnerQueryAbonentListViewModel();
            this.DataContext = model;
            ViewModelHelper.SwallowBeginEditKeys(ctrDataGrid);
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            model.LoadData();
        }

        /// <summary>
        /// Не у всех строк обрабатывается событие;
        /// Чтобы вложенные наборы тоже нормально обрабатывались
        /// ИМХО, это баг Xceed. 
        /// Для проверки, можно убрать обработку события <see cref="RowMouseDoubleClick"/>
        /// у объекта <see cref="DataGridControl"/>
        /// </summary>
        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click on a data row opens the editor. The handler is attached through
            // a DataRow style, so it also reaches rows in nested groups.
            if (sender is DataRow)
            {
                // Execute is called without a parameter, so the command acts on the model's
                // current selection.
                model.EditCommand.Execute(null);
            }
        }
    }
}
