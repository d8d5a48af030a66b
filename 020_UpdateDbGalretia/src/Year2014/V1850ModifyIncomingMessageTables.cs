/*
 * Adds a numeric Code to each incoming-message type, sets codes 1 to 4 on the four types seeded by
 * migration 1840, inserts three new types with codes 5 to 7, then replaces the Name index with a
 * unique index on Name and Code. Revert undoes these steps in reverse order. Code is added as
 * nullable because the existing rows have no value until the updates by Name fill it in.
 */
using System;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1850)]
    public class V1850ModifyIncomingMessageTables : IMigration
    {
        /// <summary>
        /// Target of the column, update and insert calls in both Apply and Revert.
        /// </summary>
        private SchemaQualifiedObjectName incomingMessageType = new SchemaQualifiedObjectName()
        {
            Schema = "Yasen",
            Name = "IncomingMessageType",
        };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение таблиц учета входящих сообщений о нарушениях в лесах"; }
        }

        public void Apply()
        {
            Database.AddColumn(incomingMessageType, new Column("Code", ColumnType.Int16(), ColumnProperty.Null));

            // Each update matches the exact seeded name; a row whose Name differs keeps a null
            // Code.
            Database.Update(incomingMessageType, new string[] { "Code" }, new string[] { "1" }, "Name = 'Возгорание'");
            Database.Update(incomingMessageType, new string[] { "Code" }, new string[] { "2" }, "Name = 'Незаконная рубка'");
            Database.Update(incomingMessageType, new string[] { "Code" }, new string[] { "3" }, "Name = 'Свалка мусора'");
            Database.Update(incomingMessageType, new string[] { "Code" }, new string[] { "4" }, "Name = 'Прочие нарушения'");

            // The new types receive their Code at insert time, so they need no later update.
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name", "Code" }, new string[] { System.Guid.NewGuid().ToString(), "Жалобы граждан", "5" });
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name", "Code" }, new string[] { System.Guid.NewGuid().ToString(), "Оказание консультационных услуг", "6" });
            Database.Insert(incomingMessageType, new string[] { "IncomingMessageTypeId", "Name", "Code" }, new string[] { System.Guid.NewGuid().ToString(), "Звонки не по темам", "7" });

            Database.ChangeColumn(incomingMessageType, "Code", ColumnType.Int16(), true);
            // After this, a second row with the same Name and Code fails to insert, while the same
            // Name with a different Code is still accepted.
            Database.ExecuteNonQuery(String.Format(@"IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[Yasen].[IncomingMessageType]') AND name = N'IX_IncomingMessageType_Name')
DROP INDEX [IX_IncomingMessageType_Name] ON [Yasen].[IncomingMessageType] WITH ( ONLINE = OFF )
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_IncomingMessageType_Name_Code] ON [Yasen].[IncomingMessageType] 
(
	[Name] ASC,
	[Code] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO"));
        }

        public void Revert()
        {
            // The types added with codes 5 to 7 are removed while Code still identifies them.
            Database.ExecuteNonQuery("DELETE FROM [Yasen].[IncomingMessageType] WHERE [Code] IN (5, 6, 7)");
            // The indexes are swapped back before the column is removed, since SQL Server won't
            // drop a column that an index still uses. The restored IX_IncomingMessageType_Name is
            // created UNIQUE, so this step fails if two remaining rows share a Name.
            Database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[Yasen].[IncomingMessageType]') AND name = N'IX_IncomingMessageType_Name_Code')
			DROP INDEX [IX_IncomingMessageType_Name_Code] ON [Yasen].[IncomingMessageType] WITH ( ONLINE = OFF )
			GO
			
			CREATE UNIQUE NONCLUSTERED INDEX [IX_IncomingMessageType_Name] ON [Yasen].[IncomingMessageType] 
			(
				[Name] ASC
			)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
			GO"));
            Database.RemoveColumn(incomingMessageType, "Code");
        }
    }
}
