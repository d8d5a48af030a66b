/*
 * Flattens an Okatok entity into read-only properties for display. ModelDod attributes link the
 * class and some members to definitions. Coordinates are turned into strings in the chosen format.
 * The territory name comes from the caller, since the entity holds only TerCode.
 */
using System;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;
using Torsalin.Enums;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// ViewModel для Okatok
    /// </summary>
    [ModelDod("Okatok")]
    public class OkatokViewModel
    {
        public readonly Okatok Okatok;

        #region Db columns
        public Guid OkatokId { get; private set; }
        public string code { get; private set; }
        public string Oktmo { get; private set; }
        public string prefix { get; private set; }
        public string name { get; private set; }
        public string lon { get; private set; }
        public string lat { get; private set; }
        public decimal? act { get; private set; }
        public DateTime DateModify { get; private set; }
        public string TerCode { get; private set; }
        [ModelDod(null, "TerCode")]
        public string TerName { get; private set; }
        [ModelDod("Район")]
        public string RNKName { get; set; }
        public RNK Rnk;
        public Guid? RnkId { get; set; }
        #endregion

        public OkatokViewModel(Okatok okatok, string terName, CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.TotalSeconds)
        {
            OkatokId = okatok.OkatokId;
            code = okatok.code;
            prefix = okatok.prefix;
            name = okatok.name;
            lon = GPSPoint.GetFormatString(coordinateFormat.ToString(), 0, Convert.ToDouble(okatok.lon), "lon");
            // The mirror of the longitude call: latitude goes in the second slot and longitude is
            // zero.
            lat = GPSPoint.GetFormatString(coordinateFormat.ToString(), Convert.ToDouble(okatok.lat), 0, "lat");
            act = okatok.act;
            DateModify = okatok.DateModify;
            TerCode = okatok.TerCode;
            TerName = terName;
            RnkId = okatok.RnkId;
            Okatok = okatok;
            Oktmo = okatok.Oktmo;

            // Without a loaded RNK, Rnk and RNKName stay null, while RnkId is still copied and may
            // be set.
            if (okatok.RNK != null)
            {
                Rnk = okatok.RNK;
                RNKName = okatok.RNK.rn_name;
            }
        }
    }
}
