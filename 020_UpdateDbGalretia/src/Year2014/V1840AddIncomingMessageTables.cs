/*
 * Creates a lookup table of incoming-message types and a log table whose rows reference both it
 * and a Ter row, then seeds four type names; Revert drops both tables. Each seeded type gets a
 * fresh GUID, so type ids differ between databases, and migration 1850 has to find these rows by
 * Name. Apply needs the [Yasen] schema and [dbo].[Ter] to exist already, because the script
 * creates tables in that schema and adds a foreign key to Ter.
 */
using System;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1840)]
    public class V1840AddIncomingMessageTables : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление таблиц учета входящих сообщений о нарушениях в лесах"; }
        }

        public void Apply()
        {
            // One script builds both tables: first the type table with its key and a non-unique
            // index on Name, then the log table, its foreign keys and the getdate() default on
            // DateModify, so inserts may leave DateModify out. The type table has to exist before
            // the log table's foreign key to it is added. ON UPDATE CASCADE carries a changed
            // IncomingMessageTypeId over to the log rows that use it, while the Ter key has no
            // action, so a Ter row still referenced by a log row can't be deleted.
            Database.ExecuteNonQuery(String.Format(@"CREATE TABLE [Yasen].[IncomingMessageType](
	[IncomingMessageTypeId] [uniqueidentifier] NOT NULL,
	[Name] [nvarchar](200)  NOT NULL,
 CONSTRAINT [PK_IncomingMessageLog] PRIMARY KEY CLUSTERED 
(
	[IncomingMessageTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

CREATE NONCLUSTERED INDEX [IX_IncomingMessageType_Name] ON [Yasen].[IncomingMessageType] 
(
	[Name] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

CREATE TABLE [Yasen].[IncomingMessageLog](
	[IncomingMessageLogId] [uniqueidentifier] NOT NULL,
	[TerId] [uniqueidentifier] NOT NULL,
	[IncomingMessageTypeId] [uniqueidentifier] NOT NULL,
	[Date] [datetime] NOT NULL,
	[Contact] [nvarchar](max) NULL,
	[Description] [nvarchar](max) NOT NULL,
	[Location] [nvarchar](max) NULL,
	[Measure] [nvarchar](max) NULL,
	[Result] [nvarchar](max) NULL,
	[Receiver] [nvarchar](500) NOT NULL,
	[DateModify] [datetime] NOT NULL,
 CONSTRAINT [PK_IncomingMessageLogId] PRIMARY KEY CLUSTERED 
(
	[IncomingMessageLogId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [Yasen].[IncomingMessageLog]  WITH CHECK ADD  CONSTRAINT [FK_IncomingMessageLog_TerId_Ter_TerId] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([TerId])
GO

ALTER TABLE [Yasen].[IncomingMessageLog] CHECK CONSTRAINT [FK_IncomingMessageLog_TerId_Ter_TerId]
GO

ALTER TABLE [Yasen].[IncomingMessageLog]  WITH CHECK ADD  CONSTRAINT [FK_IncomingMessageLog_IncomingMessageType] FOREIGN KEY([IncomingMessageTypeId])
REFERENCES [Yasen].[IncomingMessageType] ([IncomingMessageTypeId])
ON UPDATE CASCADE
GO

ALTER TABLE [Yasen].[IncomingMessageLog] CHECK CONSTRAINT [FK_IncomingMessageLog_IncomingMessageType]
GO
ALTER TABLE [Yasen].[IncomingMessageLog] ADD  DEFAULT (getdate()) FOR [DateModify]
GO"));

            // Names the seeded table by schema and name for the framework's Insert calls below.
            SchemaQualifiedObjectName incomingMessageType = new SchemaQualifiedObjectName()
            {
                Name = "IncomingMessageType",
                Schema = "Yasen"
            };

            // Each insert pairs a new GUID with a type name; migration 1850 gives these four rows
            // their Code by matching these exact strings, so a changed name here leaves that row
            // without a Code.
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name" }, new string[] { System.Guid.NewGuid().ToString(), "Возгорание" });
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name" }, new string[] { System.Guid.NewGuid().ToString(), "Незаконная рубка" });
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name" }, new string[] { System.Guid.NewGuid().ToString(), "Свалка мусора" });
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name" }, new string[] { System.Guid.NewGuid().ToString(), "Прочие нарушения" });
        }

        public void Revert()
        {
            // Drops both foreign keys first and the log table before the type table, because SQL
            // Server won't drop a table that a foreign key still references. Each step has its own
            // existence check, so objects that are already gone are skipped.
            Database.ExecuteNonQuery(String.Format(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_IncomingMessageLog_IncomingMessageType]') AND parent_object_id = OBJECT_ID(N'[Yasen].[IncomingMessageLog]'))
ALTER TABLE [Yasen].[IncomingMessageLog] DROP CONSTRAINT [FK_IncomingMessageLog_IncomingMessageType]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_IncomingMessageLog_TerId_Ter_TerId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[IncomingMessageLog]'))
ALTER TABLE [Yasen].[IncomingMessageLog] DROP CONSTRAINT [FK_IncomingMessageLog_TerId_Ter_TerId]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[IncomingMessageLog]') AND type in (N'U'))
DROP TABLE [Yasen].[IncomingMessageLog]
GO

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[IncomingMessageType]') AND type in (N'U'))
DROP TABLE [Yasen].[IncomingMessageType]
GO"));

        }
    }
}
