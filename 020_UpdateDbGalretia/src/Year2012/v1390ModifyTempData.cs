/*
 * Adds ObjectType and ObjectId to dbo.TempData and makes the pair unique. Revert drops the index
 * before the columns it covers.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1390)]
    public class v1390ModifyTempData : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Модификация таблицы временных данных"; }
        }

        public void Apply()
        {
            // Existing rows are deleted first. The two new columns are NOT NULL with no default,
            // so adding them to a filled table would fail, and so could the unique index.
            Database.ExecuteNonQuery(@"delete from dbo.TempData");

            Database.AddColumn("dbo.TempData", "ObjectType", ColumnType.NVarchar(50), ColumnProperty.NotNull);
            Database.AddColumn("dbo.TempData", "ObjectId", ColumnType.NVarchar(50), ColumnProperty.NotNull);

            Database.AddIndex("IX_TempData_ObjectType_ObjectId", true, "dbo.TempData", "ObjectType", "ObjectId");
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_TempData_ObjectType_ObjectId", "dbo.TempData");

            Database.RemoveColumn("dbo.TempData", "ObjectType");
            Database.RemoveColumn("dbo.TempData", "ObjectId");
        }
    }
}
