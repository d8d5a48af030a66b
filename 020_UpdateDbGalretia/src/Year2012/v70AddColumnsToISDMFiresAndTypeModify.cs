/*
 * Creates the lookup table dbo.ISDMFireZona, adds six nullable area columns and a nullable
 * ISDMFireZonaId to dbo.ISDMFire, then widens ISDMFire.ter to a fixed-length string of 10 after
 * dropping its foreign key to Ter. The order matters: the zone table exists before the key that
 * points to it, and FK_ISDMFire_Ter is dropped before ter changes, since SQL Server refuses to
 * alter a column a foreign key uses. Revert undoes the steps in reverse, ending with narrowing ter
 * and restoring the key to Ter. The class is registered as migration 120.
 */
using System;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    using Torsalin.Common;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция создана 2012/05/31 06:00:02
    /// </summary>
    /// <remarks>
    /// Изменяет БД YaSender.
    /// </remarks>
    [ELNOVIK.Migrator.Framework.Migration(120)]
    public class v70AddColumnsToISDMFiresAndTypeModify : IMigration
    {
        /// <summary>
        /// Провайдер БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Names dbo.ISDMFireZona for creating the table, referencing it from the foreign key, and
        /// removing it in Revert.
        /// </summary>
        private readonly SchemaQualifiedObjectName isdmFireZona = new SchemaQualifiedObjectName { Name = "ISDMFireZona", Schema = "dbo" };

        /// <summary>
        /// Описание миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Добавление колонок в ISDMFires. Изменение типа поля ter. Убираем FK из ter. Создаем таблицу ISDMFireZone.";
            }
        }

        /// <summary>
        /// Выполнение миграции
        /// </summary>
        public void Apply()
        {
            //создание таблицы isdmFireZona
            Database.AddTable(isdmFireZona,
                              new Column("Id", new ColumnType(DbType.Int32), ColumnProperty.PrimaryKey),
                              new Column("Name", new ColumnType(DbType.AnsiString, 200), ColumnProperty.Null)
                );

            // The six area columns share one type, VarNumeric with precision 8 and scale 2, and
            // allow NULL, so existing ISDMFire rows get NULL without needing a default.
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" },
                               new Column("areaTotal", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, 
                               new Column("areaLesTotal", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" },
                               new Column("areaLesFondTotal", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" },
                               new Column("areaLesFondLesTotal", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" },
                               new Column("areaLesFond", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" },
                               new Column("areaLesFondLes", new ColumnType(DbType.VarNumeric, 8, 2), ColumnProperty.Null, null));

            // The column is nullable, so existing fires need no zone, and the foreign key added
            // below accepts the NULLs.
            Database.AddColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, 
                               new Column("ISDMFireZonaId", new ColumnType(DbType.Int32), ColumnProperty.Null, null));

            // A separate name object for ISDMFire, used only by the foreign key; each AddColumn
            // call above builds its own.
            var isdmFire = new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" };

            //создаем констрейн на справочник isdmFireZona
            Database.AddForeignKey("FK_ISDMFire_ISDMFireZona",
                                   isdmFire, "ISDMFireZonaId",
                                   isdmFireZona, "Id"
                                   );

            //удаляем внешний ключ на справочник ТЕР
            var fk_terTableString = "ALTER TABLE ISDMFire DROP CONSTRAINT FK_ISDMFire_Ter";
            // Must run before the change to the ter column below.
            Database.ExecuteNonQuery(fk_terTableString);

            //Изменение типа поля TER
            Database.ChangeColumn("ISDMFire", "ter", new ColumnType(DbType.AnsiStringFixedLength, 10), true);
            
        }
        
        /// <summary>
        /// Откат миграции
        /// </summary>
        public void Revert()
        {
            // The zone key goes first, because SQL Server refuses to drop ISDMFireZonaId or the
            // ISDMFireZona table while the key still references them.
            var fk_isdmFireZonaString = "ALTER TABLE ISDMFire DROP CONSTRAINT FK_ISDMFire_ISDMFireZona";
            Database.ExecuteNonQuery(fk_isdmFireZonaString);


            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaTotal");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesTotal");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondTotal");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondLesTotal");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFond");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "areaLesFondLes");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" }, "ISDMFireZonaId");

            // The table is removed only after ISDMFireZonaId and its key are gone.
            Database.RemoveTable(isdmFireZona);

            var isdmFire = new SchemaQualifiedObjectName { Name = "ISDMFire", Schema = "dbo" };
            // Names dbo.Ter for the restored foreign key, which uses the column ter on both sides.
            var ter = new SchemaQualifiedObjectName { Name = "Ter", Schema = "dbo" };

            // ter is narrowed back to char(5) before the key to Ter is restored: the key needs the
            // length of Ter.ter, and SQL Server refuses to resize a column that a key uses.
            // Narrowing fails if any value is longer than 5 characters.
            Database.ChangeColumn("ISDMFire", "ter", new ColumnType(DbType.AnsiStringFixedLength, 5), true);
            // If existing rows are checked when the key is added, this fails for any ISDMFire.ter
            // value with no matching Ter.ter.
            Database.AddForeignKey("FK_ISDMFire_Ter", isdmFire, "ter", ter, "ter");
        }
    }
}
