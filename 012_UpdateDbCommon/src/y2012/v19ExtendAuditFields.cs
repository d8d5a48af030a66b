/*
 * Widens Common.Audit.Remark from nvarchar(300) to 1024. Revert narrows it again, which fails
 * while any remark is longer than 300 characters.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    ///<summary>
    /// Расширение полей аудита
    ///</summary>
    [Migration(19)]
    public class v19ExtendAuditFields : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Расширение полей в аудите"; } }

        public void Apply()
        {
            Database.ChangeColumn("Common.Audit", "Remark", ColumnType.NVarchar(1024), true);
        }

        public void Revert()
        {
            Database.ChangeColumn("Common.Audit", "Remark", ColumnType.NVarchar(300), true);
        }
    }
}
