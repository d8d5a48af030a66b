/*
 * Makes OKTMO unique among active dbo.Okatok rows. First it deactivates active rows whose OKTMO is
 * null, then every row whose OKTMO occurs on more than one active row. After that it creates a
 * unique index on Oktmo, filtered to act = 1. The deactivation must come first, or the index build
 * would fail on the remaining duplicates. Revert drops the index and reactivates null-OKTMO rows
 * and OKTMO groups with several inactive rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Обновление данных в справочнике населённых пунктов
    /// </summary>
    [Migration(3540)]
    public class UpdateOktmoUnique : IMigration
    {
        #region Свойства

        private readonly SchemaQualifiedObjectName _okatok = new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };

        #endregion

        #region ITransformationProviderHolder Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление данных в справочнике населённых пунктов"; }
        }

        /// <summary>
        /// 1. По ОКТМО фильтруем данные, если их больше чем одна запись, помечаем их как неактивными
        /// </summary>
        public void Apply() 
        {
            if (Database.TableExists(_okatok))
            {
                Database.CommandTimeOut = 6000;

                // The second update sets act = 0 for every row with a duplicated OKTMO, so if
                // OKTMO X has two active rows, both of them are deactivated rather than all but
                // one. The unique index also treats NULLs as equal, which is why the null-OKTMO
                // rows are deactivated beforehand.
                Database.ExecuteNonQuery(@"
Update dbo.Okatok SET act = 0 where act = 1 and OKTMO is Null;
Update dbo.Okatok SET act = 0 where OKTMO in (SELECT OKTMO FROM (SELECT OKTMO, COUNT(*) as count FROM dbo.Okatok WHERE act = 1 GROUP by OKTMO) as t where COUNT > 1);
--
GO
CREATE UNIQUE NONCLUSTERED INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] 
(
	[Oktmo] ASC
)
WHERE ([act]=(1))
WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO
");

            }

        }

        public void Revert()
        {
            // Восстановление активности
            if (Database.TableExists(_okatok))
            {
                Database.CommandTimeOut = 6000;

                // The index is dropped before reactivation; otherwise restoring two rows with the
                // same OKTMO would break the unique filtered index. Rows that were already
                // inactive before Apply are reactivated as well when they fit either condition.
                Database.ExecuteNonQuery(@"
DROP INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
GO
Update dbo.Okatok SET act = 1 where act = 0 and OKTMO is Null;
Update dbo.Okatok SET act = 1 where OKTMO in (SELECT OKTMO FROM (SELECT OKTMO, COUNT(*) as count FROM dbo.Okatok WHERE act = 0 GROUP by OKTMO) as t where COUNT > 1);
--
GO

");
            }

        }

        #endregion
    }
}
