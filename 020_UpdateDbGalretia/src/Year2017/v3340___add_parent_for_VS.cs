/*
 * Adds a nullable id_Parent column to dbo.Marka with a foreign key back to Marka.id_marka, so one
 * row can name another row of the same table as its parent.
 */
using UpdateDb.Galretia.Year2012;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3340)]
    public class v3340___add_parent_for_VS : IMigration
    {
        public void Apply()
        {
            // Any non-null id_Parent must equal an existing id_marka, and NULL means there is no
            // parent. The text contains GO lines, which are client batch separators rather than
            // T-SQL, so its result depends on how ExecuteNonQuery treats them.
            var sql = @"
                    ALTER TABLE dbo.Marka ADD id_Parent CHAR(10) NULL
                    go
                    ALTER TABLE dbo.Marka
                    ADD CONSTRAINT FK_Marka_id_Parent FOREIGN KEY (id_Parent) REFERENCES dbo.Marka (id_marka)
                    GO
                  ";
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Empty, so the column and the foreign key stay in place after a revert.
        /// </summary>
        public void Revert()
        {
        }

        public string Name
        {
            get { return "Добавление парента для воздушного судна"; }
        }
        public ITransformationProvider Database { get; set; }
	}
}
