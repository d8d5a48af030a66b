/*
 * Creates the _RecievedDataCopy table with its keys and defaults when the table is absent, and
 * adds two nullable columns to gpsPoint and gpsEvent when they are missing. It then sets Fires
 * send policies for two abonent groups through DataSendPolicyHelper. Each schema step is guarded
 * by an existence check. The two policy calls at the end run every time Apply runs.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using System.Data;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(355)]
    public class v355ModifyChitaStructAndSendPolicy : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправление стркутуры БД для Читы и политик отправки данных"; }
        }

        public void Apply()
        {
            // Several SQL Server batches separated by GO lines. The foreign keys cascade updates
            // and deletes from _MessageType and _ServerLogin, and the defaults give lAct 1 and
            // lOnlyOneSend 0 when an insert omits them.
            string script = @"
CREATE TABLE [dbo].[_RecievedDataCopy](
	[id] [char](10) NOT NULL,
	[cName] [varchar](100) NOT NULL,
	[nMessageType] [smallint] NOT NULL,
	[cAbonent] [char](10) NOT NULL,
	[lAct] [bit] NOT NULL,
	[cServerLogin] [char](10) NOT NULL,
	[lOnlyOneSend] [bit] NOT NULL,
	[Parameter] [varchar](50) NULL,
 CONSTRAINT [PK__RecievedDataCopy] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

GO

ALTER TABLE [dbo].[_RecievedDataCopy]  WITH CHECK ADD  CONSTRAINT [FK__RecievedDataCopy__MessageType1] FOREIGN KEY([nMessageType])
REFERENCES [dbo].[_MessageType] ([id])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [dbo].[_RecievedDataCopy] CHECK CONSTRAINT [FK__RecievedDataCopy__MessageType1]
GO

ALTER TABLE [dbo].[_RecievedDataCopy]  WITH CHECK ADD  CONSTRAINT [FK__RecievedDataCopy__ServerLogin] FOREIGN KEY([cServerLogin])
REFERENCES [dbo].[_ServerLogin] ([id])
ON UPDATE CASCADE
ON DELETE CASCADE
GO

ALTER TABLE [dbo].[_RecievedDataCopy] CHECK CONSTRAINT [FK__RecievedDataCopy__ServerLogin]
GO

ALTER TABLE [dbo].[_RecievedDataCopy] ADD  CONSTRAINT [DF__RecievedDataCopy_lAct]  DEFAULT ((1)) FOR [lAct]
GO

ALTER TABLE [dbo].[_RecievedDataCopy] ADD  CONSTRAINT [DF__RecievedDataCopy_lOnlyOneSend]  DEFAULT ((0)) FOR [lOnlyOneSend]
GO
";
            if (!Database.TableExists("_RecievedDataCopy"))
            {
                // GO is a batch separator for SQL Server tools, not a T-SQL statement, so the
                // script is cut at each newline followed by GO and each piece runs as its own
                // command. The CREATE TABLE piece therefore completes before the ALTER TABLE
                // pieces refer to the table.
                string[] scriptSeparated = script.Split(new string[] { "\nGO" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var s in scriptSeparated)
                    Database.ExecuteNonQuery(s);
            }

            // dEdit is a nullable DateTime, so existing gpsPoint rows get NULL in it.
            if (!Database.ColumnExists("gpsPoint", "dEdit"))
                Database.AddColumn("gpsPoint", new Column("dEdit", ColumnType.DateTime(), ColumnProperty.Null));

            if (!Database.ColumnExists("gpsEvent", "IdGpsGRE"))
                Database.AddColumn("gpsEvent", new Column("IdGpsGRE", new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.Null));

            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            //для разделения на группы - убрать данные из дочерних групп (чтобы пожары отсылались из дочерних групп)
            AbonentGroup01032012 parentGroup = helper.GetGroup("Стационарные");
            helper.SetSendPolicy(parentGroup, "Fires", new String[] { "$Parent" }, false);

            // This group gets "$All" where the parent group got "$Parent". What these tokens and
            // the false flag mean is decided inside DataSendPolicyHelper.
            AbonentGroup01032012 parentGroup2 = helper.GetGroup("Стационарные. Отчитывающиеся");
            helper.SetSendPolicy(parentGroup2, "Fires", new String[] { "$All" }, false);
        }

        public void Revert()
        {

        }
    }
}
