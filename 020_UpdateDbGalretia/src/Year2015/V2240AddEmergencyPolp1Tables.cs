/*
 * Creates five tables in the Yasen schema for the data captioned as section 2 of form 1-ЛО.
 * EmergencyType is a lookup, EmergencyInfo is a header row tied to a territory and a type, and
 * EmergencyAffect, EmergencyDistrict and EmergencyKpo hold rows that belong to one EmergencyInfo.
 * Apply runs a single script for the tables, keys, captions and indexes, then seeds EmergencyType
 * with three rows for 2015. Revert drops every foreign key first and then the five tables.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
	[Migration(2240)]
	public class V2240AddEmergencyPolp1Tables : IMigration
	{
		#region Implementation of IMigration

		/// <summary>
		/// Provider that runs all SQL here. Apply and Revert use it without a null check, so it
		/// must be assigned before either is called.
		/// </summary>
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			// Fixed Russian title of the migration. It has no effect on the schema.
			get { return "Добавление таблиц из Раздела 2 формы 1-ЛО \"Пожарная опасность и назначение  режимов\""; }
		}

		/// <summary>
		/// Objects are created so that each referenced table exists before a foreign key points at
		/// it: EmergencyType before EmergencyInfo, and EmergencyInfo before its three child tables.
		/// dbo.Ter and dbo.RNK must already exist, or those constraints fail. Each child links to
		/// EmergencyInfo with ON UPDATE and ON DELETE CASCADE, so deleting an EmergencyInfo row
		/// also deletes its Affect, District and Kpo rows. The district link to dbo.RNK cascades
		/// the delete in EmergencyDistrict, where the column is NOT NULL. In EmergencyAffect and
		/// EmergencyKpo the column is nullable and is set to NULL instead.
		/// </summary>
		public void Apply()
		{
			// The unique indexes allow one Affect row and one Kpo row per EmergencyInfo, district
			// and date, and one District row per EmergencyInfo and district. SQL Server treats
			// NULLs as equal in a unique index, so for a given EmergencyInfo and date only one
			// Affect row, and one Kpo row, can have a NULL district. Kpo is numeric(1,0), holding
			// -9 to 9. IsAllTerritory and DateModify are NOT NULL with no default, so every
			// EmergencyInfo insert must supply them.
			Database.ExecuteNonQuery(@"CREATE TABLE [Yasen].[EmergencyType](
	[EmergencyTypeId] [uniqueidentifier] NOT NULL,
	[Code] [numeric](2, 0) NOT NULL,
	[Name] [varchar](256) NOT NULL,
	[ShortName] [varchar](100) NOT NULL,
	[Year] [numeric](4, 0) NOT NULL,
 CONSTRAINT [PK_EmergencyType] PRIMARY KEY CLUSTERED 
(
	[EmergencyTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Вид режима лесопожарной ситуации' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'EmergencyType'
GO

CREATE TABLE [Yasen].[EmergencyInfo](
	[EmergencyInfoId] [uniqueidentifier] NOT NULL,
	[TerId] [uniqueidentifier] NOT NULL,
	[EmergencyTypeId] [uniqueidentifier] NOT NULL,
	[BeginDate] [datetime] NULL, 
	[BeginAct] [varchar](2000) NULL, 
	[EndDate] [datetime] NULL, 
	[EndAct] [varchar](2000) NULL,
	[IsAllTerritory] [bit] NOT NULL,
	[Description] [varchar](max) NULL, 
	[DateModify] [datetime] NOT NULL,
 CONSTRAINT [PK_EmergencyInfo] PRIMARY KEY CLUSTERED 
(
	[EmergencyInfoId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Форма №1-ЛО. Раздел 2. Пожарная опасность и назначение режимов' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'EmergencyInfo'
GO

ALTER TABLE [Yasen].EmergencyInfo  WITH CHECK ADD  CONSTRAINT [FK_EmergencyInfo_EmergencyTypeId_EmergencyType] FOREIGN KEY([EmergencyTypeId])
REFERENCES [Yasen].[EmergencyType] ([EmergencyTypeId])
GO

ALTER TABLE [Yasen].EmergencyInfo  WITH CHECK ADD  CONSTRAINT [FK_EmergencyInfo_TerId_Ter] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([TerId])
GO

CREATE TABLE [Yasen].[EmergencyAffect](
	[EmergencyAffectId] [uniqueidentifier] NOT NULL,
	[EmergencyInfoId] [uniqueidentifier] NOT NULL,
	[EmergencyAffectDate] [datetime] NOT NULL, 
	[MunicipalDistrictId] [uniqueidentifier] NULL,
	[DeadCount] [smallint] NULL, 
	[InjuredCount] [smallint] NULL, 
	[DamagedCount] [smallint] NULL, 
	[Description] [varchar](max) NULL, 
 CONSTRAINT [PK_EmergencyAffect] PRIMARY KEY CLUSTERED 
(
	[EmergencyAffectId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Ущерб от ЧС (Форма №1-ЛО. Раздел 2. Пожарная опасность и назначение режимов)' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'EmergencyAffect'
GO

ALTER TABLE [Yasen].[EmergencyAffect]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyAffect_MunicipalDistrictId_RNK] FOREIGN KEY([MunicipalDistrictId])
REFERENCES [dbo].[RNK] ([RnkId])
ON UPDATE CASCADE
ON DELETE SET NULL
GO


ALTER TABLE [Yasen].[EmergencyAffect]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyAffect_EmergencyInfoId] FOREIGN KEY([EmergencyInfoId])
REFERENCES [Yasen].[EmergencyInfo] ([EmergencyInfoId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO


CREATE TABLE [Yasen].[EmergencyDistrict](
	[EmergencyDistrictId] [uniqueidentifier] NOT NULL,
	[EmergencyInfoId] [uniqueidentifier] NOT NULL,
	[MunicipalDistrictId] [uniqueidentifier] NOT NULL,
 CONSTRAINT [PK_EmergencyDistrict] PRIMARY KEY CLUSTERED 
(
	[EmergencyDistrictId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Районы введения режимов чрезвычайных лесопожарных ситуаций' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'EmergencyDistrict'
GO

ALTER TABLE [Yasen].[EmergencyDistrict]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyDistrict_MunicipalDistrictId] FOREIGN KEY([MunicipalDistrictId])
REFERENCES [dbo].[RNK] ([RnkId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [Yasen].[EmergencyDistrict]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyDistrict_EmergencyInfoId] FOREIGN KEY([EmergencyInfoId])
REFERENCES [Yasen].[EmergencyInfo] ([EmergencyInfoId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO


CREATE TABLE [Yasen].[EmergencyKpo](
	[EmergencyKpoId] [uniqueidentifier] NOT NULL,
	[EmergencyInfoId] [uniqueidentifier] NOT NULL,
	[MunicipalDistrictId] [uniqueidentifier] NULL,
	[EmergencyKpoDate] [datetime] NOT NULL,
	[Kpo] [numeric] (1,0) NOT NULL,
 CONSTRAINT [PK_EmergencyKpo] PRIMARY KEY CLUSTERED 
(
	[EmergencyKpoId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'КПО по датам (Форма №1-ЛО. Раздел 2. Пожарная опасность и назначение режимов)' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'EmergencyKpo'
GO

ALTER TABLE [Yasen].[EmergencyKpo]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyKpo_MunicipalDistrictId] FOREIGN KEY([MunicipalDistrictId])
REFERENCES [dbo].[RNK] ([RnkId])
ON UPDATE CASCADE
ON DELETE SET NULL
GO


ALTER TABLE [Yasen].[EmergencyKpo]  WITH CHECK ADD  CONSTRAINT [FK_EmergencyKpo_EmergencyInfoId] FOREIGN KEY([EmergencyInfoId])
REFERENCES [Yasen].[EmergencyInfo] ([EmergencyInfoId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

CREATE NONCLUSTERED INDEX [IX_EmergencyInfo_EmergencyTypeId] ON [Yasen].[EmergencyInfo] 
(
	[EmergencyTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO


CREATE NONCLUSTERED INDEX [IX_EmergencyInfo_BeginDate] ON [Yasen].[EmergencyInfo] 
(
	[BeginDate] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE NONCLUSTERED INDEX [IX_EmergencyInfo_EndDate] ON [Yasen].[EmergencyInfo] 
(
	[EndDate] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_EmergencyAffect_EmergencyInfoId_MunicipalDistrictId_EmergencyAffectDate] ON [Yasen].[EmergencyAffect] 
(
	[EmergencyInfoId] ASC,
	[MunicipalDistrictId] ASC,
	[EmergencyAffectDate] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_EmergencyDistrict_EmergencyInfoId_MunicipalDistrictId] ON [Yasen].[EmergencyDistrict] 
(
	[EmergencyInfoId] ASC,
	[MunicipalDistrictId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_EmergencyKpo_EmergencyInfoId_MunicipalDistrictId_EmergencyKpoDate] ON [Yasen].[EmergencyKpo] 
(
	[EmergencyInfoId] ASC,
	[MunicipalDistrictId] ASC,
	[EmergencyKpoDate] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

");
			//Типы
			Database.Insert(new SchemaQualifiedObjectName
				                {
					                Name = "EmergencyType",
					                Schema = "Yasen"
				                },
			                new[] {"EmergencyTypeId", "Code", "Name", "ShortName", "Year"},
			                new[]
				                {
					                "6B5BB0EF-A6C4-488B-91A4-62D69D864B75", "1", "Чрезвычайная  ситуация", "ЧС", "2015"
				                });
			// Seed values are strings in column order: id, Code, Name, ShortName, Year. Fixed
			// GUIDs give every database the same key for each code. The codes fit numeric(2,0) and
			// the year 2015 fits numeric(4,0). EmergencyType has no unique index on Code or Year;
			// only the primary key GUID would reject a repeated row.
			Database.Insert(new SchemaQualifiedObjectName
				                {
					                Name = "EmergencyType",
					                Schema = "Yasen"
				                },
			                new[] {"EmergencyTypeId", "Code", "Name", "ShortName", "Year"},
			                new[]
				                {
					                "0B95EF47-9FA6-44E7-B4A0-CDE47B43F1BA", "2",
					                "Особый  противопожарный  режим",
					                "ОПР", "2015"
				                });
			// Last of the three seed rows. After Apply, EmergencyType holds codes 1, 2 and 3, all
			// for 2015, and the other four tables start empty.
			Database.Insert(new SchemaQualifiedObjectName
				                {
					                Name = "EmergencyType",
					                Schema = "Yasen"
				                },
			                new[] {"EmergencyTypeId", "Code", "Name", "ShortName", "Year"},
			                new[]
				                {
					                "C9150B6F-8B98-4094-BEDF-3F074C9D5492", "3",
					                "Дополнительные требования к пожарной безопасности в лесах",
					                "Доп. тр.", "2015"
				                });
		}

		/// <summary>
		/// Undoes Apply. Every drop is guarded by an existence check, so the method does not fail
		/// when a constraint or table is already gone.
		/// </summary>
		public void Revert()
		{
			// All eight foreign keys are dropped before any table, so the DROP TABLE statements do
			// not depend on one another's order. Each key check matches both the constraint name
			// and its parent table, and each table check requires type U, a user table. Dropping
			// EmergencyType also removes its three seed rows.
			Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyInfo_EmergencyTypeId_EmergencyType]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyInfo]'))
ALTER TABLE [Yasen].[EmergencyInfo] DROP CONSTRAINT [FK_EmergencyInfo_EmergencyTypeId_EmergencyType]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyInfo_TerId_Ter]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyInfo]'))
ALTER TABLE [Yasen].[EmergencyInfo] DROP CONSTRAINT [FK_EmergencyInfo_TerId_Ter]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyAffect_MunicipalDistrictId_RNK]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyAffect]'))
ALTER TABLE [Yasen].[EmergencyAffect] DROP CONSTRAINT [FK_EmergencyAffect_MunicipalDistrictId_RNK]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyAffect_EmergencyInfoId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyAffect]'))
ALTER TABLE [Yasen].[EmergencyAffect] DROP CONSTRAINT [FK_EmergencyAffect_EmergencyInfoId]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyDistrict_MunicipalDistrictId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyDistrict]'))
ALTER TABLE [Yasen].[EmergencyDistrict] DROP CONSTRAINT [FK_EmergencyDistrict_MunicipalDistrictId]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyDistrict_EmergencyInfoId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyDistrict]'))
ALTER TABLE [Yasen].[EmergencyDistrict] DROP CONSTRAINT [FK_EmergencyDistrict_EmergencyInfoId]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyKpo_MunicipalDistrictId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyKpo]'))
ALTER TABLE [Yasen].[EmergencyKpo] DROP CONSTRAINT [FK_EmergencyKpo_MunicipalDistrictId]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_EmergencyKpo_EmergencyInfoId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[EmergencyKpo]'))
ALTER TABLE [Yasen].[EmergencyKpo] DROP CONSTRAINT [FK_EmergencyKpo_EmergencyInfoId]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[EmergencyAffect]') AND type in (N'U'))
DROP TABLE [Yasen].[EmergencyAffect]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[EmergencyDistrict]') AND type in (N'U'))
DROP TABLE [Yasen].[EmergencyDistrict]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[EmergencyKpo]') AND type in (N'U'))
DROP TABLE [Yasen].[EmergencyKpo]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[EmergencyInfo]') AND type in (N'U'))
DROP TABLE [Yasen].[EmergencyInfo]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[EmergencyType]') AND type in (N'U'))
DROP TABLE [Yasen].[EmergencyType]
GO");
		}
		#endregion
	}
}
