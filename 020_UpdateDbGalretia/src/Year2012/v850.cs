/*
 * Adds a byte-keyed lookup table of exclusion reasons, fills it with fixed rows and links ISDMFire
 * to it through a new nullable column and foreign key. Apply creates the table before the column
 * and key that point at it. Revert undoes the steps in reverse order, so nothing it drops is still
 * referenced.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(850)]
    public class v850 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// The lookup table is created first in Apply and dropped last in Revert, and it is the
        /// target of the foreign key.
        /// </summary>
        private readonly SchemaQualifiedObjectName ISDMFireExclusionReason = new SchemaQualifiedObjectName
        {
            Name = "ISDMFireExclusionReason",
            Schema = "dbo"
        };



        private readonly SchemaQualifiedObjectName ISDMFire = new SchemaQualifiedObjectName
            {
                Name = "ISDMFire",
                Schema = "dbo"
            };

        #region IMigration

        public string Name
        {
            get { return "Добавление таблицы 'Причины исключения из пожаров ИСДМ'"; }
        }

        public void Apply()
        {
            // Id is a one-byte primary key, so reason codes must fit in 0 to 255.
            Database.AddTable(ISDMFireExclusionReason,
                              new Column("Id", new ColumnType(DbType.Byte), ColumnProperty.PrimaryKey),
                              new Column("Name", new ColumnType(DbType.String, 300), ColumnProperty.NotNull));
            // The codes are fixed and not contiguous (2, 8 and 9 are absent), so other data must
            // use these exact values.
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "1", "Не обнаружен" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "3", "Проверяется" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "4", "Не осматривался" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "5", "Не лесфонд" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "6", "Сельхозвыжигания" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "7", "Профвыжигание" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "10", "Техногенный объект" });
            Database.Insert(ISDMFireExclusionReason, new[] { "id", "Name" }, new[] { "11", "Сжигание поруб. остатков" });

            // The column is nullable so existing ISDMFire rows stay valid without a reason, and
            // its byte type matches the referenced Id.
            Database.AddColumn(ISDMFire, new Column("ISDMFireExclusionReasonId", new ColumnType(DbType.Byte), ColumnProperty.Null));
            Database.AddForeignKey("FK_ISDMFire_ISDMFireExclusionReason", ISDMFire, "ISDMFireExclusionReasonId", ISDMFireExclusionReason, "id", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
        }
        public void Revert()
        {
            // The key goes before the column and the column before the table, because SQL Server
            // will not drop objects that a constraint still binds. The existence check lets Revert
            // continue when the key is already gone.
            if (Database.ConstraintExists(ISDMFire, "FK_ISDMFire_ISDMFireExclusionReason"))
                Database.RemoveConstraint(ISDMFire, "FK_ISDMFire_ISDMFireExclusionReason");

            Database.RemoveColumn(ISDMFire, "ISDMFireExclusionReasonId");
            Database.RemoveTable(ISDMFireExclusionReason);
        }

        #endregion
    }
}
