/*
 * Adds two indexes to dbo.gpsPoint: a clustered index dDateInd on dDate and a nonclustered index
 * GPSPOINT_cAbonentId_IDX on cAbonentID. Every create and drop is guarded by a lookup of the index
 * name in sys.indexes. Apply therefore skips an index that already exists, and Revert skips one
 * that is missing.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using Torsalin.Common;

    [Migration(160)]
    public class v160AddGpsPointindex : IMigration
    {
        public string Name
        {
            get
            {
                return
                    @"Добавление индекса в таблицу GpsPoint.";
            }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // A table can have only one clustered index. Creating dDateInd fails if gpsPoint
            // already has a clustered index under another name.
            Database.ExecuteNonQuery(@"
IF NOT  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[gpsPoint]') AND name = N'dDateInd')
	CREATE CLUSTERED INDEX [dDateInd] ON [dbo].[gpsPoint] 
	(
		[dDate] ASC
	)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]

GO

IF NOT  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[gpsPoint]') AND name = N'GPSPOINT_cAbonentId_IDX')
	CREATE NONCLUSTERED INDEX [GPSPOINT_cAbonentId_IDX] ON [dbo].[gpsPoint] 
	(
	 [cAbonentID] ASC
	)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
");
        }

        public void Revert()
        {
            // The nonclustered index is dropped first. Dropping the clustered index turns the
            // table into a heap, which makes SQL Server rebuild any nonclustered index still
            // present.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[gpsPoint]') AND name = N'GPSPOINT_cAbonentId_IDX')
DROP INDEX [GPSPOINT_cAbonentId_IDX] ON [dbo].[gpsPoint] WITH ( ONLINE = OFF )
GO
IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[gpsPoint]') AND name = N'dDateInd')
DROP INDEX [dDateInd] ON [dbo].[gpsPoint] WITH ( ONLINE = OFF )
");
        }
    }
}
