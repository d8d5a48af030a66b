using System.ComponentModel;

namespace Data.Gis.Model.MapController{
    /// <summary>
    /// Словарь статических таблиц
    /// </summary>
    public static class StaticTablesDict{
        /// <summary>
        /// Подвижные объекты
        /// </summary>
        [DisplayName("Подвижные объекты")]
        public static string Gps{get{return "Gps";}}

        /// <summary>
        /// Линейка
        /// </summary>
        [DisplayName("Линейка")]
        public static string Ruler { get { return "Ruler"; } }

        /// <summary>
        /// Пожары
        /// </summary>
        [DisplayName( "Пожары" )]
        public static string Fire
        {
            get { return "Fire"; }
        }

        /// <summary>
        /// Точки треков
        /// </summary>
        [DisplayName("Точки трека")]
        public static string Point
        {
            get { return "Point"; }
        }


        /// <summary>
        /// Треки
        /// </summary>
        [DisplayName("Треки")]
        public static string Track
        {
            get { return "Track"; }
        }

        /// <summary>
        /// Полигоны
        /// </summary>
        [DisplayName("Контура")]
        public static string FlyArea
        {
            get { return "FlyArea"; }
        }

        /// <summary>
        /// Информация
        /// </summary>
        [DisplayName("Информация")]
        public static string Info
        {
            get { return "Info"; }
        }

        /// <summary>
        /// Полеты
        /// </summary>
        [DisplayName("Маршруты")]
        public static string FlightPlan
        {
            get { return "FlightPlan"; }
        }

        /// <summary>
        /// Таблица событий
        /// </summary>
        [DisplayName("События")]
        public static string Events
        {
            get { return "Events"; }
        }
        
        /// <summary>
        /// ИСДМ-Розлесхоз
        /// </summary>
        [DisplayName("ИСДМ-Рослесхоз")]
        public static string ISDM
        {
            get { return "ISDM"; }
        }

        /// <summary>
        /// Нав.курс
        /// </summary>
        [DisplayName("Нав.курс")]
        public static string GpsCourse
        {
            get { return "GpsCourse"; }
        }

        /// <summary>
        /// Метео
        /// </summary>
        [DisplayName("Метео")]
        public static string Meteo
        {
            get { return "Meteo"; }
        }

        /// <summary>
        /// Окаток
        /// </summary>
        [DisplayName("Окаток")]
        public static string Okatok
        {
            get { return "Okatok"; }
        }
        
        /// <summary>
        /// Авиаотделения
        /// </summary>
        [DisplayName("Авиаотделения")]
        public static string Alo
        {
            get { return "Alo"; }
        }

        /// <summary>
        /// Метки на карте
        /// </summary>
        [DisplayName("Метки")]
        public static string Mark { get { return "Mark"; } }

        /// <summary>
        /// Получить отоброжаемое имя таблицы
        /// </summary>
        /// <param name="layName">Имя таблицы</param>
        /// <returns>Отображаемое имя</returns>
        public static string GetDisplayName(string layName) {
            // Looks up the property by exact, case-sensitive name. An unknown name makes
            // GetProperty return null, and the call then throws instead of returning null.
            return
                ((DisplayNameAttribute)
                 System.Attribute.GetCustomAttribute(
                    typeof (StaticTablesDict).GetProperty(layName), typeof (DisplayNameAttribute)))
                    .DisplayName;
        }
    }
}
