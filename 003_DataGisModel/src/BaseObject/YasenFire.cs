/*
 * Fire record filled from one DataRow, adding split area figures and a few display strings to the
 * Fire base. The constructor copies each non-null column, takes the liquidation date and state
 * from the cKod column and its state arguments, and sets IsKrup to true for every record. AreaAll
 * is computed rather than stored.
 */
using System;
using System.Data;
using System.Linq;
using Data.Gis.Model.Utility;

namespace Data.Gis.Model.BaseObject
{
    public class YasenFire : Fire
    {
        #region Fields
        private int      _areaPokr;
        private int      _areaPpodz;
        private int      _areaPverh;

        private int      _areaPnepokr;
        private int      _areaPneles;

        private string   _NumberLisnich;
        private bool     _iskrup;
        #endregion
        #region Properties
        /// <summary>
        /// Sum of AreaPokr, AreaPneles and AreaPnepokr; AreaPverh and AreaPpodz are not included.
        /// Example: 100, 20 and 5 give 125.
        /// </summary>
        public int AreaAll
        {
            get { return _areaPokr + _areaPneles + _areaPnepokr; }
        }
        public int AreaPokr
        {
            get { return _areaPokr; }
            set { _areaPokr = value; }
        }
        public int AreaPpodz
        {
            get { return _areaPpodz; }
            set { _areaPpodz = value; }
        }
        public int AreaPverh
        {
            get { return _areaPverh; }
            set { _areaPverh = value; }
        }
        public int AreaPnepokr
        {
            get { return _areaPnepokr; }
            set { _areaPnepokr = value; }
        }
        public int AreaPneles
        {
            get { return _areaPneles; }
            set { _areaPneles = value; }
        }
        public string NumberLisnich
        {
            get { return _NumberLisnich; }
            set { _NumberLisnich = value; }
        }
        public bool IsKrup
        {
            get { return _iskrup; }
            set { _iskrup = value; }
        }
        /// <summary>
        /// KategLes and Prich are filled only when their optional columns exist and are non-null;
        /// otherwise they stay null.
        /// </summary>
        public string KategLes { get; set; }
        public string Prich { get; set; }
        #endregion

        /// <summary>
        /// Columns read without a Columns.Contains check, cKod included, must exist. cKod must also
        /// hold an integer: a null value gives an empty string and int.Parse then throws.
        /// </summary>
        public YasenFire(DataRow row, string StateID, string StateName)
        {
            if (row["id"] != DBNull.Value)
            {
                ID = row["id"].ToString();
            }
            if (row["nNumber"] != DBNull.Value)
            {
                Number = row["nNumber"].ToString();
            }

            // No column feeds NumberLisnich; it is always "0".
            NumberLisnich = "0";
            if (row["fShirota"] != DBNull.Value && row["fDolgota"] != DBNull.Value)
            {
                Point = new GPSPoint(Convert.ToDouble(row["fShirota"]), Convert.ToDouble(row["fDolgota"]));
            }
            if (row["ter"] != DBNull.Value)
            {
                SubjID = row["ter"].ToString();
            }
            if (row["ter_display"] != DBNull.Value)
            {
                SubjName = row["ter_display"].ToString();
            }
            if (row["prinad_display"] != DBNull.Value)
            {
                LesfondName = row["prinad_display"].ToString();
            }
            if (row["pri_kpri"] != DBNull.Value)
            {
                LesfondID = row["pri_kpri"].ToString();
            }
            if (row["dDate"] != DBNull.Value)
            {
                DateFirstFix = Convert.ToDateTime(row["dDate"]);
            }
            if (row["lesn_display"] != DBNull.Value)
            {
                Lesnich = row["lesn_display"].ToString();
            }
            if (row["id_lesh"] != DBNull.Value)
            {
                LesnichID = row["id_lesh"].ToString();
            }
            if (row["nPl_Obnar"] != DBNull.Value)
            {
                AreaFirst = Convert.ToInt32(row["nPl_Obnar"]);
            }
            if (row["tDateTime"] != DBNull.Value)
            {
                DateLastFix = Convert.ToDateTime(row["tDateTime"]);
            }
            // When cKod is 3, the last-fix time also becomes the liquidation date.
            if(int.Parse(row["cKod"].ToString()) == 3 && row["tDateTime"] != DBNull.Value)
            {
                DateLiquidation = Convert.ToDateTime(row["tDateTime"]);
            }
            if (row["nPles"] != DBNull.Value)
            {
                AreaPokr = Convert.ToInt32(row["nPles"]);
            }
            if (row["nPverh"] != DBNull.Value)
            {
                AreaPverh = Convert.ToInt32(row["nPverh"]);
            }
            if (row["nPpodz"] != DBNull.Value)
            {
                AreaPpodz = Convert.ToInt32(row["nPpodz"]);
            }
            if (row["nPnepokr"] != DBNull.Value)
            {
                AreaPnepokr = Convert.ToInt32(row["nPnepokr"]);
            }
            if (row["nPneles"] != DBNull.Value)
            {
                AreaPneles = Convert.ToInt32(row["nPneles"]);
            }
            // The zone, category and cause columns are optional and are checked for existence
            // first.
            if (row.Table.Columns.Contains("zon_display") && row["zon_display"] != DBNull.Value)
            {
                ZonaName = row["zon_display"].ToString();
            }
            if (row.Table.Columns.Contains("zon_kod") && row["zon_kod"] != DBNull.Value)
            {
                ZonaID = row["zon_kod"].ToString();
            }
            if (row.Table.Columns.Contains("les_display") && row["les_display"] != DBNull.Value)
            {
                KategLes = row["les_display"].ToString();
            }
            if(row.Table.Columns.Contains("prich_display") && row["prich_display"] != DBNull.Value)
            {
                Prich = row["prich_display"].ToString();
            }
            if (row["state_display"] != DBNull.Value)
            {
                State = row["state_display"].ToString();
            }
            // Precedence: cKod 3 forces ID "7" with a fixed text. Next, a non-empty state_display
            // from the row is kept with the StateID argument. Next, an empty StateID argument
            // gives ID "2" with another fixed text. Otherwise both arguments are used. Example:
            // cKod 1, null state_display and StateID "" give ID "2". The parameter StateID hides
            // the property, hence this.StateID.
            if (int.Parse(row["cKod"].ToString()) == 3)
            {
                this.StateID = "7";
                this.State = "Ликвидирован";
            }
            else if (!string.IsNullOrEmpty(this.State))
            {
                this.StateID = StateID;
                this.State = State;
            }
            else if (string.IsNullOrEmpty(StateID))
            {
                this.StateID = "2";
                this.State = "Продолжается";
            }
            else
            {
                this.StateID = StateID;
                this.State = StateName;
            }

            
           
            // Set for every record; no column feeds it.
            IsKrup = true;
            SourceRow = row;
        }
    }
}
