/*
 * Reshapes the route tables from the previous migration and moves them from dbo into the Yasen
 * schema. Apply first changes columns while the tables are still addressed by their dbo names,
 * then transfers each table, then renames two of them inside Yasen. Revert runs the same three
 * stages backwards. Every step first checks that its table or column is there, so steps that have
 * already happened are skipped.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(810)]
    public class v810ChangeRouteTables : IMigration
    {
        /// <summary>
        /// dbo names. They are valid only before the transfer in Apply and after the transfer back
        /// in Revert.
        /// </summary>
        private readonly SchemaQualifiedObjectName route = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Route"
        };

        private readonly SchemaQualifiedObjectName routeSegment = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "RouteSegment"
        };

        private readonly SchemaQualifiedObjectName routePoint = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "RoutePoint"
        };
        private readonly SchemaQualifiedObjectName routePointDict = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "RoutePointDict"
        };

        //----------------------------------------
        private readonly SchemaQualifiedObjectName routeYasen = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "Route"
        };

        /// <summary>
        /// Yasen names for the tables once they are transferred, before the renames at the end of
        /// Apply.
        /// </summary>
        private readonly SchemaQualifiedObjectName routeSegmentYasen = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "RouteSegment"
        };

        private readonly SchemaQualifiedObjectName routePointYasen = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "RoutePoint"
        };
        private readonly SchemaQualifiedObjectName routePointDictYasen = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "RoutePointDict"
        };

        /// <summary>
        /// routePointYasen and routePointYasenNew both resolve to Yasen.RoutePoint. Before the
        /// rename that name holds the former link table, and afterwards it holds the former
        /// dictionary. Route2Point is where the link table ends up.
        /// </summary>
        private readonly SchemaQualifiedObjectName route2PointYasen = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "Route2Point"
        };
        private readonly SchemaQualifiedObjectName routePointYasenNew = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "RoutePoint"
        };

        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Изменение таблиц для Route.";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            #region для системных таблиц
            // Column work comes before the schema transfer because these checks use the dbo names.
            if (Database.TableExists(route))
            {
                if (!Database.ColumnExists(route, "IsActive"))
                    Database.AddColumn(route, new Column("IsActive", new ColumnType(DbType.Boolean), ColumnProperty.NotNull, true));

                // Each column is added only if it is missing, so a rerun leaves earlier additions
                // alone.
                if (!Database.ColumnExists(route, "LengthFlight"))
                    Database.AddColumn(route, new Column("LengthFlight", new ColumnType(DbType.VarNumeric,11,2), ColumnProperty.Null));

                if (!Database.ColumnExists(route, "TimeFlight"))
                    Database.AddColumn(route, new Column("TimeFlight", new ColumnType(DbType.Int16), ColumnProperty.Null));

            }

            if (Database.TableExists(routePointDict))
                if (!Database.ColumnExists(routePointDict, "IsActive"))
                    Database.AddColumn(routePointDict, new Column("IsActive", new ColumnType(DbType.Boolean), ColumnProperty.NotNull, true));

            if (Database.TableExists(routeSegment))
            {
                // The endpoints of a segment become RoutePointBegin and RoutePointEnd. Revert
                // turns them back into PointId1 and PointId2.
                if (Database.ColumnExists(routeSegment, "PointId1"))
                    Database.RenameColumn(routeSegment, "PointId1", "RoutePointBegin");

                if (Database.ColumnExists(routeSegment, "PointId2"))
                    Database.RenameColumn(routeSegment, "PointId2", "RoutePointEnd");
            }

            if (Database.TableExists(routePoint))
                if (Database.ColumnExists(routePoint, "RoutePointDictId"))
                    Database.RenameColumn(routePoint, "RoutePointDictId", "RoutePointId");
            #endregion

            #region Перевод таблиц в другую схему
            // ALTER SCHEMA ... TRANSFER is sent as raw SQL and needs the Yasen schema to exist
            // already. Each check is made against dbo, so a table that has already moved is
            // skipped.
            if (Database.TableExists(route))
                Database.ExecuteNonQuery("ALTER SCHEMA Yasen TRANSFER dbo.Route");
            if (Database.TableExists(routeSegment))
                Database.ExecuteNonQuery("ALTER SCHEMA Yasen TRANSFER dbo.RouteSegment");
            if (Database.TableExists(routePoint))
                Database.ExecuteNonQuery("ALTER SCHEMA Yasen TRANSFER dbo.RoutePoint");
            if (Database.TableExists(routePointDict))
                Database.ExecuteNonQuery("ALTER SCHEMA Yasen TRANSFER dbo.RoutePointDict");
            #endregion
            
            #region Для библиотечных таблиц в Yasen (первыми, для избежания колизий)
            // The link table is renamed away from RoutePoint before the dictionary takes that
            // name. The other order would try to create a second Yasen.RoutePoint.
            if (Database.TableExists(routePointYasen))
                Database.RenameTable(routePointYasen, "Route2Point");
            if (Database.TableExists(routePointDictYasen))
                Database.RenameTable(routePointDictYasen, "RoutePoint");
            #endregion
        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {
            #region для библиотечных таблиц в Yasen
            // This reverses the Apply renames. The current Yasen.RoutePoint, the former
            // dictionary, must become RoutePointDict before Route2Point can take back the name
            // RoutePoint.
            if (Database.TableExists(routePointYasenNew))
                Database.RenameTable(routePointYasenNew, "RoutePointDict");
            if (Database.TableExists(route2PointYasen))
                Database.RenameTable(route2PointYasen, "RoutePoint");
            #endregion

            #region Перевод таблиц в другую схему
            // Once the renames are undone, the Yasen names again point at the original tables, so
            // the same fields serve for the transfer back.
            if (Database.TableExists(routeYasen))
                Database.ExecuteNonQuery("ALTER SCHEMA dbo TRANSFER Yasen.Route");
            if (Database.TableExists(routeSegmentYasen))
                Database.ExecuteNonQuery("ALTER SCHEMA dbo TRANSFER Yasen.RouteSegment");
            if (Database.TableExists(routePointYasen))
                Database.ExecuteNonQuery("ALTER SCHEMA dbo TRANSFER Yasen.RoutePoint");
            if (Database.TableExists(routePointDictYasen))
                Database.ExecuteNonQuery("ALTER SCHEMA dbo TRANSFER YAsen.RoutePointDict");
            #endregion

            #region для системных таблиц
            // Column renames run last because they address the tables by their dbo names.
            if (Database.TableExists(routeSegment))
            {
                if (Database.ColumnExists(routeSegment, "RoutePointBegin"))
                    Database.RenameColumn(routeSegment, "RoutePointBegin", "PointId1");

                if (Database.ColumnExists(routeSegment, "RoutePointEnd"))
                    Database.RenameColumn(routeSegment, "RoutePointEnd", "PointId2");
            }

            if (Database.TableExists(routePoint))
                if (Database.ColumnExists(routePoint, "RoutePointId"))
                    Database.RenameColumn(routePoint, "RoutePointId", "RoutePointDictId");
            #endregion

        }
    }
}
