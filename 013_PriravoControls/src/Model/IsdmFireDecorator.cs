/*
 * Wraps an ISDMFire record in a flat set of display properties, each labeled by a
 * ModelDodAttribute. Both constructors reject a null fire and copy its values into the properties
 * when the object is built; they do not read through to the fire later. One constructor takes the
 * Leshoz separately and reads its NameLeshoz; the other takes the fire's own Leshoz and reads
 * name_lesh. Latitude and longitude are formatted as strings in the chosen coordinate format,
 * which defaults to DD_MM_SSmmm. PossibleLocalFires is not set by either constructor and stays
 * null until a caller assigns it.
 */
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;
using Torsalin.Common.Extensions;
using Torsalin.Enums;
using System;
using System.Collections.ObjectModel;
using Priravo.Common.ViewModel;

namespace Priravo.Controls.Model
{
    /// <summary>
    /// Tags the class with the model name "ISDMFire"; each property below carries its own text
    /// label in the same attribute.
    /// </summary>
    [ModelDodAttribute("ISDMFire")]
    public sealed class IsdmFireDecorator
    {
        /// <summary>
        /// Set once in the constructor; its enum name is passed as the format string for both
        /// coordinates.
        /// </summary>
        private readonly CoordinatesFormatEnum coordinateFormat;

        public ISDMFire Fire { get; private set; }
        public Leshoz Leshoz { get; private set; }

        /// <summary>
        /// The leshoz argument sets Leshoz and LeshozName in place of the fire's own Leshoz.
        /// </summary>
        public IsdmFireDecorator(ISDMFire fire, Leshoz leshoz, CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.DD_MM_SSmmm)
        {
            if (fire == null)
                throw new ArgumentNullException("fire");

            Fire = fire;
            Leshoz = leshoz;
            this.coordinateFormat = coordinateFormat;

            // Territory is null when the fire has no Ter.
            Territory = fire.Ter != null ? fire.Ter.name_ter : null;
            Number = fire.cNumber;
            // Latitude is passed with 0 as the longitude, and longitude with 0 as the latitude, so
            // each call formats one axis, chosen by "lat" or "lon".
            Shirota = Data.Gis.Model.BaseObject.GPSPoint.GetFormatString(this.coordinateFormat.ToString(), fire.fShirota, 0, "lat");
            Dolgota = Data.Gis.Model.BaseObject.GPSPoint.GetFormatString(this.coordinateFormat.ToString(), 0, Fire.fDolgota, "lon");
            // The related zone, state, exclusion reason and leshoz are read through With, which
            // projects a name from the optional object.
            Zona = fire.ISDMFireZona.With(w => w.Name);
            City = fire.cCity;
            Azimuth = fire.iAzimuth;
            Udalen = fire.fUdalen;
            // Reads NameLeshoz from the supplied Leshoz, whereas the other constructor reads
            // name_lesh.
            LeshozName = leshoz.With(w => w.NameLeshoz);
            UchLeshozName = fire.UchLeshozName;
            Kvartal = fire.Kvartal;
            LeshozPartName = fire.LeshozPartName;
            FirstFixDate = fire.FirstFixDate;
            FixArea = fire.FixArea;
            LastFixDate = fire.LastFixDate;
            ISDMFireState = fire.ISDMFireState.With(w => w.name);
            LiqDate = fire.LiqDate;
            AreaAll = fire.AreaAll;
            AreaPokr = fire.AreaPokr;
            AreaTotal = fire.areaTotal;
            AreaLesTotal = fire.areaLesTotal;
            AreaLesFondTotal = fire.areaLesFondTotal;
            AreaLesFondLesTotal = fire.areaLesFondLesTotal;
            AreaLesFond = fire.areaLesFond;
            AreaLesFondLes = fire.areaLesFondLes;
            ExclusionReason = fire.ISDMFireExclusionReason.With(w => w.Name);
            Comment = fire.cComment;
        }

