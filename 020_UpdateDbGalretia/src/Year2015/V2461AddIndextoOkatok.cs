/*
 * Adds two nonclustered indexes to dbo.Okatok, one on Oktmo and one on code, both ascending and in
 * the PRIMARY filegroup. Revert removes them, checking sys.indexes for each name first.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2461)]
    public class V2461AddIndextoOkatok : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление индексов в Okatok"; } }

        /// <summary>
        /// Precondition: neither IX_Oktmo nor IX_Code may already exist on dbo.Okatok, because
        /// CREATE INDEX fails on a duplicate name and this batch does no existence check.
        /// </summary>
        public void Apply()
        {
            Database.ExecuteNonQuery(@"
CREATE NONCLUSTERED INDEX [IX_Oktmo] ON [dbo].[Okatok] 
(
	[Oktmo] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE NONCLUSTERED INDEX [IX_Code] ON [dbo].[Okatok] 
(
	[code] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO");
        }

        public void Revert()
        {
            // Each DROP has its own EXISTS guard, so Revert still succeeds when only one of the
            // indexes is present or both are missing.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_Oktmo')
DROP INDEX [IX_Oktmo] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
GO

IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_Code')
DROP INDEX [IX_Code] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
GO
");
        }
    }
}
