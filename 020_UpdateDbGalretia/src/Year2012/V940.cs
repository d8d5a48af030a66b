/*
 * Drops fdrl.avia_21_day if it is present and builds it again with the columns and foreign keys of
 * migration 920 plus one extra column, nNeobsl. Any rows the old table held are lost, because the
 * table is removed rather than altered. Revert keeps the rebuilt table and removes only nNeobsl,
 * which leaves the column set that migration 920 created.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(940)]
    public class v940 : IMigration
    {
        /// <summary>
        /// These hold the same values as the fields in migration 920 but are separate static
        /// copies.
        /// </summary>
        private static SchemaQualifiedObjectName avia21 = new SchemaQualifiedObjectName { Name = "avia_21_day", Schema = "fdrl" };
        private static SchemaQualifiedObjectName Prinad = new SchemaQualifiedObjectName { Name = "Prinad", Schema = "dbo" };
        private static SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Name = "Ter", Schema = "dbo" };
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @" Пересоздание таблицы fdrl.avia_21_day - данные по 28 форме";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // The guard lets Apply run both where migration 920 made the table and where the table
            // is absent. The foreign keys are removed by the names 920 gave them, before the
            // table, in the same order 920's Revert uses.
            if (Database.TableExists(avia21))
            {
                Database.RemoveConstraint(avia21, "FK_avia_21_day_pri_kpri_Prinad");
                Database.RemoveConstraint(avia21, "FK_avia_21_day_ter_Ter");
                Database.RemoveTable(avia21);
            }

            // The column list matches migration 920 except for nNeobsl, a nullable Int32 placed
            // after nNasel. As there, only id, dDate, cKod, pri_kpri and ter reject null, and id
            // is the ten-character primary key.
            Database.AddTable(avia21,
                new Column("id", new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.PrimaryKey),
                new Column("cOKPO", new ColumnType(DbType.AnsiStringFixedLength, 8), ColumnProperty.Null),
                new Column("dDate", ColumnType.DateTime(), ColumnProperty.NotNull),
                new Column("cKod", ColumnType.Int32(), ColumnProperty.NotNull),
                new Column("pri_kpri", new ColumnType(DbType.VarNumeric, 3, 0), ColumnProperty.NotNull),
                new Column("ter", new ColumnType(DbType.AnsiStringFixedLength, 5), ColumnProperty.NotNull),
                new Column("nKol", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nKol_Day", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nLikv", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nLikv_Prev", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nPl_Ob", new ColumnType(DbType.VarNumeric, 7, 1), ColumnProperty.Null),
                new Column("nPl", new ColumnType(DbType.VarNumeric, 6, 0), ColumnProperty.Null),
                new Column("nPl_verh", new ColumnType(DbType.VarNumeric, 6, 0), ColumnProperty.Null),
                new Column("nPl_nepok", new ColumnType(DbType.VarNumeric, 6, 0), ColumnProperty.Null),
                new Column("nPl_neles", new ColumnType(DbType.VarNumeric, 6, 0), ColumnProperty.Null),
                new Column("nPeople", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nPDPS", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nPriv", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nTech", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nVS", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nVert", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nGot_PDPS", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nLesozag", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nSelhoz", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nGroz", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nNasel", ColumnType.Int32(), ColumnProperty.Null),
                new Column("nNeobsl", ColumnType.Int32(), ColumnProperty.Null),
                new Column("dEdit", ColumnType.DateTime(), ColumnProperty.Null),
                new Column("cEdit", new ColumnType(DbType.AnsiStringFixedLength, 8), ColumnProperty.Null),
                new Column("lAct", ColumnType.Boolean(), ColumnProperty.Null),
                new Column("lNew", ColumnType.Boolean(), ColumnProperty.Null),
                new Column("nLok", ColumnType.Int32(), ColumnProperty.Null),
                new Column("LokDay", ColumnType.Int32(), ColumnProperty.Null),
                new Column("LikvFirstDay", ColumnType.Int32(), ColumnProperty.Null)
                );

            // The keys reuse the names dropped above, so a later run of this Apply, or of 920's
            // Revert, finds them under the same names.
            Database.AddForeignKey("FK_avia_21_day_pri_kpri_Prinad", avia21, "pri_kpri", Prinad, "pri_kpri");
            Database.AddForeignKey("FK_avia_21_day_ter_Ter", avia21, "ter", Ter, "ter");
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
            // If the table is absent, Revert does nothing. Otherwise it drops only nNeobsl and
            // leaves the other columns, their data and both foreign keys in place.
            if (Database.TableExists(avia21))
            {
                Database.RemoveColumn(avia21, "nNeobsl");
            }
        }
    }
}
