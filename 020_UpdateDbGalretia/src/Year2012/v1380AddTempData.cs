/*
 * Creates dbo.TempData, which holds one XML payload per row for an _Abonent id, with a generated
 * Guid key and a creation time that defaults to getdate(). A foreign key links AbonentId to
 * _Abonent.id, and Revert removes the key and the table in reverse order.
 */
using System;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1380)]
    public class v1380AddTempData : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление таблицы временных данных"; }
        }

        public void Apply()
        {
            Database.AddTable("dbo.TempData",
                new Column("TempDataId", ColumnType.Guid, ColumnProperty.PrimaryKey, "NewId()"),
                new Column("AbonentId", new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.NotNull, null),
                new Column("Data", new ColumnType(DbType.Xml), ColumnProperty.NotNull, null),
                new Column("Date", ColumnType.DateTime, ColumnProperty.NotNull, "getdate()")
                );

            // Both actions are Cascade, so changes to an _Abonent row carry over to its TempData
            // rows.
            Database.AddForeignKey("FK_TempData_AbonentId__Abonent_id", "dbo.TempData", "AbonentId", "_Abonent", "id", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

            // This has nothing to do with TempData: it trims trailing spaces from every Okatok
            // name.
            Database.ExecuteNonQuery("update okatok set name = rtrim(name)");
        }

        public void Revert()
        {
            Database.RemoveConstraint("dbo.TempData", "FK_TempData_AbonentId__Abonent_id");
            Database.RemoveTable("dbo.TempData");
        }
    }
}
