using System;
using System.ComponentModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// Метеоинформация станции за дату: копия значений записи Meteo для правки в карточке;
    /// карточка переносит их обратно в Meteo при сохранении.
    /// </summary>
    [ModelDod("Meteo")]
    public class MeteoVM : INotifyPropertyChanged
    {
        private decimal? kPPONesterov;
        private decimal? kPONesterov;
        private decimal? kPPOPV1;
        private decimal? kPOPV1;
        private decimal? kPPOPV2;
        private decimal? kPOPV2;
        private decimal? precipitation;
        private double? temperature;
        private double? dewPoint;
        private int? windAvg;

        public MeteoVM(Meteo meteo)
        {
            Meteo = meteo;
            MeteoId = meteo.MeteoId;
            MeteostationId = meteo.MeteostationId;
            Date = meteo.Date;
            IsForecast = meteo.IsForecast;
            kPPONesterov = meteo.KPPONesterov;
            kPONesterov = meteo.KPONesterov;
            kPPOPV1 = meteo.KPPOPV1;
            kPOPV1 = meteo.KPOPV1;
            kPPOPV2 = meteo.KPPOPV2;
            kPOPV2 = meteo.KPOPV2;
            precipitation = meteo.Precipitation;
            temperature = meteo.Temperature;
            dewPoint = meteo.DewPoint;
            windAvg = meteo.WindAvg;
        }

        public Meteo Meteo { get; private set; }

        public Guid MeteoId { get; private set; }

        public Guid MeteostationId { get; private set; }

        [ModelDod("Дата")]
        public DateTime Date { get; private set; }

        [ModelDod("Прогноз")]
        public bool? IsForecast { get; private set; }

        [ModelDod("КППО по Нестерову")]
        public decimal? KPPONesterov
        {
            get { return kPPONesterov; }
            set { kPPONesterov = value; OnPropertyChanged("KPPONesterov"); }
        }

        [ModelDod("КПО по Нестерову")]
        public decimal? KPONesterov
        {
            get { return kPONesterov; }
            set { kPONesterov = value; OnPropertyChanged("KPONesterov"); }
        }

        [ModelDod("КППО ПВ-1")]
        public decimal? KPPOPV1
        {
            get { return kPPOPV1; }
            set { kPPOPV1 = value; OnPropertyChanged("KPPOPV1"); }
        }

        [ModelDod("КПО ПВ-1")]
        public decimal? KPOPV1
        {
            get { return kPOPV1; }
            set { kPOPV1 = value; OnPropertyChanged("KPOPV1"); }
        }

        [ModelDod("КППО ПВ-2")]
        public decimal? KPPOPV2
        {
            get { return kPPOPV2; }
            set { kPPOPV2 = value; OnPropertyChanged("KPPOPV2"); }
        }

        [ModelDod("КПО ПВ-2")]
        public decimal? KPOPV2
        {
            get { return kPOPV2; }
            set { kPOPV2 = value; OnPropertyChanged("KPOPV2"); }
        }

        [ModelDod("Осадки, мм")]
        public decimal? Precipitation
        {
            get { return precipitation; }
            set { precipitation = value; OnPropertyChanged("Precipitation"); }
        }

        [ModelDod("Температура, °C")]
        public double? Temperature
        {
            get { return temperature; }
            set { temperature = value; OnPropertyChanged("Temperature"); }
        }

        [ModelDod("Точка росы, °C")]
        public double? DewPoint
        {
            get { return dewPoint; }
            set { dewPoint = value; OnPropertyChanged("DewPoint"); }
        }

        [ModelDod("Средняя скорость ветра, м/с")]
        public int? WindAvg
        {
            get { return windAvg; }
            set { windAvg = value; OnPropertyChanged("WindAvg"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
