/*
 * Supplies the detail rows of an Xceed master-detail grid. For each parent EmergencyInfoModel it
 * returns that model's EmergencyDistrict collection, sorted ascending by DistrictName.
 */
namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid
{
    using Priravo.Client.ViewModel;
    using Data.Galretia.Model.Old;
    using Torsalin.UI.MVVM;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Xceed.Wpf.DataGrid;

    public class EmergencyDistrictDetail : XceedViewModelBase
    {
        public EmergencyDistrictDetail()
        {
            this.RelationName = "EmergencyDistrictDetail";
            this.SortDescriptions.Add(
                new SortDescription("DistrictName", ListSortDirection.Ascending));
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            EmergencyInfoModel editedEmergencyInfo = parentItem as EmergencyInfoModel;
            // A parent of any other type, or null, gets an empty list rather than null, so the
            // detail view has something to bind to.
            return editedEmergencyInfo == null ? (IEnumerable)new List<EmergencyDistrictModel>() : editedEmergencyInfo.EmergencyDistrict;
        }
    }
}
