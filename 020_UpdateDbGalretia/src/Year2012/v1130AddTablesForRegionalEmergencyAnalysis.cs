/*
 * Reshapes a SQL Server database in one forward step. It drops five dbo tables whose names end in
 * _temp, along with a foreign key and a default tied to them, but only where they exist. It then
 * creates four tables in the fdrl schema with keys, foreign keys and three extended properties
 * each, adds a nullable column to fdrl.avia_21_day, and creates a dbo table of per-territory,
 * per-year characteristics. The class exposes a Database provider and a fixed Name. Apply passes
 * each SQL script to Database.ExecuteNonQuery in a fixed order, and every lookup table that a new
 * foreign key references must already exist.
 */
using ELNOVIK.Migrator;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// The attribute tags this class with the number 1130. All schema work goes through the
    /// Database property, so the property has to be assigned before Apply is called.
    /// </summary>
    [Migration(1130)]
    public class v1130AddTablesForRegionalEmergencyAnalysis : IMigration
    {
        /// <summary>
        /// Every step in Apply dereferences this provider, so if it is null, Apply throws before
        /// any SQL runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Returns the same constant text on every call. It takes no part in the SQL that Apply
        /// runs.
        /// </summary>
        public string Name
        {
            // In English: "Removal / creation / modification of tables for detecting emergencies
            // of regional scale".
            get { return "Удаление / создание / модификация таблиц для выявления ЧС регионального масштаба"; }
        }

        #region Логика миграции

        /// <summary>
        /// Runs five scripts in sequence: the guarded drops, the four fdrl CREATE TABLE scripts,
        /// the ALTER that adds ReadyGroundPeople to fdrl.avia_21_day, and the
        /// TerritoryCharacteristic script. An exception from any ExecuteNonQuery call leaves Apply,
        /// so later scripts are never reached. Only the drop script checks for existence. The
        /// CREATE TABLE statements fail if a table of the same name is already there, and the ALTER
        /// fails if avia_21_day is missing or already has that column. Because the added column is
        /// nullable, existing rows simply hold NULL and no default value is needed.
        /// </summary>
        public void Apply()
        {
            //Удаление таблиц
            Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[avia_21_day_temp]') AND type in (N'U'))
DROP TABLE [dbo].[avia_21_day_temp]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[avia_21_Month_temp]') AND type in (N'U'))
DROP TABLE [dbo].[avia_21_Month_temp]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_AVIA_22__REFERENCE_AVIA_22__temp]') AND parent_object_id = OBJECT_ID(N'[dbo].[avia_22_Dinamika_temp]'))
ALTER TABLE [dbo].[avia_22_Dinamika_temp] DROP CONSTRAINT [FK_AVIA_22__REFERENCE_AVIA_22__temp]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[avia_22_Dinamika_temp]') AND type in (N'U'))
DROP TABLE [dbo].[avia_22_Dinamika_temp]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[avia_22_KrupFire_temp]') AND type in (N'U'))
DROP TABLE [dbo].[avia_22_KrupFire_temp]
GO

IF  EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[DF_Avia_23_temp_intime]') AND type = 'D')
BEGIN
ALTER TABLE [dbo].[Avia_23_temp] DROP CONSTRAINT [DF_Avia_23_temp_intime]
END

GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[Avia_23_temp]') AND type in (N'U'))
DROP TABLE [dbo].[Avia_23_temp]
GO
");

            //Создание таблиц

            Database.ExecuteNonQuery(@"CREATE TABLE [fdrl].[avia_21_Month](
	[id] [char](10) NOT NULL,
	[cOKPO] [char](8) NULL,
	[dDate] [smalldatetime] NOT NULL,
	[cKod] [int] NOT NULL,
	[ter] [char](10) NOT NULL,
	[pri_kpri] [char](10) NOT NULL,
	[nKol] [int] NULL,
	[nPl] [numeric](8, 0) NULL,
	[nPl_Verh] [numeric](8, 0) NULL,
	[nPl_podz] [numeric](8, 0) NULL,
	[nPl_nepokr] [numeric](8, 0) NULL,
	[nPl_neles] [numeric](8, 0) NULL,
	[dEdit] [datetime] NULL,
	[cEdit] [char](6) NULL,
	[lAct] [bit] NULL,
	[nLikv] [int] NULL,
 CONSTRAINT [PK_AVIA_21_MONTH] PRIMARY KEY NONCLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Контрольное сообщение о лесных пожарах' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_21_Month'
GO

EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_21_Month'
GO

EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_21_Month'
GO

ALTER TABLE [fdrl].[avia_21_Month]  WITH CHECK ADD  CONSTRAINT [FK_avia_21_Month_Prinad] FOREIGN KEY([pri_kpri])
REFERENCES [fdrl].[Prinad] ([id])
GO

ALTER TABLE [fdrl].[avia_21_Month] CHECK CONSTRAINT [FK_avia_21_Month_Prinad]
GO

ALTER TABLE [fdrl].[avia_21_Month]  WITH CHECK ADD  CONSTRAINT [FK_avia_21_Month_Ter] FOREIGN KEY([ter])
REFERENCES [fdrl].[Ter] ([id])
GO

ALTER TABLE [fdrl].[avia_21_Month] CHECK CONSTRAINT [FK_avia_21_Month_Ter]
GO");

            // Must run before the avia_22_Dinamika script, whose cKod_Fire key references this
            // table's id. The primary key on id is nonclustered and no clustered index is created,
            // so the rows are stored as a heap. id_ISDM is an IDENTITY column starting at 1 and
            // stepping by 1, but it is not the key, so an insert supplies id itself and leaves
            // id_ISDM to the server. The constraint named FK_avia_22_KrupFire_avia_22_KrupFire
            // actually ties pri_kpri to fdrl.Prinad, not to this table. Every nullable code column
            // is only checked against its lookup table when it holds a value. extreme_ball, as
            // numeric(1,0), holds a single digit, -9 to 9.
            Database.ExecuteNonQuery(@"CREATE TABLE [fdrl].[avia_22_KrupFire](
	[id] [char](10) NOT NULL,
	[cOKPO] [char](8) NULL,
	[dDate] [smalldatetime] NOT NULL,
	[nNumber] [numeric](4, 0) NOT NULL,
	[pri_kpri] [char](10) NOT NULL,
	[ter] [char](10) NOT NULL,
	[nPl_Obnar] [numeric](8, 0) NULL,
	[name_lesh] [varchar](1024) NULL,
	[les_kod] [char](10) NULL,
	[pr_kod] [char](10) NULL,
	[zon_kod] [char](10) NULL,
	[alo_bzo] [char](10) NULL,
	[dEdit] [datetime] NULL,
	[cEdit] [char](6) NULL,
	[lAct] [bit] NULL,
	[id_ISDM] [bigint] IDENTITY(1,1) NOT NULL,
	[fShirota] [float] NULL,
	[fDolgota] [float] NULL,
	[nMStCod] [numeric](5, 0) NULL,
	[cMStName] [varchar](50) NULL,
	[extreme_ball] [numeric](1, 0) NULL,
	[extreme_estimation] [varchar](50) NULL,
	[nRastMst] [numeric](10, 2) NULL,
	[LesnichestvaId] [char](10) NULL,
 CONSTRAINT [PK_AVIA_22_KRUPFIRE] PRIMARY KEY NONCLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Форма 29-ОИП-авиа: Оперативное сообщение о крупных лесных пожарах' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_KrupFire'
GO

EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_KrupFire'
GO

EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_KrupFire'
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_ALO] FOREIGN KEY([alo_bzo])
REFERENCES [fdrl].[ALO] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_ALO]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_avia_22_KrupFire] FOREIGN KEY([pri_kpri])
REFERENCES [fdrl].[Prinad] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_avia_22_KrupFire]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_Les] FOREIGN KEY([les_kod])
REFERENCES [fdrl].[Les] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_Les]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_LesnichestvaId_Lesnichestva] FOREIGN KEY([LesnichestvaId])
REFERENCES [fdrl].[Lesnichestva] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_LesnichestvaId_Lesnichestva]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_Prich] FOREIGN KEY([pr_kod])
REFERENCES [fdrl].[Prich] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_Prich]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_Ter] FOREIGN KEY([ter])
REFERENCES [fdrl].[Ter] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_Ter]
GO

