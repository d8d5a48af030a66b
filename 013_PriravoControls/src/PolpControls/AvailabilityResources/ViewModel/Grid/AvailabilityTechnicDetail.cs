/*
 * Supplies the child rows of an Xceed master-detail grid relation: for each parent
 * AvailabilityResourcesModel it returns that parent's AvailabilityTechnic collection, and the
 * constructor names the relation and sorts the children by TechnicTypeName in ascending order.
 */
using Priravo.Client.ViewModel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid
{
    public class AvailabilityTechnicDetail : XceedViewModelBase
    {
        public AvailabilityTechnicDetail()
        {
            RelationName = "AvailabilityTechnicDetail";
            SortDescriptions.Add(new SortDescription("TechnicTypeName", ListSortDirection.Ascending));
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            var res = parentItem as AvailabilityResourcesModel;
            // Any other parent type, including null, gets an empty list, so that parent shows no
            // detail rows.
            if (res == null)
            {
                return new List<AvailabilityTechnicModel>();
            }

            return res.AvailabilityTechnic;
        }
    }
}
