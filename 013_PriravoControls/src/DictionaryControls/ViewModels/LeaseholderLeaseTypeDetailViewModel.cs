/*
 * Supplies the detail rows of an Xceed DataGrid master/detail view: for each leaseholder row it
 * returns that leaseholder's lease type records. The records are loaded through Entity Framework
 * on the first expansion and cached in the leaseholder's own collection, so later expansions skip
 * the database. Failures are shown in a message box and, for unexpected exceptions, logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using Data.Common.Model;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.UI.WPF.Helpers;
using Xceed.Wpf.DataGrid;
using Priravo.Controls.Model;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class LeaseholderLeaseTypeDetailViewModel : EntityDetailDescription , Torsalin.Interfaces.Common.IXceedToolTipDetail   
    {
        public LeaseholderLeaseTypeDetailViewModel()
        {
            RelationName = "LeaseholderList";
            Title = "Типы использования лесов";
            // Detail rows are sorted ascending by this property path.
            SortDescriptions.Add(new System.ComponentModel.SortDescription("LeaseholderLeaseType.LeaseType.Name", System.ComponentModel.ListSortDirection.Ascending));
        }

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            // A parent item that is not a LeaseholderDecorator gives an empty detail list.
            LeaseholderDecorator currentLeaseholder = parentItem as LeaseholderDecorator;
            List<LeaseholderLeaseType> results = new List<LeaseholderLeaseType>();
            try
            {
                if (currentLeaseholder == null)
                    return results;
                
                //загружаем дочерние свойства объекта средствами EF
                if (currentLeaseholder.LeaseholderLeaseType.Count == 0)
                {
                    // An empty collection counts as not yet loaded, so a leaseholder with no
                    // records is queried again on every expansion.
                    var context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                        return results;
                    // Include eagerly loads each record's LeaseType in the same query.
                    results= context.GetList<LeaseholderLeaseType>(q => q.Include("LeaseType").Where(x => x.LeaseholderId == currentLeaseholder.LeaseholderId)).ToList();
                    // Filling the decorator's collection makes the next call take the cached
                    // branch.
                    results.ForEach(x => currentLeaseholder.LeaseholderLeaseType.Add(x));
                }
                else //данные уже загружались. 
                    results = currentLeaseholder.LeaseholderLeaseType.ToList();

            }
            catch (Torsalin.Exceptions.UIException exc)
            {
                MessageBox.Show(exc.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка при отображении списка динамик. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
            }

            // After an exception, the list assigned before the failure is still returned, possibly
            // empty.
            return results;
        }

        public Type Type
        {
            // Reports LeaseType as the entity type for the tooltip interface.
            get { return typeof(LeaseType); }
        }

       
    }

   

}
