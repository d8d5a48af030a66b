/*
 * Creates a small relational model in schema Yasen with TklProject as its root. TklParticipant and
 * TklStage each belong to a project and are removed with it. TklFlightArea pairs a start and a
 * stop GpsEvent. Five link tables join a stage to flight areas and to rows of avia_22_KrupFire,
 * Avia_23, Fires and ISDMFire. Apply sends one script that creates the tables, then the primary
 * keys, then the foreign keys with their indexes. Revert sends one script that drops everything in
 * reverse dependency order; both go through the Database provider.
 */
using System;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Both methods hand a whole script to Database.ExecuteNonQuery as a single string, with GO
    /// lines marking batch ends the way SQL Server tools read them. No C# logic runs between the
    /// statements.
    /// </summary>
    [Migration(1280)]
    public class v1280CreateTklTables : IMigration
    {
        #region IMigration Members

        /// <summary>
        /// Apply and Revert both call Database directly with no null check, so it has to be
        /// assigned before either one runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Создание таблиц для ТКЛ"; }
        }

        /// <summary>
        /// Создание таблиц для ТКЛ
        /// </summary>
        public void Apply()
        {
            // Order matters here: every table exists before any key, and each primary key exists
            // before a foreign key points at it. SQL Server only lets a foreign key reference a
            // primary or unique key. The Yasen schema and the outside tables
            // fdrl.avia_22_KrupFire, fdrl.Avia_23, dbo.Fires, dbo.ISDMFire and dbo.GpsEvent must
            // already exist, with keyed char(10) Id columns. Each link table's pair key blocks
            // duplicate links and leads with TklStage_Id, so only the second column gets its own
            // index. Deleting a TklProject cascades to its participants and stages, but a stage
            // still named in any link table blocks that delete (NO ACTION).
            Database.ExecuteNonQuery(@"
-- Creating table 'TklProject'
CREATE TABLE [Yasen].[TklProject] (
    [Id] uniqueidentifier  NOT NULL,
    [ModifyDate] datetime  NOT NULL,
    [ExecuteDate] datetime  NULL,
    [Transport] nvarchar(100)  NULL,
    [City] nvarchar(100)  NULL,
    [Comment] nvarchar(1000)  NULL
);
GO

-- Creating table 'TklParticipant'
CREATE TABLE [Yasen].[TklParticipant] (
    [Id] uniqueidentifier  NOT NULL,
    [Fio] nvarchar(100)  NOT NULL,
    [Position] nvarchar(200)  NULL,
    [TklProjectId] uniqueidentifier  NOT NULL
);
GO

-- Creating table 'TklStage'
CREATE TABLE [Yasen].[TklStage] (
    [Id] uniqueidentifier  NOT NULL,
    [Comment] nvarchar(1000)  NULL,
    [VerificationArea] float  NULL,
    [VerificationLesnArea] float  NULL,
    [Media] nvarchar(max)  NULL,
    [Number] smallint  NOT NULL,
    [TklProjectId] uniqueidentifier  NOT NULL
);
GO

-- Creating table 'TklFlightArea'
CREATE TABLE [Yasen].[TklFlightArea] (
    [Id] uniqueidentifier NOT NULL,
    [FlyghtAreaStart_Id] char(10)  NOT NULL,
    [FlightAreaStop_Id] char(10)  NOT NULL
);
GO

-- Creating table 'TklStageTklFlightArea'
CREATE TABLE [Yasen].[TklStageTklFlightArea] (
    [TklStage_Id] uniqueidentifier  NOT NULL,
    [TklFlightArea_Id] uniqueidentifier  NOT NULL
);
GO

-- Creating table 'TklStageavia_22_KrupFire'
CREATE TABLE [Yasen].[TklStageavia_22_KrupFire] (
    [TklStage_Id] uniqueidentifier  NOT NULL,
    [avia_22_KrupFire_Id] char(10)  NOT NULL
);
GO

-- Creating table 'TklStageAvia_23'
CREATE TABLE [Yasen].[TklStageAvia_23] (
    [TklStage_Id] uniqueidentifier  NOT NULL,
    [Avia_23_Id] char(10)  NOT NULL
);
GO

-- Creating table 'TklStageFires'
CREATE TABLE [Yasen].[TklStageFires] (
    [TklStage_Id] uniqueidentifier  NOT NULL,
    [Fires_Id] char(10)  NOT NULL
);
GO

-- Creating table 'TklStageISDMFire'
CREATE TABLE [Yasen].[TklStageISDMFire] (
    [TklStage_Id] uniqueidentifier  NOT NULL,
    [ISDMFire_Id] char(10)  NOT NULL
);
GO

-- --------------------------------------------------
-- Creating all PRIMARY KEY constraints
-- --------------------------------------------------

-- Creating primary key on [Id] in table 'TklProject'
ALTER TABLE [Yasen].[TklProject]
ADD CONSTRAINT [PK_TklProject]
    PRIMARY KEY CLUSTERED ([Id] ASC);
GO

-- Creating primary key on [Id] in table 'TklParticipant'
ALTER TABLE [Yasen].[TklParticipant]
ADD CONSTRAINT [PK_TklParticipant]
    PRIMARY KEY CLUSTERED ([Id] ASC);
GO

-- Creating primary key on [Id] in table 'TklStage'
ALTER TABLE [Yasen].[TklStage]
ADD CONSTRAINT [PK_TklStage]
    PRIMARY KEY CLUSTERED ([Id] ASC);
GO

-- Creating primary key on [Id] in table 'TklFlightArea'
ALTER TABLE [Yasen].[TklFlightArea]
ADD CONSTRAINT [PK_TklFlightArea]
    PRIMARY KEY CLUSTERED ([Id] ASC);
GO

-- Creating primary key on [TklStage_Id], [TklFlightArea_Id] in table 'TklStageTklFlightArea'
ALTER TABLE [Yasen].[TklStageTklFlightArea]
ADD CONSTRAINT [PK_TklStageTklFlightArea]
    PRIMARY KEY NONCLUSTERED ([TklStage_Id], [TklFlightArea_Id] ASC);
GO

-- Creating primary key on [TklStage_Id], [avia_22_KrupFire_Id] in table 'TklStageavia_22_KrupFire'
ALTER TABLE [Yasen].[TklStageavia_22_KrupFire]
ADD CONSTRAINT [PK_TklStageavia_22_KrupFire]
    PRIMARY KEY NONCLUSTERED ([TklStage_Id], [avia_22_KrupFire_Id] ASC);
GO

-- Creating primary key on [TklStage_Id], [Avia_23_Id] in table 'TklStageAvia_23'
ALTER TABLE [Yasen].[TklStageAvia_23]
ADD CONSTRAINT [PK_TklStageAvia_23]
    PRIMARY KEY NONCLUSTERED ([TklStage_Id], [Avia_23_Id] ASC);
GO

-- Creating primary key on [TklStage_Id], [Fires_Id] in table 'TklStageFires'
ALTER TABLE [Yasen].[TklStageFires]
ADD CONSTRAINT [PK_TklStageFires]
    PRIMARY KEY NONCLUSTERED ([TklStage_Id], [Fires_Id] ASC);
GO

-- Creating primary key on [TklStage_Id], [ISDMFire_Id] in table 'TklStageISDMFire'
ALTER TABLE [Yasen].[TklStageISDMFire]
ADD CONSTRAINT [PK_TklStageISDMFire]
    PRIMARY KEY NONCLUSTERED ([TklStage_Id], [ISDMFire_Id] ASC);
GO

-- --------------------------------------------------
-- Creating all FOREIGN KEY constraints
-- --------------------------------------------------

-- Creating foreign key on [TklProjectId] in table 'TklParticipant'
ALTER TABLE [Yasen].[TklParticipant]
ADD CONSTRAINT [FK_TklProjectTklParticipant]
    FOREIGN KEY ([TklProjectId])
    REFERENCES [Yasen].[TklProject]
        ([Id])
    ON DELETE CASCADE ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklProjectTklParticipant'
CREATE INDEX [IX_FK_TklProjectTklParticipant]
ON [Yasen].[TklParticipant]
    ([TklProjectId]);
GO

-- Creating foreign key on [TklStage_Id] in table 'TklStageTklFlightArea'
ALTER TABLE [Yasen].[TklStageTklFlightArea]
ADD CONSTRAINT [FK_TklStageTklFlightArea_TklStage]
    FOREIGN KEY ([TklStage_Id])
    REFERENCES [Yasen].[TklStage]
        ([Id])
    ON DELETE NO ACTION  ON UPDATE NO ACTION;
GO

-- Creating foreign key on [TklFlightArea_Id] in table 'TklStageTklFlightArea'
ALTER TABLE [Yasen].[TklStageTklFlightArea]
ADD CONSTRAINT [FK_TklStageTklFlightArea_TklFlightArea]
    FOREIGN KEY ([TklFlightArea_Id])
    REFERENCES [Yasen].[TklFlightArea]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklStageTklFlightArea_TklFlightArea'
CREATE INDEX [IX_FK_TklStageTklFlightArea_TklFlightArea]
ON [Yasen].[TklStageTklFlightArea]
    ([TklFlightArea_Id]);
GO

-- Creating foreign key on [TklProjectId] in table 'TklStage'
ALTER TABLE [Yasen].[TklStage]
ADD CONSTRAINT [FK_TklProjectTklStage]
    FOREIGN KEY ([TklProjectId])
    REFERENCES [Yasen].[TklProject]
        ([Id])
    ON DELETE CASCADE ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklProjectTklStage'
CREATE INDEX [IX_FK_TklProjectTklStage]
ON [Yasen].[TklStage]
    ([TklProjectId]);
GO

-- Creating foreign key on [TklStage_Id] in table 'TklStageavia_22_KrupFire'
ALTER TABLE [Yasen].[TklStageavia_22_KrupFire]
ADD CONSTRAINT [FK_TklStageavia_22_KrupFire_TklStage]
    FOREIGN KEY ([TklStage_Id])
    REFERENCES [Yasen].[TklStage]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;
GO

-- Creating foreign key on [avia_22_KrupFire_Id] in table 'TklStageavia_22_KrupFire'
ALTER TABLE [Yasen].[TklStageavia_22_KrupFire]
ADD CONSTRAINT [FK_TklStageavia_22_KrupFire_avia_22_KrupFire]
    FOREIGN KEY ([avia_22_KrupFire_Id])
    REFERENCES [fdrl].[avia_22_KrupFire]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklStageavia_22_KrupFire_avia_22_KrupFire'
CREATE INDEX [IX_FK_TklStageavia_22_KrupFire_avia_22_KrupFire]
ON [Yasen].[TklStageavia_22_KrupFire]
    ([avia_22_KrupFire_Id]);
GO

-- Creating foreign key on [TklStage_Id] in table 'TklStageAvia_23'
ALTER TABLE [Yasen].[TklStageAvia_23]
ADD CONSTRAINT [FK_TklStageAvia_23_TklStage]
    FOREIGN KEY ([TklStage_Id])
    REFERENCES [Yasen].[TklStage]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;
GO

-- Creating foreign key on [Avia_23_Id] in table 'TklStageAvia_23'
ALTER TABLE [Yasen].[TklStageAvia_23]
ADD CONSTRAINT [FK_TklStageAvia_23_Avia_23]
    FOREIGN KEY ([Avia_23_Id])
    REFERENCES [fdrl].[Avia_23]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklStageAvia_23_Avia_23'
CREATE INDEX [IX_FK_TklStageAvia_23_Avia_23]
ON [Yasen].[TklStageAvia_23]
    ([Avia_23_Id]);
GO

-- Creating foreign key on [TklStage_Id] in table 'TklStageFires'
ALTER TABLE [Yasen].[TklStageFires]
ADD CONSTRAINT [FK_TklStageFires_TklStage]
    FOREIGN KEY ([TklStage_Id])
    REFERENCES [Yasen].[TklStage]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;
GO

-- Creating foreign key on [Fires_Id] in table 'TklStageFires'
ALTER TABLE [Yasen].[TklStageFires]
ADD CONSTRAINT [FK_TklStageFires_Fires]
    FOREIGN KEY ([Fires_Id])
    REFERENCES [dbo].[Fires]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklStageFires_Fires'
CREATE INDEX [IX_FK_TklStageFires_Fires]
ON [Yasen].[TklStageFires]
    ([Fires_Id]);
GO

-- Creating foreign key on [TklStage_Id] in table 'TklStageISDMFire'
ALTER TABLE [Yasen].[TklStageISDMFire]
ADD CONSTRAINT [FK_TklStageISDMFire_TklStage]
    FOREIGN KEY ([TklStage_Id])
    REFERENCES [Yasen].[TklStage]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;
GO

-- Creating foreign key on [ISDMFire_Id] in table 'TklStageISDMFire'
ALTER TABLE [Yasen].[TklStageISDMFire]
ADD CONSTRAINT [FK_TklStageISDMFire_ISDMFire]
    FOREIGN KEY ([ISDMFire_Id])
    REFERENCES [dbo].[ISDMFire]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklStageISDMFire_ISDMFire'
CREATE INDEX [IX_FK_TklStageISDMFire_ISDMFire]
ON [Yasen].[TklStageISDMFire]
    ([ISDMFire_Id]);
GO

-- Creating foreign key on [FlyghtAreaStart_Id] in table 'TklFlightArea'
ALTER TABLE [Yasen].[TklFlightArea]
ADD CONSTRAINT [FK_TklFlightAreaGpsEvent]
    FOREIGN KEY ([FlyghtAreaStart_Id])
    REFERENCES [dbo].[GpsEvent]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklFlightAreaGpsEvent'
CREATE INDEX [IX_FK_TklFlightAreaGpsEvent]
ON [Yasen].[TklFlightArea]
    ([FlyghtAreaStart_Id]);
GO

-- Creating foreign key on [FlightAreaStop_Id] in table 'TklFlightArea'
ALTER TABLE [Yasen].[TklFlightArea]
ADD CONSTRAINT [FK_TklFlightAreaGpsEvent1]
    FOREIGN KEY ([FlightAreaStop_Id])
    REFERENCES [dbo].[GpsEvent]
        ([Id])
    ON DELETE NO ACTION ON UPDATE NO ACTION;

-- Creating non-clustered index for FOREIGN KEY 'FK_TklFlightAreaGpsEvent1'
CREATE INDEX [IX_FK_TklFlightAreaGpsEvent1]
ON [Yasen].[TklFlightArea]
    ([FlightAreaStop_Id]);
GO

-- --------------------------------------------------
-- Script has ended
-- --------------------------------------------------
");
        }

        /// <summary>
        /// Удаление таблиц для ТКЛ
        /// </summary>
        public void Revert()
        {
            // Drops run in reverse dependency order because SQL Server refuses to drop a table
            // that another table's foreign key still references. The five link tables go first,
            // then TklFlightArea, TklStage and TklParticipant, and TklProject last. For each table
            // the script drops its foreign keys and then the table, which also takes its indexes
            // and primary key. Every statement is guarded by IF EXISTS against sys.foreign_keys or
            // sys.objects with type U, so the script still runs when some of these objects are
            // absent. Tables in dbo and fdrl are left as they are.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageavia_22_KrupFire_avia_22_KrupFire]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageavia_22_KrupFire]'))
ALTER TABLE [Yasen].[TklStageavia_22_KrupFire] DROP CONSTRAINT [FK_TklStageavia_22_KrupFire_avia_22_KrupFire]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageavia_22_KrupFire_TklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageavia_22_KrupFire]'))
ALTER TABLE [Yasen].[TklStageavia_22_KrupFire] DROP CONSTRAINT [FK_TklStageavia_22_KrupFire_TklStage]
GO

/****** Object:  Table [Yasen].[TklStageavia_22_KrupFire]    Script Date: 12/06/2012 14:06:26 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStageavia_22_KrupFire]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStageavia_22_KrupFire]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageAvia_23_Avia_23]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageAvia_23]'))
ALTER TABLE [Yasen].[TklStageAvia_23] DROP CONSTRAINT [FK_TklStageAvia_23_Avia_23]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageAvia_23_TklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageAvia_23]'))
ALTER TABLE [Yasen].[TklStageAvia_23] DROP CONSTRAINT [FK_TklStageAvia_23_TklStage]
GO

/****** Object:  Table [Yasen].[TklStageAvia_23]    Script Date: 12/06/2012 14:07:01 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStageAvia_23]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStageAvia_23]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageFires_Fires]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageFires]'))
ALTER TABLE [Yasen].[TklStageFires] DROP CONSTRAINT [FK_TklStageFires_Fires]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageFires_TklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageFires]'))
ALTER TABLE [Yasen].[TklStageFires] DROP CONSTRAINT [FK_TklStageFires_TklStage]
GO

/****** Object:  Table [Yasen].[TklStageFires]    Script Date: 12/06/2012 14:07:19 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStageFires]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStageFires]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageISDMFire_ISDMFire]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageISDMFire]'))
ALTER TABLE [Yasen].[TklStageISDMFire] DROP CONSTRAINT [FK_TklStageISDMFire_ISDMFire]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageISDMFire_TklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageISDMFire]'))
ALTER TABLE [Yasen].[TklStageISDMFire] DROP CONSTRAINT [FK_TklStageISDMFire_TklStage]
GO

/****** Object:  Table [Yasen].[TklStageISDMFire]    Script Date: 12/06/2012 14:07:32 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStageISDMFire]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStageISDMFire]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageTklFlightArea_TklFlightArea]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageTklFlightArea]'))
ALTER TABLE [Yasen].[TklStageTklFlightArea] DROP CONSTRAINT [FK_TklStageTklFlightArea_TklFlightArea]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklStageTklFlightArea_TklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStageTklFlightArea]'))
ALTER TABLE [Yasen].[TklStageTklFlightArea] DROP CONSTRAINT [FK_TklStageTklFlightArea_TklStage]
GO

/****** Object:  Table [Yasen].[TklStageTklFlightArea]    Script Date: 12/06/2012 14:07:47 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStageTklFlightArea]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStageTklFlightArea]
GO


IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklFlightAreaGpsEvent]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklFlightArea]'))
ALTER TABLE [Yasen].[TklFlightArea] DROP CONSTRAINT [FK_TklFlightAreaGpsEvent]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklFlightAreaGpsEvent1]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklFlightArea]'))
ALTER TABLE [Yasen].[TklFlightArea] DROP CONSTRAINT [FK_TklFlightAreaGpsEvent1]
GO

/****** Object:  Table [Yasen].[TklFlightArea]    Script Date: 12/06/2012 14:08:15 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklFlightArea]') AND type in (N'U'))
DROP TABLE [Yasen].[TklFlightArea]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklProjectTklStage]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklStage]'))
ALTER TABLE [Yasen].[TklStage] DROP CONSTRAINT [FK_TklProjectTklStage]
GO

/****** Object:  Table [Yasen].[TklStage]    Script Date: 12/06/2012 14:08:33 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklStage]') AND type in (N'U'))
DROP TABLE [Yasen].[TklStage]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_TklProjectTklParticipant]') AND parent_object_id = OBJECT_ID(N'[Yasen].[TklParticipant]'))
ALTER TABLE [Yasen].[TklParticipant] DROP CONSTRAINT [FK_TklProjectTklParticipant]
GO

/****** Object:  Table [Yasen].[TklParticipant]    Script Date: 12/06/2012 14:08:46 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklParticipant]') AND type in (N'U'))
DROP TABLE [Yasen].[TklParticipant]
GO

/****** Object:  Table [Yasen].[TklProject]    Script Date: 12/06/2012 14:09:00 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[TklProject]') AND type in (N'U'))
DROP TABLE [Yasen].[TklProject]
GO

");
        }

        #endregion
    }
}
