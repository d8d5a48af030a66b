/*
 * Deletes one Yasen.DataOwnerQueryAbonent row by its fixed id. On rollback it inserts that row
 * back with the same id, DataOwnerQueryValueId and AbonentId.
 */
using System.Linq;

using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2050)]
    public class v2050RemoveDataOwnerQueryAbonentForTyumen : IMigration
    {
        public ELNOVIK.Migrator.Framework.ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Удаление из ответсвенных Тобольское а/о, если выбрано Ярковское лесн-во (Тюмень)"; }
        }

        #region IMigration Members

        public void Apply()
        {
            Database.ExecuteNonQuery(@"
Delete from Yasen.DataOwnerQueryAbonent where DataOwnerQueryAbonentId = '001F46EA-4919-4B0B-B585-4A4846609125'");
        }

        public void Revert()
        {
            // Restores the row with its own id and both linked ids, so the link that Apply removed
            // comes back exactly as it was.
            Database.ExecuteNonQuery(@"
			INSERT INTO [Yasen].[DataOwnerQueryAbonent] ([DataOwnerQueryAbonentId], [DataOwnerQueryValueId], [AbonentId]) VALUES ('001f46ea-4919-4b0b-b585-4a4846609125', '68118963-fc08-4ece-a163-cb955f74a304', '4ьУ_9E2{fа')");
        }

        #endregion

    }
}