        /// <summary>
        /// Uses the fire's own Leshoz for both Leshoz and LeshozName.
        /// </summary>
        public IsdmFireDecorator(ISDMFire fire,
            CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.DD_MM_SSmmm)
        {
            if (fire == null)
                throw new ArgumentNullException("fire");

            Fire = fire;
            Leshoz = fire.Leshoz;
            this.coordinateFormat = coordinateFormat;

            Territory = fire.Ter != null ? fire.Ter.name_ter : null;
            Number = fire.cNumber;
            Shirota = Data.Gis.Model.BaseObject.GPSPoint.GetFormatString(this.coordinateFormat.ToString(), fire.fShirota, 0, "lat");
            Dolgota = Data.Gis.Model.BaseObject.GPSPoint.GetFormatString(this.coordinateFormat.ToString(), 0, Fire.fDolgota, "lon");
            Zona = fire.ISDMFireZona.With(w => w.Name);
            City = fire.cCity;
            Azimuth = fire.iAzimuth;
            Udalen = fire.fUdalen;
            // Reads name_lesh, whereas the first constructor reads NameLeshoz from the passed-in
            // Leshoz.
            LeshozName = fire.Leshoz.With(w => w.name_lesh);
            UchLeshozName = fire.UchLeshozName;
            Kvartal = fire.Kvartal;
            LeshozPartName = fire.LeshozPartName;
            FirstFixDate = fire.FirstFixDate;
            FixArea = fire.FixArea;
            LastFixDate = fire.LastFixDate;
            ISDMFireState = fire.ISDMFireState.With(w => w.name);
            LiqDate = fire.LiqDate;
            AreaAll = fire.AreaAll;
            AreaPokr = fire.AreaPokr;
            AreaTotal = fire.areaTotal;
            AreaLesTotal = fire.areaLesTotal;
            AreaLesFondTotal = fire.areaLesFondTotal;
            AreaLesFondLesTotal = fire.areaLesFondLesTotal;
            AreaLesFond = fire.areaLesFond;
            AreaLesFondLes = fire.areaLesFondLes;
            ExclusionReason = fire.ISDMFireExclusionReason.With(w => w.Name);
            Comment = fire.cComment;
        }
        #region l100 compatibility

        /// <summary>
        /// These six area values have public setters and can be changed after construction; the
        /// other copied values have private setters.
        /// </summary>
        [ModelDodAttribute("Часть покрытой лесом площади в лесфонде в субъекте, га")]
        public decimal? AreaLesFondLes { get; set; }
        [ModelDodAttribute("Часть площади в лесфонде в данном субъекте, га")]
        public decimal? AreaLesFond { get; set; }
        [ModelDodAttribute("Покрытая лесом площадь в лесфонде, га")]
        public decimal? AreaLesFondLesTotal { get; set; }
        [ModelDodAttribute("Пройденная огнем площадь в лесфонде, га")]
        public decimal? AreaLesFondTotal { get; set; }
        [ModelDodAttribute("Покрытая лесом площадь, пройденная огнем, га")]
        public decimal? AreaLesTotal { get; set; }
        [ModelDodAttribute("Общая пройденная огнем площадь, га")]
        public decimal? AreaTotal { get; set; }
        #endregion
        [ModelDodAttribute("Номер пожара по данным ИСДМ-Рослесхоз")]
        public string Number { get; private set; }
        [ModelDodAttribute("Субъект Российской Федерации")]
        public string Territory { get; private set; }
        [ModelDodAttribute("Географическая широта по проекции WGS-84")]
        public string Shirota { get; private set; }
        [ModelDodAttribute("Географическая долгота по проекции WGS-84")]
        public string Dolgota { get; private set; }
        [ModelDodAttribute("Зона мониторинга")]
        public string Zona { get; private set; }
        [ModelDodAttribute("Ближайший населенный пункт")]
        public string City { get; private set; }
        [ModelDodAttribute("Азимут на точку регистрации пожара от ближайшего населенного пункта")]
        public decimal? Azimuth { get; private set; }
        [ModelDodAttribute("Расстояние от точки регистрации пожара до ближайшего населенного пункта")]
        public decimal? Udalen { get; private set; }
        [ModelDodAttribute("Номер квартала")]
        public string Kvartal { get; private set; }
        [ModelDodAttribute("Наименование урочища")]
        public string LeshozPartName { get; private set; }
        [ModelDodAttribute("Наименование участкового лесничества")]
        public string UchLeshozName { get; private set; }
        [ModelDodAttribute("Наименование лесохозяйственного предприятия")]
        public string LeshozName { get; private set; }
        /// <summary>
        /// FirstFixDate, FixArea and AreaAll are non-nullable, so they always hold a value copied
        /// from the fire.
        /// </summary>
        [ModelDodAttribute("Дата возникновения пожара")]
        public DateTime FirstFixDate { get; private set; }
        [ModelDodAttribute("Лесная площадь в момент обнаружения, га")]
        public decimal FixArea { get; private set; }
        [ModelDodAttribute("Дата последнего наблюдения пожара")]
        public DateTime? LastFixDate { get; private set; }
        [ModelDodAttribute("Текущее состояние лесного пожара")]
        public string ISDMFireState { get; private set; }
        [ModelDodAttribute("Дата ликвидации пожара")]
        public DateTime? LiqDate { get; private set; }
        [ModelDodAttribute("Общая площадь, пройденная огнем, га")]
        public decimal AreaAll { get; private set; }
        [ModelDodAttribute("Площадь покрытая лесом, га")]
        public decimal? AreaPokr { get; private set; }
        [ModelDodAttribute("Причина исключения пожара из числа крупных")]
        public string ExclusionReason { get; private set; }
        [ModelDodAttribute("Комментарий")]
        public string Comment { get; private set; }
        /// <summary>
        /// Not filled by either constructor; a caller must assign it.
        /// </summary>
        public ObservableCollection<FireViewModel> PossibleLocalFires { get; set; }
    }
}