ALTER TABLE [fdrl].[avia_22_KrupFire]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_KrupFire_Zona] FOREIGN KEY([zon_kod])
REFERENCES [fdrl].[Zona] ([id])
GO

ALTER TABLE [fdrl].[avia_22_KrupFire] CHECK CONSTRAINT [FK_avia_22_KrupFire_Zona]
GO");

            // Each row is a time-stamped entry that belongs to one avia_22_KrupFire row through
            // cKod_Fire, which is NOT NULL. The key cascades both ways. Example: deleting fire 'A'
            // deletes all of its Dinamika rows, and changing its id from 'A' to 'B' rewrites their
            // cKod_Fire to 'B'. The constraint named FK_avia_22_Dinamika_avia_22_Dinamika links
            // kod_neosm to fdrl.Nevisad. The other code columns, kod_sost and kod_PlHar, get no
            // foreign key. The area columns are numeric(8,0), which holds whole numbers up to
            // 99,999,999. FireBorderLength keeps two decimals, up to 999,999.99.
            Database.ExecuteNonQuery(@"CREATE TABLE [fdrl].[avia_22_Dinamika](
	[id] [char](10) NOT NULL,
	[cKod_Fire] [char](10) NOT NULL,
	[cKod] [int] NOT NULL,
	[tDateTime] [datetime] NOT NULL,
	[kod_neosm] [char](10) NULL,
	[nPles] [numeric](8, 0) NULL,
	[nPverh] [numeric](8, 0) NULL,
	[nPpodz] [numeric](8, 0) NULL,
	[nPnepokr] [numeric](8, 0) NULL,
	[nPneles] [numeric](8, 0) NULL,
	[kod_sost] [char](10) NULL,
	[kod_PlHar] [char](10) NULL,
	[nPeople] [numeric](4, 0) NULL,
	[nPDPS] [numeric](4, 0) NULL,
	[nTs] [numeric](4, 0) NULL,
	[nBuld] [numeric](4, 0) NULL,
	[nTrakt] [numeric](4, 0) NULL,
	[nPM] [numeric](4, 0) NULL,
	[dEdit] [datetime] NULL,
	[cEdit] [char](6) NULL,
	[lAct] [bit] NULL,
	[nKPO_Nesterov] [numeric](1, 0) NULL,
	[extreme_ball] [numeric](1, 0) NULL,
	[extreme_estimation] [varchar](50) NULL,
	[FireBorderLength] [numeric](8, 2) NULL,
	[nVeter] [numeric](2, 0) NULL,
 CONSTRAINT [PK_AVIA_22_DINAMIKA] PRIMARY KEY NONCLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Форма 29-ОИП-авиа: Динамика' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_Dinamika'
GO

EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_Dinamika'
GO

EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'avia_22_Dinamika'
GO

ALTER TABLE [fdrl].[avia_22_Dinamika]  WITH CHECK ADD  CONSTRAINT [FK_AVIA_22__REFERENCE_AVIA_22_] FOREIGN KEY([cKod_Fire])
REFERENCES [fdrl].[avia_22_KrupFire] ([id])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [fdrl].[avia_22_Dinamika] CHECK CONSTRAINT [FK_AVIA_22__REFERENCE_AVIA_22_]
GO

ALTER TABLE [fdrl].[avia_22_Dinamika]  WITH CHECK ADD  CONSTRAINT [FK_avia_22_Dinamika_avia_22_Dinamika] FOREIGN KEY([kod_neosm])
REFERENCES [fdrl].[Nevisad] ([id])
GO

ALTER TABLE [fdrl].[avia_22_Dinamika] CHECK CONSTRAINT [FK_avia_22_Dinamika_avia_22_Dinamika]
GO");

            // Unlike the other three fdrl tables, this one has a clustered primary key on id. id
            // is its only NOT NULL column, so a row needs nothing but an id. The eight Sr*_id
            // columns all reference fdrl.Sr and the eight Tip*_id columns all reference fdrl.Tip,
            // each through its own named constraint. A NULL in any of them skips the check. Area
            // and cost columns are numeric(10,2), up to 99,999,999.99. The numeric(2,0) counts
            // stop at 99, so a value of 100 in nAps_Nt is rejected with an overflow error.
            Database.ExecuteNonQuery(@"CREATE TABLE [fdrl].[Avia_23](
	[Bzo] [char](6) NULL,
	[lBzo] [bit] NULL,
	[Okpo] [char](8) NULL,
	[Prinad_id] [char](10) NULL,
	[Zona_id] [char](10) NULL,
	[Region] [numeric](1, 0) NULL,
	[nTk] [numeric](1, 0) NULL,
	[nNp] [numeric](4, 0) NULL,
	[dDateOb] [datetime] NULL,
	[Spob_id] [char](10) NULL,
	[nPlob] [numeric](10, 2) NULL,
	[nVeter] [numeric](2, 0) NULL,
	[nKpoOb] [numeric](1, 0) NULL,
	[Prich_id] [char](10) NULL,
	[nRastNp] [numeric](6, 1) NULL,
	[nRastMv] [numeric](6, 1) NULL,
	[nRastPt] [numeric](6, 1) NULL,
	[Poroda_id] [char](10) NULL,
	[Pokrov_id] [char](10) NULL,
	[Katles_id] [char](10) NULL,
	[Katzem_id] [char](10) NULL,
	[dDateSv] [datetime] NULL,
	[dDateNt] [datetime] NULL,
	[nPrki] [numeric](4, 0) NULL,
	[nSpuski] [numeric](4, 0) NULL,
	[nAps] [numeric](3, 0) NULL,
	[nLoh] [numeric](3, 0) NULL,
	[nNas] [numeric](3, 0) NULL,
	[nGruz] [numeric](6, 1) NULL,
	[dDateLok] [datetime] NULL,
	[dDateLik] [datetime] NULL,
	[nKpoLik] [numeric](1, 0) NULL,
	[nPlLes] [numeric](10, 2) NULL,
	[nPlVer] [numeric](10, 2) NULL,
	[nPlPod] [numeric](10, 2) NULL,
	[nPlNepokr] [numeric](10, 2) NULL,
	[nPlNles] [numeric](10, 2) NULL,
	[Tip1_id] [char](10) NULL,
	[Tip2_id] [char](10) NULL,
	[Tip3_id] [char](10) NULL,
	[Tip4_id] [char](10) NULL,
	[Tip5_id] [char](10) NULL,
	[Tip6_id] [char](10) NULL,
	[Tip7_id] [char](10) NULL,
	[Tip8_id] [char](10) NULL,
	[Sr1_id] [char](10) NULL,
	[Sr2_id] [char](10) NULL,
	[Sr3_id] [char](10) NULL,
	[Sr4_id] [char](10) NULL,
	[Sr5_id] [char](10) NULL,
	[Sr6_id] [char](10) NULL,
	[Sr7_id] [char](10) NULL,
	[Sr8_id] [char](10) NULL,
	[dDateFros] [smalldatetime] NULL,
	[nZatrAb] [numeric](10, 2) NULL,
	[nArenda] [numeric](10, 2) NULL,
	[nTushen] [numeric](10, 2) NULL,
	[nZatrSum] [numeric](10, 2) NULL,
	[nAps_Nt] [numeric](2, 0) NULL,
	[nLoh_Nt] [numeric](2, 0) NULL,
	[nNas_Nt] [numeric](2, 0) NULL,
	[nGruz_Nt] [numeric](6, 1) NULL,
	[nAps_Vs] [numeric](2, 0) NULL,
	[nLoh_vs] [numeric](2, 0) NULL,
	[nNas_vs] [numeric](2, 0) NULL,
	[nGruz_vs] [numeric](6, 1) NULL,
	[id] [char](10) NOT NULL,
	[Ter_id] [char](10) NULL,
	[dEdit] [datetime] NULL,
	[cEdit] [char](6) NULL,
	[lAct] [bit] NULL,
	[fShirota] [float] NULL,
	[fDolgota] [float] NULL,
	[lesn] [char](10) NULL,
	[nNKrup] [numeric](4, 0) NULL,
	[nPlLes_ar] [numeric](10, 2) NULL,
	[nPlVer_ar] [numeric](10, 2) NULL,
	[nPlPod_ar] [numeric](10, 2) NULL,
	[nPlNepokr_ar] [numeric](10, 2) NULL,
	[nPlNles_ar] [numeric](10, 2) NULL,
	[PlpokZas] [numeric](10, 2) NULL,
	[PlpokExpl] [numeric](10, 2) NULL,
	[PlpokRez] [numeric](10, 2) NULL,
 CONSTRAINT [PK_Avia_23] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Форма 27-ОИП-авиа: Сведения о ликвидации лесного пожара' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'Avia_23'
GO

EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'Avia_23'
GO

EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'fdrl', @level1type=N'TABLE',@level1name=N'Avia_23'
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Les] FOREIGN KEY([Katles_id])
REFERENCES [fdrl].[Les] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Les]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Lesnichestva] FOREIGN KEY([lesn])
REFERENCES [fdrl].[Lesnichestva] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Lesnichestva]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Pokrov] FOREIGN KEY([Pokrov_id])
REFERENCES [fdrl].[Pokrov] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Pokrov]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Poroda] FOREIGN KEY([Poroda_id])
REFERENCES [fdrl].[Poroda] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Poroda]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Prich] FOREIGN KEY([Prich_id])
REFERENCES [fdrl].[Prich] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Prich]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Prinad] FOREIGN KEY([Prinad_id])
REFERENCES [fdrl].[Prinad] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Prinad]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Spob] FOREIGN KEY([Spob_id])
REFERENCES [fdrl].[Spob] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Spob]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr1] FOREIGN KEY([Sr1_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr1]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr2] FOREIGN KEY([Sr2_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr2]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr3] FOREIGN KEY([Sr3_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr3]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr4] FOREIGN KEY([Sr4_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr4]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr5] FOREIGN KEY([Sr5_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr5]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr6] FOREIGN KEY([Sr6_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr6]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr7] FOREIGN KEY([Sr7_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr7]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Sr8] FOREIGN KEY([Sr8_id])
REFERENCES [fdrl].[Sr] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Sr8]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Ter] FOREIGN KEY([Ter_id])
REFERENCES [fdrl].[Ter] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Ter]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip1] FOREIGN KEY([Tip1_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip1]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip2] FOREIGN KEY([Tip2_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip2]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip3] FOREIGN KEY([Tip3_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip3]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip4] FOREIGN KEY([Tip4_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip4]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip5] FOREIGN KEY([Tip5_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip5]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip6] FOREIGN KEY([Tip6_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip6]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip7] FOREIGN KEY([Tip7_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip7]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Tip8] FOREIGN KEY([Tip8_id])
REFERENCES [fdrl].[Tip] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Tip8]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Zem] FOREIGN KEY([Katzem_id])
REFERENCES [fdrl].[Zem] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Zem]
GO

