/*
 * Creates a report header table with one row per territory and date, plus two child tables that
 * each hold at most one row per header. The first child holds nullable Plan and Fact pairs of
 * counts and fuel amounts. The second holds counts and money sums for fines, cases and claims.
 * Apply builds the header first, since both children reference it, and Revert drops the children
 * before the header. The child foreign keys have no cascade, so a header cannot be deleted while
 * either of its child rows remains.
 */
namespace UpdateDb.Galretia.Year2015
{
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Migration number 2300, the same value the class name starts with.
    /// </summary>
    [Migration(2300)]
    public class V2300AddFirePreventionLiabilityPolp2Tables: IMigration
    {
        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>The database.</value>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Russian title naming the monthly reporting form whose tables Apply adds; returned
            // unchanged.
            get { return "Добавление таблиц из формы 2-ЛО \"Ежемесячная форма сведений о выполнении противопожарных мероприятий и привлечении к ответственности за лесные пожары\""; }
        }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        public void Apply()
        {
            // Preconditions: schema Yasen and dbo.Ter must exist. DateModify is NOT NULL with no
            // default, so every insert into the header must supply it. The unique indexes on
            // FirePreventionLiabilityId make FirePrevention and FireLiability one-to-one with the
            // header, and a second row for the same header fails with a duplicate key error. All
            // measure columns allow NULL, so an unfilled figure stays NULL rather than 0. The
            // numeric(6,2) fuel columns hold at most 9999.99, so 10000 overflows. The numeric(8,2)
            // money columns hold at most 999999.99. The header's TerId link has no cascade, so a
            // territory with reports cannot be deleted.
            this.Database.ExecuteNonQuery(@"CREATE TABLE [Yasen].[FirePreventionLiability](
	[FirePreventionLiabilityId] [uniqueidentifier] NOT NULL,
	[TerId] [uniqueidentifier] NOT NULL,
	[Date] [datetime] NOT NULL,
	[DateModify] [datetime] NOT NULL,

 CONSTRAINT [PK_FirePreventionLiability] PRIMARY KEY CLUSTERED 
(
	[FirePreventionLiabilityId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[FirePreventionLiability]  WITH CHECK ADD  CONSTRAINT [FK_FirePrevention_TerId_Ter] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([TerId])
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_FirePreventionLiability_TerId_Date] ON [Yasen].[FirePreventionLiability] 
(
	[TerId] ASC,
	[Date] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE TABLE [Yasen].[FirePrevention](
	[FirePreventionId] [uniqueidentifier] NOT NULL,
	[FirePreventionLiabilityId] [uniqueidentifier] NOT NULL,
	[MobGrpAmountPlan] [int] NULL,
	[MobGrpAmountFact] [int] NULL,
	[MobGrpCountPlan] [int] NULL,
	[MobGrpCountFact] [int] NULL,
	[MobGrpUseForestAmountPlan] [int] NULL,
	[MobGrpUseForestAmountFact] [int] NULL,
	[MobGrpUseForestCountPlan] [int] NULL,
	[MobGrpUseForestCountFact] [int] NULL,
	[FightTacticWorkerCountPlan] [int] NULL,
	[FightTacticWorkerCountFact] [int] NULL,
	[FightTacticWorkerUseForestCountPlan] [int] NULL,
	[FightTacticWorkerUseForestCountFact] [int] NULL,
	[FightLeaderCountPlan] [int] NULL,
	[FightLeaderCountFact] [int] NULL,
	[FightLeaderUseForestCountPlan] [int] NULL,
	[FightLeaderUseForestCountFact] [int] NULL,
	[BigFireFightLeaderCountPlan] [int] NULL,
	[BigFireFightLeaderCountFact] [int] NULL,
	[BigFireFightLeaderUseForestCountPlan] [int] NULL,
	[BigFireFightLeaderUseForestCountFact] [int] NULL,
	[FightWorkerCountPlan] [int] NULL,
	[FightWorkerCountFact] [int] NULL,
	[ObserverPilotCountPlan] [int] NULL,
	[ObserverPilotCountFact] [int] NULL,
	[ParachutistCountPlan] [int] NULL,
	[ParachutistCountFact] [int] NULL,
	[ParatrooperCountPlan] [int] NULL,
	[ParatrooperCountFact] [int] NULL,
	[LandFormCountPlan] [int] NULL,
	[LandFormCountFact] [int] NULL,
	[SpecialOrgCountPlan] [int] NULL,
	[SpecialOrgCountFact] [int] NULL,
	[AviaFormCountPlan] [int] NULL,
	[AviaFormCountFact] [int] NULL,
	[AviaGrpCountPlan] [int] NULL,
	[AviaGrpCountFact] [int] NULL,
	[FireFightChemStationCountPlan] [int] NULL,
	[FireFightChemStationCountFact] [int] NULL,
	[MechanizeUnitCountPlan] [int] NULL,
	[MechanizeUnitCountFact] [int] NULL,
	[OtherUnitCountPlan] [int] NULL,
	[OtherUnitCountFact] [int] NULL,
	[FuelsLubricantReservePlan] [numeric](6,2) NULL,
	[FuelsLubricantReserveFact] [numeric](6,2) NULL,
	[FuelsLubricantReserveAviaPlan] [numeric](6,2) NULL,
	[FuelsLubricantReserveAviaFact] [numeric](6,2) NULL,
 CONSTRAINT [PK_FirePrevention] PRIMARY KEY CLUSTERED 
(
	[FirePreventionId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[FirePrevention]  WITH CHECK ADD  CONSTRAINT [FK_FirePrevention_FirePreventionLiabilityId_FirePreventionLiability] FOREIGN KEY([FirePreventionLiabilityId])
REFERENCES [Yasen].[FirePreventionLiability] ([FirePreventionLiabilityId])
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_FirePrevention_FirePreventionLiabilityId] ON [Yasen].[FirePrevention] 
(
	[FirePreventionLiabilityId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE TABLE [Yasen].[FireLiability](
	[FireLiabilityId] [uniqueidentifier] NOT NULL,
	[FirePreventionLiabilityId] [uniqueidentifier] NOT NULL,
	[RaidCount] [int] NULL,
	[ViolationCount] [int] NULL,
	[AdminFineTotalCount][int] NULL,
	[AdminFineCitizenCount][int] NULL,
	[AdminFineCitizenCost][numeric](8,2) NULL,
	[AdminFineOfficialCount][int] NULL,
	[AdminFineOfficialCost][numeric](8,2) NULL,
	[AdminFineJuridicCount][int] NULL,
	[AdminFineJuridicCost][numeric](8,2) NULL,
	[AdminFinePart1Count][int] NULL,
	[AdminFinePart1Cost][numeric](8,2) NULL,
	[AdminFinePart2Count][int] NULL,
	[AdminFinePart2Cost][numeric](8,2) NULL,
	[AdminFinePart3Count][int] NULL,
	[AdminFinePart3Cost][numeric](8,2) NULL,
	[AdminFinePart4Count][int] NULL,
	[AdminFinePart4Cost][numeric](8,2) NULL,
	[CompetMaterialCount][int] NULL,
	[CompetCrimCaseCount][int] NULL,
	[CompetCrimPart3Count][int] NULL,
	[CompetCrimPart4Count][int] NULL,
	[CompetPunishPersonCount][int] NULL,
	[CompetRefusalProceedCount][int] NULL,
	[CompetAppealCount][int] NULL,
	[CompetAppealResultCount][int] NULL,
	[InquiryMaterialCount][int] NULL,
	[InquiryCrimCaseCount][int] NULL,
	[InquiryCrimPart1Count][int] NULL,
	[InquiryCrimPart2Count][int] NULL,
	[InquiryPunishPersonCount][int] NULL,
	[InquiryRefusalProceedCount][int] NULL,
	[InquiryAppealCount][int] NULL,
	[InquiryAppealResultCount][int] NULL,
	[TortActionBroughCost][numeric](8,2) NULL,
	[TortFreeCompensCost][numeric](8,2) NULL,
	[TortActionCost][numeric](8,2) NULL,
	[TortCourtDenyCost][numeric](8,2) NULL,
	[TortCourtAwardCost][numeric](8,2) NULL,
	[TortCourtCompensCost][numeric](8,2) NULL,
 CONSTRAINT [PK_FireLiability] PRIMARY KEY CLUSTERED 
(
	[FireLiabilityId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[FireLiability]  WITH CHECK ADD  CONSTRAINT [FK_FireLiability_FirePreventionLiabilityId_FirePreventionLiability] FOREIGN KEY([FirePreventionLiabilityId])
REFERENCES [Yasen].[FirePreventionLiability] ([FirePreventionLiabilityId])
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_FireLiability_FirePreventionLiabilityId] ON [Yasen].[FireLiability] 
(
	[FirePreventionLiabilityId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO
");
        }

        /// <summary>
        /// Reverts this instance.
        /// </summary>
        public void Revert()
        {
            // Drops the two child tables before the header. Dropping each child also drops its
            // foreign key to the header, and only then can the header go, because SQL Server
            // refuses to drop a table that a foreign key still references. Reversing the order
            // would make the header drop fail. Each drop runs only if its table exists, so missing
            // tables are skipped and a repeated Revert passes. Indexes, primary keys and the
            // header's link to dbo.Ter are removed with their tables, and all stored report data
            // is lost.
            this.Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[FirePrevention]') AND type in (N'U'))
DROP TABLE [Yasen].[FirePrevention]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[FireLiability]') AND type in (N'U'))
DROP TABLE [Yasen].[FireLiability]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[FirePreventionLiability]') AND type in (N'U'))
DROP TABLE [Yasen].[FirePreventionLiability]
GO");
        }
    }
}
