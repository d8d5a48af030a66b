/*
 * Drops a set of tables whose names start with _gis. Each foreign key is removed before the table
 * that holds it, and referencing tables are dropped before the tables they point to. Every removal
 * is guarded by TableExists or ConstraintExists, so a step whose object is already gone does
 * nothing, and Apply can run on a database that has any subset of these tables. The later block
 * repeats some checks from the earlier one; once the earlier block has dropped those objects, the
 * repeats find nothing and skip.
 */
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Year2012.Helpers;
using System.Data.SqlClient;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(380)]
    public class v380DeletegisTable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление таблиц _gis"; }
        }

        public void Apply()
        {
            if (Database.TableExists("_gisUniqPackage"))
                Database.RemoveTable("_gisUniqPackage");

            if (Database.TableExists("_gisSattelites"))
                Database.RemoveTable("_gisSattelites");

            if (Database.TableExists("_gisErrors"))
                Database.RemoveTable("_gisErrors");

            if (Database.ConstraintExists("_gisFireRegions", "FK__gisFireRegions_Fires"))
                Database.RemoveConstraint("_gisFireRegions", "FK__gisFireRegions_Fires");
            
            if (Database.TableExists("_gisFireRegions"))
                Database.RemoveTable("_gisFireRegions");

            if (Database.ConstraintExists("_gisFreePointParam", "FK__gisFreePointParam__gisFreePoint"))
                Database.RemoveConstraint("_gisFreePointParam", "FK__gisFreePointParam__gisFreePoint");

            // _gisFreePointParam refers to _gisFreePoint, so it goes before _gisFreePoint. SQL
            // Server refuses to drop a table that a foreign key still references.
            if (Database.TableExists("_gisFreePointParam"))
                Database.RemoveTable("_gisFreePointParam");

            // _gisFreePoint has a key to itself, one to _gisFreePointType and one to Fires, and
            // all three are removed before the table is dropped.
            if (Database.ConstraintExists("_gisFreePoint", "FK__gisFreePoint__gisFreePoint"))
                Database.RemoveConstraint("_gisFreePoint", "FK__gisFreePoint__gisFreePoint");

            if (Database.ConstraintExists("_gisFreePoint", "FK__gisFreePoint__gisFreePointType"))
                Database.RemoveConstraint("_gisFreePoint", "FK__gisFreePoint__gisFreePointType");

            if (Database.ConstraintExists("_gisFreePoint", "FK__gisFreePoint_Fires"))
                Database.RemoveConstraint("_gisFreePoint", "FK__gisFreePoint_Fires");

            if (Database.TableExists("_gisFreePoint"))
                Database.RemoveTable("_gisFreePoint");

            // Points refer to routes and routes refer to mobile objects, so the tables are dropped
            // in that order.
            if (Database.ConstraintExists("_gisPoints", "FK__GISPOIN_ROUTE_POI__GISROUT"))
                Database.RemoveConstraint("_gisPoints", "FK__GISPOIN_ROUTE_POI__GISROUT");

            if (Database.TableExists("_gisPoints"))
                Database.RemoveTable("_gisPoints");

            if (Database.ConstraintExists("_gisRoutes", "FK__GISROUT_MOBILEOBJ__GISMOBI"))
                Database.RemoveConstraint("_gisRoutes", "FK__GISROUT_MOBILEOBJ__GISMOBI");

            if (Database.TableExists("_gisRoutes"))
                Database.RemoveTable("_gisRoutes");

            if (Database.ConstraintExists("_gisMobileObject", "FK__GISMOBI_MOBILLEGR__GISMOBI"))
                Database.RemoveConstraint("_gisMobileObject", "FK__GISMOBI_MOBILLEGR__GISMOBI");

            if (Database.TableExists("_gisMobileObject"))
                Database.RemoveTable("_gisMobileObject");


            // Dropped after _gisFreePoint, the table whose key pointed at it.
            if (Database.TableExists("_gisFreePointType"))
                Database.RemoveTable("_gisFreePointType");

            if (Database.ConstraintExists("_gisMobileObject", "FK__GISMOBI_MOBILLEGR__GISMOBI"))
                Database.RemoveConstraint("_gisMobileObject", "FK__GISMOBI_MOBILLEGR__GISMOBI");

            if (Database.ConstraintExists("_gisRoutes", "FK__GISROUT_MOBILEOBJ__GISMOBI"))
                Database.RemoveConstraint("_gisRoutes", "FK__GISROUT_MOBILEOBJ__GISMOBI");

            if (Database.TableExists("_gisMobileObject"))
                Database.RemoveTable("_gisMobileObject");

            // _gisMobileGroup comes after _gisMobileObject among the mobile tables because
            // _gisMobileObject referred to it.
            if (Database.TableExists("_gisMobileGroup"))
                Database.RemoveTable("_gisMobileGroup");


            if (Database.ConstraintExists("_gisPoints", "FK__GISPOIN_ROUTE_POI__GISROUT"))
                Database.RemoveConstraint("_gisPoints", "FK__GISPOIN_ROUTE_POI__GISROUT");

            if (Database.TableExists("_gisPoints"))
                Database.RemoveTable("_gisPoints");

            if (Database.TableExists("_gisRoutes"))
                Database.RemoveTable("_gisRoutes");
        }

        public void Revert()
        {
            
        }
    }
}
