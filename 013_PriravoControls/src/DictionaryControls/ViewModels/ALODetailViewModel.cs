/*
 * Supplies the child rows of a data grid detail level for a parent ALO record, and keeps the
 * coordinate format used to show them. When the grid asks for a parent's details,
 * GetDetailsForParentItem queries ALO rows of the same year whose alo_bzo shares the parent's
 * first two characters. It then fills each row's text latitude and longitude from nLat and nLon.
 * Notify replaces the stored format when an adjustment notification carries one, so only rows
 * loaded after that use the new format.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Xceed.Wpf.DataGrid;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using System.Windows;
using Torsalin.UI.Adjustment;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Data.Gis.Model.BaseObject;
using Priravo.Common.Model;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class ALODetailViewModel : EntityDetailDescription, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// DMS until a CoordinateFormatAdjustment notification arrives; it is read each time
        /// details are loaded.
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.DMS;
        public ALODetailViewModel()
        {
            this.RelationName = "ALOList" ;
            SortDescriptions.Add(new SortDescription("alo_name", ListSortDirection.Ascending));
        }

        #region Overrides of EntityDetailDescription

        /// <summary>
        /// Returns an empty list when the parent is not an ALO or no context is available. After a
        /// caught exception it shows a message and returns whatever result held at that point.
        /// </summary>
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            ALO currentALO = parentItem as ALO;
            List<ALO> result = new List<ALO>();
            IClientContext context;
            try
            {
                if (currentALO == null)
                    return result;

                context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    { return result; }

                // For a parent whose alo_bzo begins "12", a row "120100..." qualifies, while
                // "120000..." is skipped because characters 2 to 5 equal "0000"; Ter is loaded
                // with each row.
                result = context.GetList<ALO>(q => q.Include("Ter").Where(x => (x.alo_bzo.Substring(2, 4) != "0000") && (x.alo_bzo.Substring(0, 2) == currentALO.alo_bzo.Substring(0, 2)) && (x.Year == currentALO.Year))).ToList();

                foreach (ALO item in result)
                {
                    // Each coordinate is formatted on its own call, with zero passed for the other
                    // axis.
                    item.ShirotaPartial = GPSPoint.GetFormatString(this.coordinateFormat.ToString(), Convert.ToDouble(item.nLat), 0,
                            "lat", null);
                    item.DolgotaPartial = GPSPoint.GetFormatString(this.coordinateFormat.ToString(), 0, Convert.ToDouble(item.nLon),
                            "lon", null);
                }
            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show("Ошибка при отображении списка авиаотделений. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(e, true);
            }
            return result;
        }

        #endregion

        #region Implementation of IEntityMonitorSubscriber<AdjustmentNotification>

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                // Only the first notification in the collection is inspected; without the key the
                // current format is kept.
                if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    this.coordinateFormat = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).CoordinateFormat;
                }
            }
        }
        #endregion
    }
}
