/*
 * Creates the dbo.FireHazard table, keyed by a uniqueidentifier Id. It holds coordinates, a
 * creation date, a five-character territory code and optional links to dbo.Ter and dbo.Okatok;
 * Revert drops the table. Apply runs only when the table is missing and Revert only when it
 * exists, so each does nothing when the database is already in its target state. The whole
 * definition, defaults and foreign keys included, is sent as a single script.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3040)]
    public class V3040AddFireHazardsTable : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление таблицы FireHazard - Пожароопасные объекты Лесного дозора в системе Ясень-2";
            }
        }

        private readonly SchemaQualifiedObjectName fireHazard =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "FireHazard" };

        public void Apply()
        {
            if (!Database.TableExists(fireHazard))
            {
                // Latitude and Longitude are numeric(19,8), which keeps eight decimal places.
                // Defaults fill Latitude, Longitude, CreationDate and TerCode when an insert
                // leaves them out, while TerId and OkatokId stay NULL unless given. The foreign
                // keys need dbo.Ter and dbo.Okatok to exist already, with TerId and OkatokId
                // columns.
                Database.ExecuteNonQuery(@"
CREATE TABLE [dbo].[FireHazard](
	[Id] [uniqueidentifier] NOT NULL,
	[ExternalId] [nvarchar](100) NULL,
	[Latitude] [numeric](19, 8) NOT NULL,
	[Longitude] [numeric](19, 8) NOT NULL,
	[CreationDate] [datetime] NOT NULL,
	[TerCode] [char](5) NOT NULL,
	[TerId] [uniqueidentifier] NULL,
	[OkatokId] [uniqueidentifier] NULL,
	[Description] [nvarchar](100) NULL,
 CONSTRAINT [PK_FireHazard] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [dbo].[FireHazard] ADD  CONSTRAINT [DF_FireHazard_Latitude]  DEFAULT ((0)) FOR [Latitude]
GO

ALTER TABLE [dbo].[FireHazard] ADD  CONSTRAINT [DF_FireHazard_Longitude]  DEFAULT ((0)) FOR [Longitude]
GO

ALTER TABLE [dbo].[FireHazard] ADD  CONSTRAINT [DF_FireHazard_CreationDate]  DEFAULT ('01-01-01') FOR [CreationDate]
GO

ALTER TABLE [dbo].[FireHazard] ADD  CONSTRAINT [DF_FireHazard_TerCode]  DEFAULT (' ') FOR [TerCode]
GO

ALTER TABLE [dbo].[FireHazard]  WITH CHECK ADD  CONSTRAINT [FK_FireHazard_OkatokId_Okatok] FOREIGN KEY([OkatokId])
REFERENCES [dbo].[Okatok] ([OkatokId])
GO

ALTER TABLE [dbo].[FireHazard] CHECK CONSTRAINT [FK_FireHazard_OkatokId_Okatok]

ALTER TABLE [dbo].[FireHazard]  WITH CHECK ADD  CONSTRAINT [FK_FireHazard_TerId_Ter] FOREIGN KEY([TerId])
REFERENCES [dbo].[Ter] ([TerId])
GO

ALTER TABLE [dbo].[FireHazard] CHECK CONSTRAINT [FK_FireHazard_TerId_Ter]

");
            }
        }

        public void Revert()
        {
            if (Database.TableExists(fireHazard))
            {
                // The script checks sys.objects again for a user table (type U) before the DROP,
                // on top of the TableExists check above.
                Database.ExecuteNonQuery(
                    string.Format(@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[FireHazard]') AND type in (N'U'))
DROP TABLE [dbo].[FireHazard]
GO"));
            }
        }

        #endregion
    }
}
