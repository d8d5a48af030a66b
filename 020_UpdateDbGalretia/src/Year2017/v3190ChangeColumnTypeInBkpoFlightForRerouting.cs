/*
 * Converts BKPOFlight.cComment to nvarchar(max) by moving it through a temporary column. It adds
 * Comment1 if missing, copies cComment into it, drops cComment, and then renames Comment1 to
 * cComment. The copy must run before the drop, and the rename must come after it, because the name
 * cComment is taken until the old column is gone.
 */
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Замена text столбца на nvarchar макс - иначе не может создаваться триггер для тиражирования (нельзя использовать текст поля при обращении к inserted' and 'deleted' tables)
    /// </summary>
    [Migration(3190)]
    public class v3190ChangeColumnTypeInBkpoFlightForRerouting : IMigration
    {
        #region Fields & props

        private readonly SchemaQualifiedObjectName bkpoFlightTable = new SchemaQualifiedObjectName{Schema = "dbo", Name = "BKPOFlight"};
        /// <summary>
        /// Name of the temporary column, which ends up renamed to cComment.
        /// </summary>
        const string comment1 = "Comment1";
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Замена text столбца на nvarchar макс - иначе не может создаваться триггер для тиражирования (нельзя использовать текст поля при обращении к inserted' and 'deleted' tables)"; }
        }

        #endregion

        public void Apply()
        {
            if (Database.TableExists(bkpoFlightTable))
            {
                if (!Database.ColumnExists(bkpoFlightTable, comment1))  Database.AddColumn(bkpoFlightTable, new Column(comment1, ColumnType.NVarchar(int.MaxValue), ColumnProperty.Null, "0"));
                // This update names cComment without checking for it, so that column must exist at
                // this point even though the removal below checks first.
                string cquery = string.Format(@"UPDATE {0}.{1}
   SET Comment1 = cComment", bkpoFlightTable.Schema, bkpoFlightTable.Name);
                Database.ExecuteNonQuery(cquery);

                if (Database.ColumnExists(bkpoFlightTable, "cComment"))
                    Database.RemoveColumn(bkpoFlightTable, "cComment");
                if (Database.ColumnExists(bkpoFlightTable, comment1))
                    Database.RenameColumn(bkpoFlightTable, comment1, "cComment");

            }
        }

        public void Revert()
        {

        }
    }
}
