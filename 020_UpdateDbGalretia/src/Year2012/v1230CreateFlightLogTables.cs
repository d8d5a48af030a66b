/*
 * Migration 1230 adds three tables in the Galretia schema: a flight log header, plus work-plan
 * rows and landing-point rows that belong to a log. Revert removes them again. Apply and Revert
 * each build one multi-batch T-SQL script and pass it to the Database provider's ExecuteNonQuery,
 * so nothing else is read or written from C#. Revert works in the opposite order to Apply: the
 * child tables go first, then FlightLog.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// The attribute registers this class with the migrator framework under number 1230.
    /// </summary>
    [Migration(1230)]
    public class v1230CreateFlightLogTables : IMigration
    {
        #region Implementation of IMigration

        /// <summary>
        /// Apply and Revert use this provider without a null check, so it must be assigned before
        /// either one is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gives the migration a fixed human-readable description, in Russian, about adding the
        /// flight log tables.
        /// </summary>
        public string Name
        {
            // The text is a constant, so it reads the same for Apply and Revert.
            get { return "Добавление таблиц для создания бортового журнала"; }
        }

        /// <summary>
        /// Unlike Revert, this script has no existence checks. It expects none of the three tables
        /// or their constraints to exist yet, and a second run errors at the first CREATE TABLE.
        /// </summary>
        public void Apply()
        {
            #region Запрос CREATE

            // GO is a client batch separator, not T-SQL, so this script runs only if
            // ExecuteNonQuery splits it at GO lines. FlightLog must be created before the two
            // child tables that reference it. Schema Galretia and tables dbo.ALO, dbo.Marka,
            // dbo.Nalet, Galretia.Route and Galretia.RoutePoint must already exist. Deleting a
            // FlightLog row deletes its landing points but only nulls FlightLogId on its work-plan
            // rows. Deleting a RoutePoint also deletes its landing points. A Route or an ALO row
            // still referenced through RouteId or AoId cannot be deleted. The numeric(p,0) columns
            // hold whole numbers of up to p digits, so Pressure stops at 9999 and Kpo at 9.
            string sql =
                @"
SET ANSI_PADDING ON
GO

CREATE TABLE [Galretia].[FlightLog](
	[Id] [uniqueidentifier] NOT NULL,
	[Date] [datetime] NOT NULL,
	[PlaneNumber] [nvarchar](20) NULL,
	[RequestNumber] [nvarchar](20) NULL,
	[PlaneCommander] [nvarchar](100) NULL,
	[PilotObserver] [nvarchar](100) NULL,
	[ChekingMan] [nvarchar](100) NULL,
	[NextFireNumber] [numeric](4, 0) NULL,
	[NextReportNumber] [numeric](4, 0) NULL,
	[Kpo] [numeric](1, 0) NULL,
	[Altitude] [numeric](5, 0) NULL,
	[WindDirection] [numeric](3, 0) NULL,
	[WindSpeed] [numeric](3, 0) NULL,
	[Pressure] [numeric](4, 0) NULL,
	[SafeAltitude] [numeric](5, 0) NULL,
	[AbId] [uniqueidentifier] NULL,
	[AoId] [uniqueidentifier] NULL,
	[PlaneId] [char](10) NULL,
	[RouteId] [uniqueidentifier] NOT NULL,
	[NaletId] [char](10) NULL,
 CONSTRAINT [PK_FlightLog] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Galretia].[FlightLog]  WITH CHECK ADD  CONSTRAINT [FK_FlightLog_ALO] FOREIGN KEY([AbId])
REFERENCES [dbo].[ALO] ([AloId])
ON DELETE SET NULL
GO

ALTER TABLE [Galretia].[FlightLog] CHECK CONSTRAINT [FK_FlightLog_ALO]
GO

ALTER TABLE [Galretia].[FlightLog]  WITH CHECK ADD  CONSTRAINT [FK_FlightLog_ALO1] FOREIGN KEY([AoId])
REFERENCES [dbo].[ALO] ([AloId])
GO

ALTER TABLE [Galretia].[FlightLog] CHECK CONSTRAINT [FK_FlightLog_ALO1]
GO

ALTER TABLE [Galretia].[FlightLog]  WITH CHECK ADD  CONSTRAINT [FK_FlightLog_Marka] FOREIGN KEY([PlaneId])
REFERENCES [dbo].[Marka] ([id_marka])
ON DELETE SET NULL
GO

ALTER TABLE [Galretia].[FlightLog] CHECK CONSTRAINT [FK_FlightLog_Marka]
GO

ALTER TABLE [Galretia].[FlightLog]  WITH CHECK ADD  CONSTRAINT [FK_FlightLog_Nalet] FOREIGN KEY([NaletId])
REFERENCES [dbo].[Nalet] ([id])
ON DELETE SET NULL
GO

ALTER TABLE [Galretia].[FlightLog] CHECK CONSTRAINT [FK_FlightLog_Nalet]
GO

ALTER TABLE [Galretia].[FlightLog]  WITH CHECK ADD  CONSTRAINT [FK_FlightLog_Route] FOREIGN KEY([RouteId])
REFERENCES [Galretia].[Route] ([Id])
GO

ALTER TABLE [Galretia].[FlightLog] CHECK CONSTRAINT [FK_FlightLog_Route]
GO

CREATE TABLE [Galretia].[FlightLogWorkPlan](
	[Id] [uniqueidentifier] NOT NULL,
	[PlanText] [nvarchar](500) NULL,
	[FlightLogId] [uniqueidentifier] NULL,
 CONSTRAINT [PK_FlightLogWorkPlan] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Galretia].[FlightLogWorkPlan]  WITH CHECK ADD  CONSTRAINT [FK_FlightLogWorkPlan_FlightLog] FOREIGN KEY([FlightLogId])
REFERENCES [Galretia].[FlightLog] ([Id])
ON DELETE SET NULL
GO

ALTER TABLE [Galretia].[FlightLogWorkPlan] CHECK CONSTRAINT [FK_FlightLogWorkPlan_FlightLog]
GO

CREATE TABLE [Galretia].[FlightLogLandingPoint](
	[Id] [uniqueidentifier] NOT NULL,
	[SunRise] [datetime] NULL,
	[SunSet] [datetime] NULL,
	[Temperature] [float] NULL,
	[Pressure] [numeric](4, 0) NULL,
	[WindDirection] [numeric](3, 0) NULL,
	[WindSpeed] [numeric](3, 0) NULL,
	[RoutePointId] [uniqueidentifier] NOT NULL,
	[FlightLogId] [uniqueidentifier] NOT NULL,
 CONSTRAINT [PK_FlightLogLandingPoint] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Galretia].[FlightLogLandingPoint]  WITH CHECK ADD  CONSTRAINT [FK_FlightLogLandingPoint_FlightLog] FOREIGN KEY([FlightLogId])
REFERENCES [Galretia].[FlightLog] ([Id])
ON DELETE CASCADE
GO

ALTER TABLE [Galretia].[FlightLogLandingPoint] CHECK CONSTRAINT [FK_FlightLogLandingPoint_FlightLog]
GO

ALTER TABLE [Galretia].[FlightLogLandingPoint]  WITH CHECK ADD  CONSTRAINT [FK_FlightLogLandingPoint_RoutePoint] FOREIGN KEY([RoutePointId])
REFERENCES [Galretia].[RoutePoint] ([Id])
ON DELETE CASCADE
GO

ALTER TABLE [Galretia].[FlightLogLandingPoint] CHECK CONSTRAINT [FK_FlightLogLandingPoint_RoutePoint]
GO
";

            #endregion

            // Besides the cascades described above, some deletes only clear a column. Deleting the
            // ALO row named in AbId, or the Marka or Nalet row named in PlaneId or NaletId, just
            // sets that FlightLog column to null and leaves the log in place.
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Removes what Apply created by dropping FlightLogWorkPlan and FlightLogLandingPoint
        /// before FlightLog. SQL Server will not drop a table that another table's foreign key
        /// still references.
        /// </summary>
        public void Revert()
        {
            #region Запрос DROP

            // Each statement first checks sys.foreign_keys, or sys.objects with type U for user
            // tables, and acts only if the object is present. So the script also works after a
            // partial Apply. Dropping a table also removes the foreign keys it owns, so the order
            // that matters is that both child tables are gone before FlightLog.
            string sql =
@"
IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLogWorkPlan_FlightLog]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLogWorkPlan]'))
ALTER TABLE [Galretia].[FlightLogWorkPlan] DROP CONSTRAINT [FK_FlightLogWorkPlan_FlightLog]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Galretia].[FlightLogWorkPlan]') AND type in (N'U'))
DROP TABLE [Galretia].[FlightLogWorkPlan]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLogLandingPoint_FlightLog]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLogLandingPoint]'))
ALTER TABLE [Galretia].[FlightLogLandingPoint] DROP CONSTRAINT [FK_FlightLogLandingPoint_FlightLog]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLogLandingPoint_RoutePoint]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLogLandingPoint]'))
ALTER TABLE [Galretia].[FlightLogLandingPoint] DROP CONSTRAINT [FK_FlightLogLandingPoint_RoutePoint]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Galretia].[FlightLogLandingPoint]') AND type in (N'U'))
DROP TABLE [Galretia].[FlightLogLandingPoint]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLog_ALO]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLog]'))
ALTER TABLE [Galretia].[FlightLog] DROP CONSTRAINT [FK_FlightLog_ALO]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLog_Marka]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLog]'))
ALTER TABLE [Galretia].[FlightLog] DROP CONSTRAINT [FK_FlightLog_Marka]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLog_Nalet]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLog]'))
ALTER TABLE [Galretia].[FlightLog] DROP CONSTRAINT [FK_FlightLog_Nalet]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_FlightLog_Route]') AND parent_object_id = OBJECT_ID(N'[Galretia].[FlightLog]'))
ALTER TABLE [Galretia].[FlightLog] DROP CONSTRAINT [FK_FlightLog_Route]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Galretia].[FlightLog]') AND type in (N'U'))
DROP TABLE [Galretia].[FlightLog]
GO

";
            #endregion

            // Because every step is guarded, a second Revert finds nothing to drop and changes
            // nothing. Like Apply, it relies on the provider splitting the script at its GO lines.
            Database.ExecuteNonQuery(sql);
        }

        #endregion
    }
}
