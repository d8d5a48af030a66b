/*
 * Creates one header table with a row per territory and date, plus three child tables, each row
 * tied to a header row: counts per person type, counts per equipment type and counts per aircraft
 * marka. Apply builds the header first, because every child's foreign key points at it, then each
 * child with its lookup links, Caption property and uniqueness rule. Revert takes it all down
 * again, dropping the foreign keys before the tables. Both methods run their work as one script
 * through the Database provider, so Database must be set before either is called.
 */
namespace UpdateDb.Galretia.Year2015
{
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Tags the class with migration number 2290; the other migrations in this group carry 2280 and
    /// 2300.
    /// </summary>
    [Migration(2290)]
    public class AddAvailabilityTables : IMigration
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
            // Fixed Russian description of the change, returned unchanged; neither Apply nor
            // Revert reads it.
            get { return "Добавление таблиц готовности сил и средств пожаротушения"; }
        }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        public void Apply()
        {
            // Preconditions: schema Yasen, dbo.Ter, dbo.Marka, Yasen.PeopleType and
            // Yasen.TechnicType must already exist, or the foreign key steps fail. The unique
            // index on TerId and Date allows one header per territory per date. Each child's
            // unique index allows one row per header and type, so a second People row with the
            // same header and PeopleTypeId is rejected rather than skipped, since IGNORE_DUP_KEY
            // is OFF. Child links to the header cascade on update and delete, so deleting a header
            // removes its counts. Type links cascade only on update, so a type still in use cannot
            // be deleted. Count is smallint, at most 32767.
            this.Database.ExecuteNonQuery(@"CREATE TABLE [Yasen].[AvailabilityResources](
	[AvailabilityResourcesId] [uniqueidentifier] NOT NULL,
	[TerId] [uniqueidentifier] NOT NULL,
	[Date] [datetime] NOT NULL,
 CONSTRAINT [PK_AvailabilityResources] PRIMARY KEY CLUSTERED 
(
	[AvailabilityResourcesId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Готовность сил и средств пожаротушения' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'AvailabilityResources'
GO

ALTER TABLE [Yasen].[AvailabilityResources]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityResources_TerId_Ter] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([TerId])
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_AvailabilityResources_TerId_Date] ON [Yasen].[AvailabilityResources] 
(
	[TerId] ASC,
	[Date] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO


CREATE TABLE [Yasen].[AvailabilityPeople](
	[AvailabilityPeopleId] [uniqueidentifier] NOT NULL,
	[AvailabilityResourcesId] [uniqueidentifier] NOT NULL,
	[PeopleTypeId] [uniqueidentifier] NOT NULL,
	[Count] [smallint] NOT NULL,
 CONSTRAINT [PK_AvailabilityPeople] PRIMARY KEY CLUSTERED 
(
	[AvailabilityPeopleId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Готовность сил пожаротушения' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'AvailabilityPeople'
GO

ALTER TABLE [Yasen].[AvailabilityPeople]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityPeople_AvailabilityResourcesId_AvailabilityResources] FOREIGN KEY([AvailabilityResourcesId])
REFERENCES [Yasen].[AvailabilityResources] ([AvailabilityResourcesId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [Yasen].[AvailabilityPeople]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityPeople_PeopleTypeId_PeopleType] FOREIGN KEY([PeopleTypeId])
REFERENCES [Yasen].[PeopleType] ([PeopleTypeId])
ON UPDATE CASCADE
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_AvailabilityPeople_AvailabilityResourcesId_PeopleTypeId] ON [Yasen].[AvailabilityPeople] 
(
	[AvailabilityResourcesId] ASC,
	[PeopleTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO


CREATE TABLE [Yasen].[AvailabilityTechnic](
	[AvailabilityTechnicId] [uniqueidentifier] NOT NULL,
	[AvailabilityResourcesId] [uniqueidentifier] NOT NULL,
	[TechnicTypeId] [uniqueidentifier] NOT NULL,
	[Count] [smallint] NOT NULL,
 CONSTRAINT [PK_AvailabilityTechnic] PRIMARY KEY CLUSTERED 
(
	[AvailabilityTechnicId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Готовность средств пожаротушения' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'AvailabilityTechnic'
GO

ALTER TABLE [Yasen].[AvailabilityTechnic]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityTechnic_AvailabilityResourcesId_AvailabilityResources] FOREIGN KEY([AvailabilityResourcesId])
REFERENCES [Yasen].[AvailabilityResources] ([AvailabilityResourcesId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [Yasen].[AvailabilityTechnic]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityTechnic_TechnicTypeId_TechnicType] FOREIGN KEY([TechnicTypeId])
REFERENCES [Yasen].[TechnicType] ([TechnicTypeId])
ON UPDATE CASCADE
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_AvailabilityTechnic_AvailabilityResourcesId_TechnicTypeId] ON [Yasen].[AvailabilityTechnic] 
(
	[AvailabilityResourcesId] ASC,
	[TechnicTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE TABLE [Yasen].[AvailabilityAircraft](
	[AvailabilityAircraftId] [uniqueidentifier] NOT NULL,
	[AvailabilityResourcesId] [uniqueidentifier] NOT NULL,
	[MarkaId] [char](10) NOT NULL,
	[Count] [smallint] NOT NULL,
 CONSTRAINT [PK_AvailabilityAircraft] PRIMARY KEY CLUSTERED 
(
	[AvailabilityAircraftId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Готовность воздушных судов' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'AvailabilityAircraft'
GO

ALTER TABLE [Yasen].[AvailabilityAircraft]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityAircraft_AvailabilityResourcesId_AvailabilityResources] FOREIGN KEY([AvailabilityResourcesId])
REFERENCES [Yasen].[AvailabilityResources] ([AvailabilityResourcesId])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [Yasen].[AvailabilityAircraft]  WITH CHECK ADD  CONSTRAINT [FK_AvailabilityAircraft_MarkaId_Marka_id_marka] FOREIGN KEY([MarkaId])
REFERENCES [dbo].[Marka] ([id_marka])
ON UPDATE CASCADE
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_AvailabilityAircraft_AvailabilityResourcesId_MarkaId] ON [Yasen].[AvailabilityAircraft] 
(
	[AvailabilityResourcesId] ASC,
	[MarkaId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO
");
        }

        /// <summary>
        /// Reverts this instance.
        /// </summary>
        public void Revert()
        {
            // Every drop is guarded by an existence check, so Revert skips absent objects and does
            // not fail when the tables were only partly created or are already gone. All seven
            // foreign keys go first, found in sys.foreign_keys by name and owning table. That
            // clears the links between the tables before any table is dropped, and the three child
            // tables then go before the header. Indexes, primary keys and Caption properties are
            // removed with their tables. Every row stored in the four tables is lost, and the link
            // to dbo.Ter goes with the header.
            this.Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityResources_TerId_Ter]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityResources]'))
ALTER TABLE [Yasen].[AvailabilityResources] DROP CONSTRAINT [FK_AvailabilityResources_TerId_Ter]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityPeople_AvailabilityResourcesId_AvailabilityResources]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityPeople]'))
ALTER TABLE [Yasen].[AvailabilityPeople] DROP CONSTRAINT [FK_AvailabilityPeople_AvailabilityResourcesId_AvailabilityResources]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityPeople_PeopleTypeId_PeopleType]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityPeople]'))
ALTER TABLE [Yasen].[AvailabilityPeople] DROP CONSTRAINT [FK_AvailabilityPeople_PeopleTypeId_PeopleType]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityTechnic_AvailabilityResourcesId_AvailabilityResources]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityTechnic]'))
ALTER TABLE [Yasen].[AvailabilityTechnic] DROP CONSTRAINT [FK_AvailabilityTechnic_AvailabilityResourcesId_AvailabilityResources]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityTechnic_TechnicTypeId_TechnicType]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityTechnic]'))
ALTER TABLE [Yasen].[AvailabilityTechnic] DROP CONSTRAINT [FK_AvailabilityTechnic_TechnicTypeId_TechnicType]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityAircraft_AvailabilityResourcesId_AvailabilityResources]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityAircraft]'))
ALTER TABLE [Yasen].[AvailabilityAircraft] DROP CONSTRAINT [FK_AvailabilityAircraft_AvailabilityResourcesId_AvailabilityResources]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_AvailabilityAircraft_MarkaId_Marka_id_marka]') AND parent_object_id = OBJECT_ID(N'[Yasen].[AvailabilityAircraft]'))
ALTER TABLE [Yasen].[AvailabilityAircraft] DROP CONSTRAINT [FK_AvailabilityAircraft_MarkaId_Marka_id_marka]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[AvailabilityPeople]') AND type in (N'U'))
DROP TABLE [Yasen].[AvailabilityPeople]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[AvailabilityTechnic]') AND type in (N'U'))
DROP TABLE [Yasen].[AvailabilityTechnic]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[AvailabilityAircraft]') AND type in (N'U'))
DROP TABLE [Yasen].[AvailabilityAircraft]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[AvailabilityResources]') AND type in (N'U'))
DROP TABLE [Yasen].[AvailabilityResources]
GO
");
        }
    }
}
