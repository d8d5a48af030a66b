/*
 * Builds a fire record with a MultiPolygon outline from one of two sources: a database DataRow or
 * the attributes of an XML element. The DataRow constructor first chains to the parameterless one,
 * which marks six optional area totals as -1. It then copies each non-null column into the Fire
 * base and its own properties, and reads the outline from well-known binary. The XML constructor
 * parses text attributes, derives the district code from lx_id by year and reads the outline from
 * well-known text under the parser's shared lock. Both constructors set Polygon.ID to the fire's
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using Data.Gis.Model.GeoObject.Converters.WellKnownBinary;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Utility;

namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Values start at 1, so default(FireType), which is 0, matches no named member.
    /// </summary>
    public enum FireType
    {
        NewFire = 1,
        Fire = 2,
        ExtinguishFire = 3
    }
    /// <summary>
    /// The drawing interfaces are met with auto-properties; none of the constructors sets Name,
    /// Hint, Label or Style.
    /// </summary>
    public class ISDMFire : Fire, IDrawPolygon,
                                   IDraw,
                                   IStyle, ICloneable
    {
        #region Фields
        /// <summary>
        /// These are backing fields rather than auto-properties because the XML constructor passes
        /// them to Int32.TryParse as out arguments; a failed parse stores 0.
        /// </summary>
        private int      _areaAll;
        private int      _areaPokr;

        public string   Comment;                 // Комментарий
        private string _uniqISDM;
       
       
        #endregion
        #region Properties
        public int AreaAll
        {
            get { return _areaAll; }
            set { _areaAll = value; }
        }
        public int AreaPokr
        {
            get { return _areaPokr; }
            set { _areaPokr = value; }
        }
        /// <summary>
        /// The six total-style areas are -1 after the parameterless and DataRow constructors unless
        /// a column supplies them, and 0 after the XML constructor, which does not chain to the
        /// parameterless one.
        /// </summary>
        public int AreaLesFond{get; set;}
        public int AreaLesFondLes { get; set; }
        public int AreaTotal { get; set; }
        public int AreaLesTotal { get; set; }
        public int AreaLesFondTotal{get; set;}
        public int AreaLesFondLesTotal { get; set; }
        public string UniqISDM
        {
            get { return _uniqISDM; }
            set { _uniqISDM = value; }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Columns read without a Columns.Contains check must exist in the row's table or the
        /// indexer throws; only the zone columns and the six extra areas are optional. Present
        /// values go through Convert or a cast, so a value of the wrong kind throws.
        /// </summary>
        public ISDMFire(DataRow row)
            : this()
        {
            NamedProperties = new List<KeyValuePair<string, object>>();


            // The test reads "ID" and the copy reads "id"; DataRow falls back to a
            // case-insensitive column match, so both find the same column when only one such
            // column exists.
            if (row["ID"] != DBNull.Value)
            {
                ID = row["id"].ToString();
            }
            if (row["cNumber"] != DBNull.Value)
            {
                Number = row["cNumber"].ToString();
            }
            if (row["fShirota"] != DBNull.Value && row["fDolgota"] != DBNull.Value)
            {
                // Argument order (fShirota, fDolgota) matches the XML constructor's (lat, lon)
                // call.
                Point = new GPSPoint(Convert.ToDouble(row["fShirota"]), Convert.ToDouble(row["fDolgota"]));
            }
            if (row["cCity"] != DBNull.Value)
            {
                City = row["cCity"].ToString();
            }
            if (row["cCod_lx"] != DBNull.Value)
            {
                LesnichID = row["cCod_lx"].ToString();
            }
            if (row["cCod_lx_display"] != DBNull.Value)
            {
                Lesnich = row["cCod_lx_display"].ToString();
            }
            else
            {
                // This is the only column whose absence is replaced by a fixed placeholder text
                // rather than left at the default.
                Lesnich = "не указано";
            }
            if (row["iAzimuth"] != DBNull.Value)
            {
                Azimuth = Convert.ToInt32(row["iAzimuth"]);
            }
            if (row["fUdalen"] != DBNull.Value)
            {
                Udalenie = Convert.ToDouble(row["fUdalen"]);
            }
            if (row["FirstFixDate"] != DBNull.Value)
            {
                DateFirstFix = Convert.ToDateTime(row["FirstFixDate"]);
            }
            if (row["LastFixDate"] != DBNull.Value)
            {
                DateLastFix = Convert.ToDateTime(row["LastFixDate"]);
            }
            if (row["LiqDate"] != DBNull.Value)
            {
               DateLiquidation = Convert.ToDateTime(row["LiqDate"]);
            }
            if (row["ter"] != DBNull.Value)
            {
                SubjID = row["ter"].ToString();
            }
            if (row["ter_display"] != DBNull.Value)
            {
                SubjName = row["ter_display"].ToString();
            }
            if (row["FixArea"] != DBNull.Value)
            {
                AreaFirst = Convert.ToInt32(row["FixArea"]);
            }
            if (row["AreaAll"] != DBNull.Value)
            {
                AreaAll = Convert.ToInt32(row["AreaAll"]);
            }
            if (row["AreaPokr"] != DBNull.Value)
            {
                AreaPokr = Convert.ToInt32(row["AreaPokr"]);
            }
            if (row["cComment"] != DBNull.Value)
            {
                Comment = row["cComment"].ToString();
            }
            if (row["cCodState"] != DBNull.Value)
            {
                StateID = row["cCodState"].ToString();
            }
            if (row["cCodState_display"] != DBNull.Value)
            {
                State = row["cCodState_display"].ToString();
            }
            if (row["uniqISDM"] != DBNull.Value)
            {
                UniqISDM = row["uniqISDM"].ToString();
            }
            if(row.Table.Columns.Contains("TklISDMFireZonaId") && row["TklISDMFireZonaId"] != DBNull.Value)
            {
                ZonaID = row["TklISDMFireZonaId"].ToString();
            }
            if (row.Table.Columns.Contains("TklISDMFireZona_display") && row["TklISDMFireZona_display"] != DBNull.Value)
            {
                ZonaName = row["TklISDMFireZona_display"].ToString();
            }

            if (row.Table.Columns.Contains("areaTotal") && row["areaTotal"] != DBNull.Value)
            {
                AreaTotal = Convert.ToInt32(row["areaTotal"]);
            }
            if (row.Table.Columns.Contains("areaLesTotal") && row["areaLesTotal"] != DBNull.Value)
            {
                AreaLesTotal = Convert.ToInt32(row["areaLesTotal"]);
            }
            if (row.Table.Columns.Contains("areaLesFondTotal") && row["areaLesFondTotal"] != DBNull.Value)
            {
                AreaLesFondTotal = Convert.ToInt32(row["areaLesFondTotal"]);
            }
            if (row.Table.Columns.Contains("areaLesFondLesTotal") && row["areaLesFondLesTotal"] != DBNull.Value)
            {
                AreaLesFondLesTotal = Convert.ToInt32(row["areaLesFondLesTotal"]);
            }
            if (row.Table.Columns.Contains("areaLesFond") && row["areaLesFond"] != DBNull.Value)
            {
                AreaLesFond = Convert.ToInt32(row["areaLesFond"]);
            }
            if (row.Table.Columns.Contains("areaLesFondLes") && row["areaLesFondLes"] != DBNull.Value)
            {
                AreaLesFondLes = Convert.ToInt32(row["areaLesFondLes"]);
            }
            if (row["poly_wkb"] != DBNull.Value)
            {
                // The column must hold a byte array; the parsed geometry is then sorted by kind.
                var geometry =  GeometryFromWKB.Parse((Byte[])row["poly_wkb"]);
                var mp = geometry as MultiPolygon;
                var pln = geometry as Polygon;
                var pnt = geometry as Point;
                // A MultiPolygon is used as is, and a single Polygon is wrapped in a new
                // MultiPolygon.
                if (mp != null)
                {
                    Polygon = mp;
                }
                else if (pln != null)
                {
                    var mp1 = new MultiPolygon();
                    mp1.Polygons.Add(pln);
                    Polygon = mp1;
                }
                else if (pnt != null)
                {
                    // A point becomes a one-point ring inside a polygon, so the fire still exposes
                    // a MultiPolygon.
                    Polygon = new MultiPolygon();
                    Polygon.Polygons.Add(new Polygon(new LinearRing(new List<Point> { pnt })));
                }
                // ID is null here if the id column was null.
                Polygon.ID = ID;
            }
            SourceRow = row;
        }
        /// <summary>
        /// -1 marks these six totals as not supplied, which keeps them apart from a real zero.
        /// </summary>
        public ISDMFire()
        {
            AreaLesTotal = AreaTotal = AreaLesFondTotal = AreaLesFondLesTotal = AreaLesFondLes = AreaLesFond = -1;
        }
        /// <summary>
        /// fire_reg_num, lx_id, dt_last, dt_reg and dt_liq are read without a null check, so each
        /// attribute must exist, and dt_last must parse with DateTime.Parse or construction throws.
        /// Every other attribute is optional.
        /// </summary>
        public ISDMFire(string ID, XmlAttributeCollection FireAtrib, string TerId, string Ter_Name, bool SaveToBase, ProductType prType, string LesnichID)
        {
            NamedProperties = new List<KeyValuePair<string, object>>();

            this.ID = ID;
            Number = "к-" + FireAtrib["fire_reg_num"].Value; // номер пожара
            string local_lx_id = null;
            // The year of the last detection date selects how lx_id is turned into a district
            // code; years before 2009 leave local_lx_id null.
            var year = DateTime.Parse(FireAtrib["dt_last"].Value).Year;

            if (!string.IsNullOrEmpty(FireAtrib["lx_id"].Value))
            {
                // The one exact value tested here also leaves local_lx_id null.
                if (FireAtrib["lx_id"].Value != "100000000")
                {
                    if (year == 2009) //2009 код лесничества
                    {
                        // Drops the last five characters and left-pads to five with zeros, so
                        // lx_id needs at least five characters. Example: "123456789" gives "1234"
                        // and then "01234".
                        var copy = FireAtrib["lx_id"].Value.Length - 5;

                        local_lx_id = FireAtrib["lx_id"].Value.Substring(0, copy);
                        local_lx_id = local_lx_id.PadLeft(5, '0');
                    }
                    else if (year >= 2010) //2010 код лесничества
                    {
                        if (FireAtrib["lx_id"].Value.Length == 8)
                        {
                            // An eight-character value is padded to nine and written back into the
                            // XML attribute, so the caller's element is changed too.
                            FireAtrib["lx_id"].Value = "0" + FireAtrib["lx_id"].Value; 
                        }
                        // The code is "0" plus the first two and the last two characters. Example:
                        // "12345678" becomes "012345678", giving "0" + "01" + "78" = "00178".
                        local_lx_id = "0" + FireAtrib["lx_id"].Value.Substring(0, 2) + FireAtrib["lx_id"].Value.Substring(FireAtrib["lx_id"].Value.Length - 2, 2);
                        var invalid = FireAtrib["lx_id"].Value.Substring(2, 5);

                    }
                }
            }
           
            // Missing or unparsable coordinates stay 0. Commas become dots before parsing with the
            // invariant culture, so "55,75" and "55.75" both give 55.75.
            var DoubleLongitude = 0.00;
            var DoubleLatitude = 0.00;
            if (FireAtrib["lat"] != null)
                Double.TryParse(FireAtrib["lat"].Value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out DoubleLatitude);
            if (FireAtrib["lon"] != null)
                Double.TryParse(FireAtrib["lon"].Value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out DoubleLongitude);

            Point = new GPSPoint(DoubleLatitude,DoubleLongitude); // gps координаты
 
            if (FireAtrib["pp_name"] != null)
            {
                City = FireAtrib["pp_name"].Value; // Нас. пункт
            }

            // For the two product types tested, the district code comes from the caller's
            // LesnichID argument instead of the code derived from lx_id.
            if (prType == ProductType.YasenTKL || prType == ProductType.GalnoLin)
            {
                this.LesnichID = LesnichID;
            }
            else
            {
                this.LesnichID = local_lx_id; // lx_id - код лесничества
            }
           
            if (FireAtrib["lx_name"] != null)
            {
                Lesnich = FireAtrib["lx_name"].Value; // lx_name - наименованию лесничества
            }
            if (FireAtrib["pp_azim"] != null)
            {
                // Parses straight into the base class's public field; a failed parse leaves 0.
                Int32.TryParse(FireAtrib["pp_azim"].Value, out _azimuth);
            }
            if (FireAtrib["pp_dist"] != null)
            {
                Double.TryParse(FireAtrib["pp_dist"].Value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out _udalenie);
            }
            DateTime dt_reg_dti;
            // Unparsable dates are skipped and stay at DateTime.MinValue. DateTime.TryParse here
            // uses the current culture, unlike the coordinate parsing.
            if (FireAtrib["dt_reg"].Value != null && DateTime.TryParse(FireAtrib["dt_reg"].Value, out dt_reg_dti))
            {
                DateFirstFix = dt_reg_dti; //Дата первого обнаружения пожара
            }
            DateTime dt_last_dti;
            if (FireAtrib["dt_last"].Value != null && DateTime.TryParse(FireAtrib["dt_last"].Value, out dt_last_dti))
            {
                DateLastFix = dt_last_dti; // Дата последнего обнаружения пожара
            }
            DateTime dt_liq_dti;
            if (FireAtrib["dt_liq"].Value != null && DateTime.TryParse(FireAtrib["dt_liq"].Value, out dt_liq_dti))
            {
                DateLiquidation = dt_liq_dti; // Дата ликвидации
            }
            // Territory code and name come from the caller, not from the attributes.
            SubjID = TerId;        // Код субъекта
            SubjName = Ter_Name; // Название органа исполн. вл. в обл лесн.отнгошений
     
            int area_reg_int;
            if (FireAtrib["area_reg"] != null)
            {
                // Parsing into a local means a failed parse leaves AreaFirst untouched, while area
                // and area_les below go straight into fields and become 0 on failure.
                if (Int32.TryParse(FireAtrib["area_reg"].Value, out area_reg_int))
                {
                    AreaFirst = area_reg_int; // Площадь поймки
                }
            }
            if (FireAtrib["area"] != null)
            { 
                Int32.TryParse(FireAtrib["area"].Value, out _areaAll); // Площадь пожара
            }
           
            if (FireAtrib["area_les"] != null)
            {
                Int32.TryParse(FireAtrib["area_les"].Value, out _areaPokr); // Площадь покрытая лесом
            }
            
           
            if (FireAtrib["code_comment"] != null)
            {
                Comment = FireAtrib["code_comment"].Value; //комментарий
            }
            if (FireAtrib["state"] != null)
            {
                StateID = FireAtrib["state"].Value; // Состояние
            }
            if (FireAtrib["state_name"] != null)
            {
                State = FireAtrib["state_name"].Value; // Состояние названия
            }
            if (FireAtrib["fire_id"] != null)
            {
                UniqISDM = FireAtrib["fire_id"].Value;
            }
            if (FireAtrib["poly_wkt"] != null)
            {
                // The parser's orientation is static shared state, so it is switched to Reverse
                // only inside the lock. The finally block restores Standart even when parsing or
                // the cast throws.
                lock(GeometryFromWKT.SyncRoot)
                {
                    GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Reverse;
                    try
                    {
                        // The direct cast requires the text to describe a MultiPolygon; any other
                        // geometry throws InvalidCastException.
                        Polygon = (MultiPolygon)GeometryFromWKT.Parse(FireAtrib["poly_wkt"].Value);
                    }
                    finally
                    {
                        GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Standart;
                    }
                }
                
                Polygon.ID = ID;
            }
        }
        #endregion

        public object Clone()
        {
            return new ISDMFire();
        }


        #region IDrawPolygon Members

        /// <summary>
        /// Null unless an outline was read from poly_wkb or poly_wkt.
        /// </summary>
        public MultiPolygon Polygon { get; set; }

        #endregion

        #region IDraw Members

        public object ID2 { get; set; }

        public string Name { get; set; }

        public string Hint { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Both data constructors create an empty list; an instance from the parameterless
        /// constructor has null here.
        /// </summary>
        public List<KeyValuePair<string, object>> NamedProperties { get; set; }

        public bool Visible { get; set; }

        public int DrawPriority { get; set; }

        #endregion

        #region IStyle Members

        public object Style { get; set; }

        #endregion
    }
}
