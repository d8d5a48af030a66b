/*
 * Widens Dogovor.cNum to nvarchar(50). Apply drops the unique constraint and index that cover the
 * column before the change and re-creates both under new names afterwards. Revert mirrors these
 * steps back to a fixed-length ten-character column with the old names.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(260)]
    public class v260ModifyDogovorTable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Увеличение размера поля \"номер договора\" в таблице \"Договор\""; }
        }

        public void Apply()
        {
            // Both objects include cNum, so they are removed before its type changes.
            Database.RemoveConstraint("Dogovor", "AK_KEY_2_DOGOVOR");
            Database.RemoveIndex("Index_1", "Dogovor");

            Database.ChangeColumn("Dogovor", "cNum", ColumnType.NVarchar(50), true);

            Database.AddUniqueConstraint("IX_DOGOVOR_CNUM_DDATE", "Dogovor", new string[2] { "cNum", "dDate" });
            Database.AddIndex("IX_DOGOVOR_CNUM_DDATE_IDPODR", true, "Dogovor", new string[3] { "id_podr", "cNum", "dDate" });
        }

        public void Revert()
        {
            Database.RemoveConstraint("Dogovor", "IX_DOGOVOR_CNUM_DDATE");
            Database.RemoveIndex("IX_DOGOVOR_CNUM_DDATE_IDPODR", "Dogovor");

            // Numbers longer than ten characters are cut to their first ten before the column
            // narrows, so 'A-2012/00123' becomes 'A-2012/001' and no stored value exceeds the new
            // width.
            Database.ExecuteNonQuery("update Dogovor set cNum = substring(cNum,1,10) where len(cNum) > 10");
            Database.ChangeColumn("Dogovor", "cNum", new ColumnType(DbType.AnsiStringFixedLength, 10), true);

            Database.AddUniqueConstraint("AK_KEY_2_DOGOVOR", "Dogovor", new string[2] { "cNum", "dDate" });
            Database.AddIndex("Index_1", true, "Dogovor", new string[3] { "id_podr", "cNum", "dDate" });
        }
    }
}
