/*
 * Supplies the detail rows shown under a parent row of an Xceed data grid, with RelationName set
 * to FireLiabilityDetail. For a FirePreventionLiabilityModel parent it returns that model's
 * FireLiability collection. Any other parent, including null, gets an empty list, so the grid
 * never receives null. Type reports FireLiability.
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
    public class FireLiabilityDetail: XceedViewModelBase, IXceedToolTipDetail
    {
        public FireLiabilityDetail()
        {
            RelationName = "FireLiabilityDetail";
        }

        protected override IEnumerable GetDetailsForParentItem
            (DataGridCollectionViewBase parentCollectionView, Object parentItem)
        {
            var parent = parentItem as FirePreventionLiabilityModel;
            if (parent is null)
                return new List<FireLiabilityModel>();

            return parent.FireLiability;
        }

        public Type Type
        {
            get { return typeof(FireLiability); }
        }
    }
}
