/*
 * Migration 1301 creates two tables in the Yasen schema: FireForecast, which can be linked to a
 * row of dbo.Fires, and FireForecastIteration, where each row belongs to one forecast. Apply runs
 * a single script that creates the tables and their foreign keys. Revert removes the same objects
 * in reverse dependency order.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1301)]
    public class v1301AddFireForecastTables : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Добавление таблиц для хранения прогнозоа развития пожара"; }
        }

        public void Apply()
        {
            // FireForecast has to exist before FireForecastIteration's key can reference it. ON
            // DELETE SET NULL on FiresId means deleting a fire keeps its forecasts and only clears
            // the link. ON DELETE CASCADE means deleting a forecast also deletes its iterations.
            // The separate CHECK CONSTRAINT statements enable both keys after they are added WITH
            // CHECK.
            Database.ExecuteNonQuery(@"
CREATE TABLE [Yasen].[FireForecast](
	[Id] [uniqueidentifier] NOT NULL,
	[Name] [nvarchar](100) NULL,
	[StartDate] [datetime] NOT NULL,
	[HourCount] [smallint] NOT NULL,
	[ArcMinimumLength] [smallint] NOT NULL,
	[ForecastTimeIncrement] [int] NOT NULL,
	[Temperature] [float] NULL,
	[Dewpoint] [float] NULL,
	[WindSpeed] [float] NULL,
	[WindAngle] [float] NULL,
	[FiresId] [char](10) NULL,
 CONSTRAINT [PK_FireForecast] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[FireForecast]  WITH CHECK ADD  CONSTRAINT [FK_FireForecast_Fires] FOREIGN KEY([FiresId])
REFERENCES [dbo].[Fires] ([Id])
ON DELETE SET NULL
GO

ALTER TABLE [Yasen].[FireForecast] CHECK CONSTRAINT [FK_FireForecast_Fires]
GO

CREATE TABLE [Yasen].[FireForecastIteration](
	[Id] [uniqueidentifier] NOT NULL,
	[Date] [datetime] NOT NULL,
	[Area] [float] NULL,
	[WktPolygon] [nvarchar](max) NOT NULL,
	[FireForecastId] [uniqueidentifier] NOT NULL,
 CONSTRAINT [PK_FireForecastIteration] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[FireForecastIteration]  WITH CHECK ADD  CONSTRAINT [FK_FireForecastIteration_FireForecast] FOREIGN KEY([FireForecastId])
REFERENCES [Yasen].[FireForecast] ([Id])
ON DELETE CASCADE
GO

ALTER TABLE [Yasen].[FireForecastIteration] CHECK CONSTRAINT [FK_FireForecastIteration_FireForecast]
GO

");
        }

        public void Revert()
        {
            // The iteration key and table are dropped before FireForecast, because FireForecast
            // cannot be dropped while FK_FireForecastIteration_FireForecast still references it.
            // Every drop is guarded by an IF EXISTS lookup in sys.foreign_keys or sys.objects, so
            // Revert also runs after a partial Apply.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_FireForecastIteration_FireForecast]') AND parent_object_id = OBJECT_ID(N'[Yasen].[FireForecastIteration]'))
ALTER TABLE [Yasen].[FireForecastIteration] DROP CONSTRAINT [FK_FireForecastIteration_FireForecast]
GO

/****** Object:  Table [Yasen].[FireForecastIteration]    Script Date: 01/17/2013 12:07:19 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[FireForecastIteration]') AND type in (N'U'))
DROP TABLE [Yasen].[FireForecastIteration]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_FireForecast_Fires]') AND parent_object_id = OBJECT_ID(N'[Yasen].[FireForecast]'))
ALTER TABLE [Yasen].[FireForecast] DROP CONSTRAINT [FK_FireForecast_Fires]
GO

/****** Object:  Table [Yasen].[FireForecast]    Script Date: 01/17/2013 12:08:26 ******/
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[FireForecast]') AND type in (N'U'))
DROP TABLE [Yasen].[FireForecast]
GO
");
        }
    }
}
