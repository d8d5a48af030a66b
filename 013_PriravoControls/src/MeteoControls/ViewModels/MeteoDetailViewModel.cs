/*
 * Supplies the detail rows for the Xceed grid's hourly-data relation under each daily MeteoVM row.
 * For a parent row it loads the MeteoHourly records, with their Meteostation, that belong to the
 * same station and calendar day. The rows are ordered by DateUTC ascending. Failures are shown in
 * a message box, and the method still returns a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Priravo.Client.ViewModel;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.MeteoControls.ViewModels
{
    using System.ComponentModel;
    using Torsalin.Common.Querying;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.MVVM;
    using Torsalin.UI.WPF.ModalMessageBox;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Common;
    using Torsalin.Interfaces.Logging;
    using Data.Galretia.Model.Old;

    /// <summary>
    /// ViewModel для почасовой метеоинфорамации
    /// </summary>
    public class MeteoDetailViewModel : XceedViewModelBase, IXceedToolTipDetail
    {
        /// <summary>
        /// Тип модели
        /// </summary>
        public Type Type => typeof(MeteoHourly);

        /// <summary>
        /// Конструктор
        /// </summary>
        public MeteoDetailViewModel() : base()
        {
            // Names the detail relation that this view model serves in the grid.
            this.RelationName = "MeteoHourlyList";
            this.SortDescriptions.Add(new SortDescription("DateUTC", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Получить детализацию для конкретной строки
        /// </summary>
        /// <param name="parentCollectionView"></param>
        /// <param name="parentItem"></param>
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            // A parent row that is not a MeteoVM yields an empty list.
            var currentMeteo = parentItem as MeteoVM;
            List<MeteoHourly> result = new List<MeteoHourly>();
            try
            {
                if (currentMeteo == null)
                    return result;

                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    return result;

                // The parent's Date is matched against the year, month and day of DateUTC, so any
                // hourly row whose UTC timestamp falls on that calendar day is included.
                result.AddRange(context.GetList<MeteoHourly>(q =>
                    q.Include("Meteostation").Where(x => x.MeteostationId == currentMeteo.MeteostationId &&
                    x.DateUTC.Year == currentMeteo.Date.Year &&
                    x.DateUTC.Month == currentMeteo.Date.Month &&
                    x.DateUTC.Day == currentMeteo.Date.Day)));
            }
            catch (UIException e)
            {
                // A UIException message is shown as is; other exceptions get a generic message and
                // are written to the log.
                MessageBox.Show(e.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show("Ошибка при отображении списка почасовой метеоинформации. Подробности в логе.", "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                RC.Get<ILog>().Error(e, true);
            }
            // Never null: on an error it returns whatever was collected, usually an empty list.
            return result;
        }
    }
}
