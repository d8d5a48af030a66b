/*
 * Detail description for the Xceed grid that shows each NaletModel row's NaletLich items beneath
 * it, sorted by WorkerFio in ascending order. RelationName identifies the relation, and
 * GetDetailsForParentItem returns the parent's own collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Priravo.Client.ViewModel;
using Torsalin.UI.MVVM;
using Priravo.Controls.NaletControls.ViewModel.Grid;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.FilterCriteria;

namespace Priravo.Controls.NaletControls.ViewModel.Grid
{
    public class NaletLichDetail : XceedViewModelBase
    {
        public NaletLichDetail()
        {
            RelationName = "NaletLichDetail";
            SortDescriptions.Add(new SortDescription("WorkerFio", ListSortDirection.Ascending));
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            NaletModel naletModel = parentItem as NaletModel;

            if (naletModel == null)
                return new List<NaletLichModel>();
            return naletModel.NaletLich;
        }
    }
}
