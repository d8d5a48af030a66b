/*
 * Supplies the detail rows for a NaletModel master row in an Xceed data grid from its NaletWork
 * collection, sorted by WorkType ascending.
 */
using Priravo.Client.ViewModel;
using Torsalin.UI.MVVM;
using System.Collections;
using System.Collections.Generic;
using Xceed.Wpf.DataGrid;
using System.ComponentModel;

namespace Priravo.Controls.NaletControls.ViewModel.Grid
{
    public class NaletWorkDetail : XceedViewModelBase
    {
        public NaletWorkDetail()
            : base()
        {
            this.RelationName = "NaletWorkDetail";
            this.SortDescriptions.Add(new SortDescription("WorkType", ListSortDirection.Ascending));
        }
        #region Public Members
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            NaletModel naletItem = parentItem as NaletModel;
            // A null parent, or one of another type, fails the as cast, and an empty list is
            // returned in place of null.
            if (naletItem == null)
                return new List<NaletWorkModel>();

            return naletItem.NaletWork;
        }
        #endregion
    }
}
