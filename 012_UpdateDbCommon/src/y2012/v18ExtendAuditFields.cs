/*
 * Widens two Common.Audit columns: EntityName from nvarchar(50) to 120 and ObjectType from 30 to
 * 50. Revert shrinks them back, which SQL Server refuses while any stored value exceeds the old
 * length.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    ///<summary>
    /// Расширение полей аудита
    ///</summary>
    [Migration(18)]
    public class v18ExtendAuditFields : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Расширение полей в аудите"; } }

        public void Apply()
        {
            Database.ChangeColumn("Common.Audit", "EntityName", ColumnType.NVarchar(120), true);

            Database.ChangeColumn("Common.Audit", "ObjectType", ColumnType.NVarchar(50), true);
        }

        public void Revert()
        {
            Database.ChangeColumn("Common.Audit", "EntityName", ColumnType.NVarchar(50), true);

            Database.ChangeColumn("Common.Audit", "ObjectType", ColumnType.NVarchar(30), true);
        }
    }
}
