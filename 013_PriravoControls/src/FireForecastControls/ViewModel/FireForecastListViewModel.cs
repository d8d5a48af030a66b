using System;
using System.Collections.ObjectModel;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.FireForecastControls.ViewModel
{
    /// <summary>
    /// Модель представления списка прогнозов (FireForecastList): прогнозы, новые сверху.
    /// </summary>
    public class FireForecastListViewModel : ViewModelBase
    {
        private RelayCommand refreshCommand;
        private string errorMessage;

        public FireForecastListViewModel()
        {
            FireForecasts = new ObservableCollection<FireForecast>();
            if (!IsInDesignMode)
                Refresh();
        }

        public ObservableCollection<FireForecast> FireForecasts { get; private set; }

        public FireForecast SelectedFireForecast { get; set; }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; RaisePropertyChanged("ErrorMessage"); }
        }

        /// <summary>
        /// Перечитывает прогнозы из базы (FireForecastClientListner вызывает при получении нового прогноза).
        /// </summary>
        public RelayCommand RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new RelayCommand(Refresh)); }
        }

        private void Refresh()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    return;
                var list = context.GetList<FireForecast>(q => q.OrderByDescending(x => x.StartDate)).ToList();
                FireForecasts.Clear();
                foreach (var forecast in list)
                    FireForecasts.Add(forecast);
                ErrorMessage = null;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При загрузке прогнозов произошла ошибка. Подробности для программиста в логе.";
            }
        }
    }
}
