/*
 * Supplies the detail rows shown under a parent row of an Xceed data grid, with RelationName set
 * to FirePreventionDetail. For a FirePreventionLiabilityModel parent it returns that model's
 * FirePrevention collection. Any other parent, including null, gets an empty list rather than
 * null. Type reports FirePrevention.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;
using Data.Galretia.Model.Old;
using Torsalin.Interfaces.Common;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Grid
{
    public class FirePreventionDetail: XceedViewModelBase, IXceedToolTipDetail
    {
        public FirePreventionDetail()
        {
            RelationName = "FirePreventionDetail";
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, Object parentItem)
        {
            var parent = parentItem as FirePreventionLiabilityModel;
            if (parent is null)
                return new List<FirePreventionModel>();

            return parent.FirePrevention;
        }

        public Type Type
        {
            get { return typeof(FirePrevention); }
        }
    }
}
