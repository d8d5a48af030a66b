/*
 * Supplies the detail rows shown when a Dogovor row is expanded in an Xceed data grid: it returns
 * that contract's VS records, loaded together with their Marka from YasenOldEntities on the first
 * expansion and then kept in the contract's own VS collection for later expansions. Errors are
 * shown in a message box rather than thrown, and the grid still receives a list. Type reports VS
 * as the detail row type for tooltips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;

using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Common;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    ///   PO160406-8924 Перепроектирование Догов Судна 
    /// </summary>
    public class DogovorVSDetailViewModel : EntityDetailDescription, IXceedToolTipDetail
    {
        /// <summary>
        ///   Конструктор класса.
        /// </summary>
        public DogovorVSDetailViewModel()
        {
            // задавить название детали и связи присоединённым свойствам у XAML-контрола Детали
            RelationName = "VSList";
            Title = "Воздушные суда";
        }

        /// <summary>
        ///   Выдать список для детализации по строке.
        /// </summary>
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            // Starts empty, so an early return or a failure before the query result is assigned
            // still gives the grid an empty list, never null.
            var detailsList = new List<VS>(); // список воздушных судов-деталей

            try
            {
                var currentDogovor = parentItem as Dogovor;
                if (currentDogovor == null) return detailsList;

                // An empty collection counts as not yet loaded, so a contract with no aircraft
                // queries the database on every expansion.
                if (currentDogovor.VS.Count == 0)
                {
                    var context = RC.GetContext<YasenOldEntities>();
                    if (context == null) return detailsList;

                    // Include fetches each VS's Marka in the same query.
                    detailsList =
                        context.GetList<VS>(q =>
                                            q.Include("Marka")
                                             .Where(x => x.id_Dogovor == currentDogovor.id))
                               .ToList();

                    // Кэширую данные, чтобы при следующем раскрытии строки они брались из коллекции, а не из БД.
                    detailsList.ForEach(x => currentDogovor.VS.Add(x));
                }
                else
                {
                    detailsList = currentDogovor.VS.ToList();
                }
            }
            catch (UIException ex)
            {
                // UIException text is shown as is and is not logged.
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", System.Windows.MessageBoxButton.OK,
                                               System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // Other failures show a generic message and log the full exception.
                System.Windows.MessageBox.Show("Ошибка при отображении списка. Подробности в логе.", "Ошибка",
                                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                RC.Get<ILog>().Error(ex, true);
            }

            return detailsList;
        }

        #region ToolTip

        public Type Type => typeof (VS);

        #endregion
    }
}
