using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.FireForecastControls.ViewModel
{
    /// <summary>
    /// ViewModel для списка итераций прогноза.
    /// </summary>
    public class FireForecastIterationListViewModel : XceedViewModelBase
    {
        public FireForecastIterationListViewModel()
        {
            //Название relationName позволит вывести детализацию прогнозов в xaml с помощью 
            //метода  GetDetailsForParentItem. Детализация прогнозов будет раскрываться для каждого прогноза в списке.

            RelationName = "FireForecastIterationList";


            //Сортировка по дате для итераций каждого прогноза
            SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Ascending));
        }
        
        /// <summary>
        /// Обязательно перегружать метод GetDetailsForParentItem. 
        /// Является участником контракта между XceedGrid и вызывающим его методом-делегатом 
        /// </summary>
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {

            var fireForecast = parentItem as FireForecast;

            // An empty list rather than null, so the grid always has a detail source to bind to.
            if (null == fireForecast)
                return new List<FireForecastIteration>();

            // The forecast's own iteration collection is returned as it is, not a copy.
            return fireForecast.FireForecastIteration;
        }
    }
}
