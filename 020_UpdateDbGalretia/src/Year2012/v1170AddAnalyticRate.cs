/*
 * Migration 1170 creates the Yasen.AnalyticRate table, which holds daily fire counts and area
 * figures for each territory. It is keyed by a uniqueidentifier, linked to fdrl.Ter through TerId,
 * and indexed on TerId then Date. A second script replaces the clustered primary key of
 * dbo.TerritoryCharacteristic and adds a foreign key from fdrl.avia_22_Dinamika.kod_sost to
 * fdrl.Pstate. Apply runs the two scripts in order through the injected Database provider.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1170)]
    public class v1170AddAnalyticRate : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Создание таблицы AnalyticRate"; }
        }

        public void Apply()
        {
            // The non-clustered index leads with TerId, so it serves lookups by territory alone or
            // by territory plus a date range. The TerId foreign key means every row must name an
            // existing fdrl.Ter id.
            Database.ExecuteNonQuery(@"
CREATE TABLE [Yasen].[AnalyticRate](
	[AnalyticRateId] [uniqueidentifier] NOT NULL,
	[TerId] [char](10) NOT NULL,
	[Date] [datetime] NOT NULL,
	[ActiveFire] [int] NULL,
	[FoundThisDayFire] [int] NULL,
	[LokFire] [int] NULL,
	[LikvFire] [int] NULL,
	[LikvPrevDateFire] [int] NULL,
	[BigFire] [int] NULL,
	[FoundSquare] [numeric](8, 2) NULL,
	[PokSquare] [numeric](8, 2) NULL,
	[NepokSquare] [numeric](8, 2) NULL,
	[VerhSquare] [numeric](8, 2) NULL,
	[NelesSquare] [numeric](8, 2) NULL,
 CONSTRAINT [PK_AnalyticRate] PRIMARY KEY CLUSTERED 
(
	[AnalyticRateId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[AnalyticRate]  WITH CHECK ADD  CONSTRAINT [FK_AnalyticRate_Ter] FOREIGN KEY([TerId])
REFERENCES [fdrl].[Ter] ([id])
GO

ALTER TABLE [Yasen].[AnalyticRate] CHECK CONSTRAINT [FK_AnalyticRate_Ter]
GO

CREATE NONCLUSTERED INDEX [IX_AnalyticRate_TerId_Date] ON [Yasen].[AnalyticRate] 
(
	[TerId] ASC,
	[Date] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO");

            // The IF EXISTS guard drops PK_ParametersByYear only when it exists. Adding
            // PK_TerritoryCharacteristic still needs TerritoryCharacteristicId values that are
            // unique and non-null. Because of WITH CHECK, SQL Server validates the existing
            // avia_22_Dinamika rows, so any kod_sost with no matching Pstate id makes that step
            // fail.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[TerritoryCharacteristic]') AND name = N'PK_ParametersByYear')
ALTER TABLE [dbo].[TerritoryCharacteristic] DROP CONSTRAINT [PK_ParametersByYear]
GO

ALTER TABLE [dbo].[TerritoryCharacteristic] ADD  CONSTRAINT [PK_TerritoryCharacteristic] PRIMARY KEY CLUSTERED 
(
	[TerritoryCharacteristicId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO


ALTER TABLE [fdrl].[avia_22_Dinamika]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_Dinamika_Pstate] FOREIGN KEY([kod_sost])
REFERENCES [fdrl].[Pstate] ([id])
GO

ALTER TABLE [fdrl].[avia_22_Dinamika] CHECK CONSTRAINT [FK_avia_22_Dinamika_Pstate]
GO
");
        }

        public void Revert()
        {
           
        }
    }
}
