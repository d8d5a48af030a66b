/*
 * Creates four route tables in dbo and then the foreign keys that link them, with Revert undoing
 * both. Each table and each constraint is guarded by an existence check, so Apply and Revert can
 * run on a partly migrated database without failing on objects that are already there or already
 * gone. Tables come before keys because AddForeignKey needs both ends to exist. In Revert the keys
 * go first, and RoutePoint and RouteSegment are dropped before RoutePointDict and Route, which
 * they point at.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(800)]
    public class v800AddRouteTables : IMigration
    {
        /// <summary>
        /// Schema-qualified names shared by Apply and Revert. Every table call in this class goes
        /// through these four fields.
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
        /// <summary>
        /// Dictionary of points. RouteSegment references it twice and RoutePoint references it
        /// once.
        /// </summary>
        private readonly SchemaQualifiedObjectName routePointDict = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "RoutePointDict"
        };

        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление таблиц Route, RoutePoint, RoutePointDict, RouteSegment";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            #region добавление таблиц
            // Route holds only an id and a required name. Its points are linked through
            // RoutePoint.
            if (!Database.TableExists(route))
            {
                Column[] routeCols = new Column[]
                {
                    new Column("Id", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKeyWithIdentity),
                    new Column("Name", new ColumnType(DbType.AnsiString,300), ColumnProperty.NotNull)
                };
                Database.AddTable(route, routeCols);
            }

            if (!Database.TableExists(routePointDict))
            {
                // Coordinates, magnetic declination and the runway-related columns are nullable,
                // while IsAirField is required. A row can therefore describe a plain point with no
                // airfield data.
                Column[] routePointDictCols = new Column[]
                {
                    new Column("Id", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKeyWithIdentity),
                    new Column("Name", new ColumnType(DbType.AnsiString,300), ColumnProperty.NotNull),
                    new Column("Latitude", new ColumnType(DbType.VarNumeric,9,7), ColumnProperty.Null),
                    new Column("Longitude", new ColumnType(DbType.VarNumeric,10,7), ColumnProperty.Null),
                    new Column("MagneticDeclination", new ColumnType(DbType.VarNumeric,7,5), ColumnProperty.Null),
                    new Column("IsAirField", new ColumnType(DbType.Boolean), ColumnProperty.NotNull),
                    new Column("ExcessKTA", new ColumnType(DbType.VarNumeric,6,2), ColumnProperty.Null),
                    new Column("LengthVPP", new ColumnType(DbType.VarNumeric,8,2), ColumnProperty.Null),
                    new Column("CoverVPP", new ColumnType(DbType.AnsiString,100), ColumnProperty.Null),
                    new Column("CallDPRM", new ColumnType(DbType.AnsiString,10), ColumnProperty.Null),
                    new Column("FrequencyDPRM", new ColumnType(DbType.Int16), ColumnProperty.Null),
                    new Column("StartCourse", new ColumnType(DbType.VarNumeric,8,5), ColumnProperty.Null)
                };
                Database.AddTable(routePointDict, routePointDictCols);
            }

            if (!Database.TableExists(routeSegment))
            {
                // A segment stores its two endpoints as PointId1 and PointId2, both required, plus
                // an optional angle, distance and relief height.
                Column[] routeSegmentCols = new Column[]
                {
                    new Column("Id", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKeyWithIdentity),
                    new Column("PointId1", new ColumnType(DbType.Guid), ColumnProperty.NotNull),
                    new Column("PointId2", new ColumnType(DbType.Guid), ColumnProperty.NotNull),
                    new Column("MagneticAngle", new ColumnType(DbType.VarNumeric,8,5), ColumnProperty.Null),
                    new Column("Distance", new ColumnType(DbType.VarNumeric,11,2), ColumnProperty.Null),
                    new Column("HeightRelief", new ColumnType(DbType.VarNumeric,6,2), ColumnProperty.Null),
                };
                Database.AddTable(routeSegment, routeSegmentCols);
            }

            if (!Database.TableExists(routePoint))
            {
                // RoutePoint joins Route to RoutePointDict, so one dictionary point can appear in
                // many routes. Each link also carries a required Number.
                Column[] routePointCols = new Column[]
                {
                    new Column("Id", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKeyWithIdentity),
                    new Column("RouteId", new ColumnType(DbType.Guid), ColumnProperty.NotNull),
                    new Column("RoutePointDictId", new ColumnType(DbType.Guid), ColumnProperty.NotNull),
                    new Column("Number", new ColumnType(DbType.Int16), ColumnProperty.NotNull),
                };
                Database.AddTable(routePoint, routePointCols);
            }
            #endregion

            #region внешние ключи
            // Keys are added only after all four tables exist. Two separate constraints are needed
            // because PointId1 and PointId2 both reference RoutePointDict.Id.
            if (!Database.ConstraintExists(routeSegment, "FK_RouteSegment_RoutePointDict1"))
                Database.AddForeignKey("FK_RouteSegment_RoutePointDict1", routeSegment, "PointId1", routePointDict, "Id");

            if (!Database.ConstraintExists(routeSegment, "FK_RouteSegment_RoutePointDict2"))
                Database.AddForeignKey("FK_RouteSegment_RoutePointDict2", routeSegment, "PointId2", routePointDict, "Id");

            if (!Database.ConstraintExists(routePoint, "FK_RoutePoint_RoutePointDict"))
                Database.AddForeignKey("FK_RoutePoint_RoutePointDict", routePoint, "RoutePointDictId", routePointDict, "Id");

            // This is the only key that targets Route, which is why Route can be dropped last in
            // Revert.
            if (!Database.ConstraintExists(routePoint, "FK_RoutePoint_Route"))
                Database.AddForeignKey("FK_RoutePoint_Route", routePoint, "RouteId", route, "Id");
            #endregion
        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {
            #region удаление внешних ключей
            // Each table's existence is checked first, so the constraint checks only run against a
            // table that is still present.
            if (Database.TableExists(routePoint))
            {
                if (Database.ConstraintExists(routePoint, "FK_RoutePoint_Route"))
                    Database.RemoveConstraint(routePoint, "FK_RoutePoint_Route");

                if (Database.ConstraintExists(routePoint, "FK_RoutePoint_RoutePointDict"))
                    Database.RemoveConstraint(routePoint, "FK_RoutePoint_RoutePointDict");
            }

            if (Database.TableExists(routeSegment))
            {
                if (Database.ConstraintExists(routeSegment, "FK_RouteSegment_RoutePointDict2"))
                    Database.RemoveConstraint(routeSegment, "FK_RouteSegment_RoutePointDict2");

                if (Database.ConstraintExists(routeSegment, "FK_RouteSegment_RoutePointDict1"))
                    Database.RemoveConstraint(routeSegment, "FK_RouteSegment_RoutePointDict1");
            }
            #endregion

            #region удаление таблиц
            // Drop order is the reverse of creation: the referencing tables go before the tables
            // they pointed at.
            if (Database.TableExists(routePoint))
                Database.RemoveTable(routePoint);

            if (Database.TableExists(routeSegment))
                Database.RemoveTable(routeSegment);

            if (Database.TableExists(routePointDict))
                Database.RemoveTable(routePointDict);

            if (Database.TableExists(route))
                Database.RemoveTable(route);
            #endregion
        }
    }
}
