/*
 * Creates table MarkEventType as migration 760 and fills it with six event names. MarkId is a Guid
 * primary key defaulting to NewID(), so the inserts, which supply only Name, get generated keys,
 * and HotKey stays null. Revert drops the table together with its rows.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Добавление таблицы MarkEventType
    /// </summary>
    [Migration(760)]
    public class v760AddMarkEventTypetable : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление таблицы MarkEventType"; }
        }

        public void Apply()
        {
            // Name is NOT NULL, so any further insert must supply it; HotKey is optional.
            Database.AddTable("MarkEventType",
                new Column("MarkId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "NewID()"),
                 new Column("Name", ColumnType.NVarchar(200), ColumnProperty.NotNull),
                 new Column("HotKey", ColumnType.NVarchar(30), ColumnProperty.Null));
            // Insert order does not fix the keys: NewID() yields random values, so code cannot
            // rely on a particular MarkId for an event name.
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Фиксация пожара" });
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Дым" });
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Незаконная рубка" });
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Сброс груза" });
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Высадка ПДПС" });
            Database.Insert("MarkEventType", new string[] { "Name" }, new string[] { "Опсная точка кромки пожара" });
        }

        public void Revert()
        {
            Database.RemoveTable("MarkEventType");
        }

        #endregion
    }
}