ALTER TABLE [fdrl].[Avia_23]  WITH CHECK ADD  CONSTRAINT [FK_Avia_23_Zona] FOREIGN KEY([Zona_id])
REFERENCES [fdrl].[Zona] ([id])
GO

ALTER TABLE [fdrl].[Avia_23] CHECK CONSTRAINT [FK_Avia_23_Zona]
GO");

            //Модификация таблиц

            Database.ExecuteNonQuery(@"alter table fdrl.avia_21_day add ReadyGroundPeople int null
GO");

            #region Регистрация характеристик территорий лесничеств

            // Unlike the fdrl tables above, this table goes into dbo and references dbo.Ter
            // through its ter column rather than an id column. Since TerId is char(5), shorter
            // codes are padded with spaces: '12' is stored as '12   '. The clustered key is a
            // uniqueidentifier with no default, so every insert must supply its own value. The
            // unique index on TerId and Year allows one row per territory per year. With
            // IGNORE_DUP_KEY OFF, a second insert for the same TerId and Year 2012 fails with an
            // error instead of being skipped silently.
            Database.ExecuteNonQuery(@"CREATE TABLE [dbo].[TerritoryCharacteristic](
	[TerritoryCharacteristicId] [uniqueidentifier] NOT NULL,
	[TerId] [char](5) NOT NULL,
	[Year] [numeric](4, 0) NOT NULL,
	[ForestFondSquare] [numeric](8, 2) NULL,
	[FireDangerousPeriodBegin] [datetime] NULL,
	[FireDangerousPeriodEnd] [datetime] NULL,
 CONSTRAINT [PK_ParametersByYear] PRIMARY KEY CLUSTERED 
(
	[TerritoryCharacteristicId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [dbo].[TerritoryCharacteristic]  WITH CHECK ADD  CONSTRAINT [FK_TerritoryCharacteristic_Ter] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([ter])
GO

ALTER TABLE [dbo].[TerritoryCharacteristic] CHECK CONSTRAINT [FK_TerritoryCharacteristic_Ter]
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_TerritoryCharacteristic_TerId_Year] ON [dbo].[TerritoryCharacteristic] 
(
	[TerId] ASC,
	[Year] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO");

            #endregion

        }

        public void Revert()
        {
        }

        #endregion

    }
}
