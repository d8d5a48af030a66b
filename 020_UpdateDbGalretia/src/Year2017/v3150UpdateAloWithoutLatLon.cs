/*
 * Fills in latitude and longitude for a fixed set of Alo rows, matched by their alo_bzo code, with
 * one UPDATE per entry in a hard-coded list. Apply does nothing if dbo.Alo is absent, and Revert
 * leaves the coordinates as they are.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Миграция обновляющая координаты в тиражированной базе - координаты, которых не было у некоторых АО
    /// </summary>
    [Migration(3150)]
    public class v3150UpdateAloWithoutLatLon : IMigration
    {
        #region Fields & props

        /// <summary>
        /// One coordinate pair to write, keyed by the code that is compared against alo_bzo.
        /// </summary>
        class AloLatLon
        {
            public string AloCode { get; set; }
            public double Lat { get; set; }
            public double Lon { get; set; }
        }

        readonly List<AloLatLon> alos = new List<AloLatLon>
            {
                new AloLatLon {AloCode= "320000", Lat = 48.794662, Lon=132.921736},
                new AloLatLon {AloCode= "100117", Lat = 57.754047, Lon=85.177977},
                new AloLatLon {AloCode= "350000", Lat = 51.719086, Lon=94.437757},
                new AloLatLon {AloCode= "100123", Lat = 58.442544, Lon=85.04729},
                new AloLatLon {AloCode= "340000", Lat = 53.348053, Lon=83.779875},
                new AloLatLon {AloCode= "090105", Lat = 55.030199, Lon=82.92043}
            };
        readonly SchemaQualifiedObjectName aloTable = new SchemaQualifiedObjectName {Schema="dbo", Name = "Alo"};

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновление таблицы АО, добавление значений широты, долготы у тех АО у которых они не проставлены"; }
        }

        #endregion

        public void Apply()
        {
            if (Database.TableExists(aloTable))
            {
                // A code with no matching row updates nothing and raises no error, and a code
                // matched by several rows sets the same coordinates on all of them.
                foreach (AloLatLon aloLatLon in alos)
                {
                    // ToString follows the current culture, which may print 48,794662. Replacing
                    // the comma gives 48.794662, so the value stays a valid SQL numeric literal.
                    Database.ExecuteNonQuery(
                        string.Format("update dbo.Alo set nlat = {0}, nlon = {1} where alo_bzo = '{2}'", aloLatLon.Lat.ToString().Replace(",", "."), aloLatLon.Lon.ToString().Replace(",", "."), aloLatLon.AloCode));
                }
            }
        }

        public void Revert()
        {
            
        }
    }
}
