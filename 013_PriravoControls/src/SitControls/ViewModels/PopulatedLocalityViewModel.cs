/*
 * Turns one Okatok entity into a read-only row for a populated-locality grid. The constructor
 * copies the entity's fields, turns its longitude and latitude into strings with GPSPoint in the
 * chosen coordinate format, and takes the district name from the entity's RNK when that reference
 * is present.
 */
using System;
using Torsalin.Enums;
using Data.Common.Model;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

using Torsalin.UI.MVVM;
using System.Collections;
using System.Collections.Generic;

using Torsalin.Common.Querying;


using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.WPF.ModalMessageBox;
using System.Windows;
using Torsalin.Exceptions;


namespace Priravo.Controls.SitControls.ViewModels
{
    /// <summary>
    /// ViewModel для карточки объекта "Населенный пункт"
    /// </summary>
    [ModelDod("Okatok", null)]
    public class PopulatedLocalityViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        /// <summary>
        /// Keeps the source entity so callers can reach fields that are not copied into properties.
        /// </summary>
        public readonly Okatok Okatok;
        private IList<PopulatedLocalityViewModel> plv;

        public Guid OkatokId { get; private set; }

        /// <summary>
        /// Код населенного пункта
        /// </summary>
        public string code { get; private set; }

        public string Oktmo { get; private set; }

        public string prefix { get; private set; }

        public string name { get; private set; }

        public string lon { get; private set; }

        public string lat { get; private set; }

        public decimal? act { get; private set; }

        public DateTime DateModify { get; private set; }

        public string TerCode { get; private set; }

        [ModelDod(sourceProperty: "TerCode")]
        public string TerName { get; private set; }

        [ModelDod("Район")]
        public string RNKName { get; set; }

        public Guid? RnkId { get; set; }

        public RNK Rnk;
        
        /// <summary>
        ///     Список НАСЕЛЕННЫХ ПУНКТОВ
        /// </summary>
        public IList<PopulatedLocalityViewModel> Plv
        {
            get { return plv; }
            set { plv = value; }
        }

        /// <summary>
        /// terName is passed in by the caller, since the entity supplies only TerCode.
        /// </summary>
        public PopulatedLocalityViewModel(Okatok okatok, string terName, CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.DecimalDegreeAnd2ndDegreeStr)
        {
            OkatokId = okatok.OkatokId;
            code = okatok.code;
            prefix = okatok.prefix;
            name = okatok.name;
            // The longitude goes in the third argument with 0 as latitude, and the latitude line
            // below does the reverse. The last argument picks which part is formatted.
            lon = GPSPoint.GetFormatString(coordinateFormat.ToString(), 0, Convert.ToDouble(okatok.lon), "lon");
            lat = GPSPoint.GetFormatString(coordinateFormat.ToString(), Convert.ToDouble(okatok.lat), 0, "lat");
            act = okatok.act;
            DateModify = okatok.DateModify;
            TerCode = okatok.TerCode;
            TerName = terName;
            RnkId = okatok.RnkId;
            Okatok = okatok;
            Oktmo = okatok.Oktmo;
            
            // When RNK is not present, Rnk and RNKName stay null, while RnkId is still copied from
            // the entity.
            if (okatok.RNK != null)
            {
                Rnk = okatok.RNK;
                RNKName = okatok.RNK.rn_name;
            }
        }
    }
    
}
