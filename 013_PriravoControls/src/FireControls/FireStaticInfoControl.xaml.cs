using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Статическая информация о пожаре (вкладка «Пожар» карточки). DataContext — DataForFire карточки.
    /// </summary>
    public partial class FireStaticInfoControl : UserControl
    {
        private readonly List<Tuple<string, string, string>> wrongStaticCollection = new List<Tuple<string, string, string>>();

        public FireStaticInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Карточка просит показать точку пожара на карте.
        /// </summary>
        public event EventHandler<NeedGisCoordinateEventArgs> NeedGisCoordinates;

        /// <summary>
        /// Расстояние и азимут считаются от населенного пункта.
        /// </summary>
        public bool CalculateDataFromNP { get; set; }

        /// <summary>
        /// Ошибки статических полей: (поле, текст ошибки, имя элемента). Заполняется Revalidate.
        /// </summary>
        public IList<Tuple<string, string, string>> WrongStaticCollection
        {
            get { return wrongStaticCollection; }
        }

        /// <summary>
        /// Перепроверяет обязательные статические поля пожара.
        /// </summary>
        public void Revalidate()
        {
            var data = DataContext as DataForFire;
            wrongStaticCollection.Clear();
            wrongStaticCollection.AddRange(FireStaticInfoControl2.CheckStaticFields(data == null ? null : data.DataFires));
        }

        /// <summary>
        /// При автоматическом КПО и пустом КПО обнаружения берет КПО по Нестерову из погоды
        /// метеостанции лесничества (наибольший вес) на дату первой динамики.
        /// </summary>
        public void SetKpoByMeteoOnSave()
        {
            var data = DataContext as DataForFire;
            if (data == null || data.DataFires == null || !data.AutoGiveKPO || data.DataFires.nKPOob != null)
                return;
            var fire = data.DataFires;
            var first = fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault();
            if (first == null)
                return;
            var context = RC.GetContext<YasenOldEntities>();
            var leshozId = fire.LeshozId;
            var station = context.GetList<MeteostationLeshoz>(q => q.Where(x => x.LeshozId == leshozId))
                .OrderByDescending(x => x.WeightCoefLeshoz ?? 0).FirstOrDefault();
            if (station == null)
                return;
            var stationId = station.MeteostationId;
            var day = first.tDateTime.Date;
            var meteo = context.GetList<Meteo>(q => q.Where(x => x.MeteostationId == stationId && x.Date == day && x.IsForecast != true))
                .FirstOrDefault();
            if (meteo != null && meteo.KPONesterov != null)
                fire.nKPOob = meteo.KPONesterov;
        }

        private void ShowOnMap_Click(object sender, RoutedEventArgs e)
        {
            var data = DataContext as DataForFire;
            if (data == null || data.DataFires == null || NeedGisCoordinates == null)
                return;
            NeedGisCoordinates(this, new NeedGisCoordinateEventArgs
            {
                Latitude = data.DataFires.nShirota.GetValueOrDefault(),
                Longitude = data.DataFires.nDolgota.GetValueOrDefault()
            });
        }
    }
}
