/*
 * Supplies the flight pay rates of a parent Marka as detail rows under the "StavkaNaletList"
 * relation, and reports StavkaNalet as their type. Rates already in the mark's StavkaNalet
 * collection are returned from memory. Otherwise they are queried by id_marka and added to that
 * collection, so later expansions and the list view model's delete reuse them without querying
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Common;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Вспомогательный класс для отображения детальной части - Ставки оплаты летной работы, связанной с классом <see cref="Marka"/>.
    /// </summary>
    public class MarkaStavkaNaletDetailViewModel : EntityDetailDescription, IXceedToolTipDetail
    {
        public MarkaStavkaNaletDetailViewModel()
        {
            RelationName = "StavkaNaletList";
            Title = "Ставки оплаты летной работы";
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            var currentMarka = parentItem as Marka;
            var list = new List<StavkaNalet>();

            try
            {
                // A null parent, or one that is not a Marka, gives an empty list.
                if (currentMarka == null) return list;

                // An empty collection is taken as not loaded yet, so a mark with no rates is
                // queried on every expansion.
                if (currentMarka.StavkaNalet.Count == 0)
                {
                    var context = RC.GetContext<YasenOldEntities>();
                    if (context == null) return list;

                    list = context.GetList<StavkaNalet>(q => q.Where(x => x.id_marka == currentMarka.id_marka)).ToList();
                    // Caches the rates on the mark itself.
                    list.ForEach(x => currentMarka.StavkaNalet.Add(x));
                }
                else
                    list = currentMarka.StavkaNalet.ToList();
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }

            // After an error, returns whichever list was assigned before the failure, which is the
            // empty one if the query itself failed.
            return list;
        }

        public Type Type
        {
            get { return typeof(StavkaNalet); }
        }
    }
}
