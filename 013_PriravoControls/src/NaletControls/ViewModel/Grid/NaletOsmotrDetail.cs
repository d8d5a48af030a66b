/*
 * Supplies the detail rows for a NaletModel master row in an Xceed data grid, taking them from its
 * NaletOsmotr collection and sorting them by AloName ascending.
 */
using Priravo.Client.ViewModel;
using Torsalin.UI.MVVM;
using System.Collections;
using System.Collections.Generic;
using Xceed.Wpf.DataGrid;
using System.ComponentModel;

namespace Priravo.Controls.NaletControls.ViewModel.Grid
{
    public class NaletOsmotrDetail : XceedViewModelBase
    {
        public NaletOsmotrDetail()
            : base()
        {
            this.RelationName = "NaletOsmotrDetail";
            this.SortDescriptions.Add(new SortDescription("AloName", ListSortDirection.Ascending));
        }
        #region Public Members
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            NaletModel naletItem = parentItem as NaletModel;
            // The as cast gives null for a null item or any other type, and an empty list is then
            // returned instead of null.
            if (naletItem == null)
                return new List<NaletOsmotrModel>();

            return naletItem.NaletOsmotr;
        }
        #endregion
    }
}
