/*
 * Describes a detail level of an Xceed data grid that lists hourly cost rows by work type under
 * each contract row. When a contract is expanded, its VSCostByType collection is used if it
 * already holds rows. Otherwise the rows for that contract are loaded from the context with Marka
 * and Vrem included and added to the collection, so later expansions reuse them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.DataGrid;
using Torsalin.Interfaces.Logging;
using Torsalin.Exceptions;
using System.Windows;
using Torsalin.Interfaces.Common;
using System.Windows.Controls;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class DogovorVSCostByTypeDetailViewModel : EntityDetailDescription, IXceedToolTipDetail
    {
        public DogovorVSCostByTypeDetailViewModel()
        {
            // Sets the relation name and the caption shown for this detail level.
            RelationName = "VSCostByTypeList";
            Title = "Стоимость 1 часа по видам работ";
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            var currentDogovor = parentItem as Dogovor;
            List<VSCostByType> list = new List<VSCostByType>();
            try
            {
                if (currentDogovor == null)
                    return list;
                // An empty collection is treated as not yet loaded, so a contract with no cost
                // rows queries again on every expansion.
                if (currentDogovor.VSCostByType.Count == 0)
                {
                    var context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                        return list;
                    list = context.GetList<VSCostByType>(q => q.Include(nameof(global::Data.Galretia.Model.Old.VSCostByType.Marka)).Include(nameof(global::Data.Galretia.Model.Old.VSCostByType.Vrem)).Where(x => x.DogovorId == currentDogovor.id)).ToList();
                    list.ForEach(x => currentDogovor.VSCostByType.Add(x));
                }
                else
                    list = currentDogovor.VSCostByType.ToList();
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
            // Errors are shown in a message box and the list built so far is returned, so the grid
            // gets a list rather than an exception.
            return list;
        }
        public Type Type { get { return typeof(VSCostByType); } }
    }
}
