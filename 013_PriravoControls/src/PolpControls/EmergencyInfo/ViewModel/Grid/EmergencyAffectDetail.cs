/*
 * Supplies the detail rows of an Xceed master-detail grid: for each parent EmergencyInfoModel it
 * hands the grid that model's EmergencyAffect collection, sorted ascending by DistrictName.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Priravo.Calculation;
using Priravo.Client.ViewModel;
using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card;

using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid
{
  public class EmergencyAffectDetail : XceedViewModelBase
  {
      public EmergencyAffectDetail()
      {
          this.RelationName = "EmergencyAffectDetail";
          this.SortDescriptions.Add(new SortDescription("DistrictName", ListSortDirection.Ascending));
      }


      protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
      {
          var emergencyInfo = parentItem as EmergencyInfoModel;

          // A parent of any other type, or null, gets an empty list rather than null, so the grid
          // always receives an enumerable.
          if (emergencyInfo == null)
          {
              return new List<EmergencyAffectModel>();
          }
          return emergencyInfo.EmergencyAffect;
      }
  }
}
