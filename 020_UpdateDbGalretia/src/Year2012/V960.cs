/*
 * Creates the table dbo._UnstructuredData with raw T-SQL and registers it as a message type in
 * dbo._MessageType. Both steps run only when the table does not exist yet.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(960)]
    public class v960 : IMigration
    {
        private static SchemaQualifiedObjectName unstructuredData = new SchemaQualifiedObjectName { Name = "_UnstructuredData", Schema = "dbo" };
        private static SchemaQualifiedObjectName messageType = new SchemaQualifiedObjectName { Name = "_MessageType", Schema = "dbo" };
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Добавление таблицы _UnstructuredData";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            if (!Database.TableExists(unstructuredData))
            {
                // id is a char(10) clustered primary key, and nDataLen is a smallint, so it holds
                // at most 32767. bData and cTag use the image and text types, and TEXTIMAGE_ON
                // places their data on the PRIMARY filegroup.
                Database.ExecuteNonQuery(@"
CREATE TABLE [dbo].[_UnstructuredData](
	[id] [char](10) NOT NULL,
	[nDataLen] [smallint] NULL,
	[bData] [image] NULL,
	[cTag] [text] NULL,
	[id_parent] [char](10) NULL,
 CONSTRAINT [PK__UNSTRUCTEDDATA] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
				");

                // The insert sits inside the existence check, so running Apply again does not add
                // a second _MessageType row. Its cTable value names the new table, and the flags
                // are passed as the strings "1", "-1" and "0".
                Database.Insert(messageType, new[] { "cName", "cTable", "lShowInQueue", "nVipType", "lUseTempTable" }, new[] { "Неструктурированные данные", "_UnstructuredData", "1", "-1", "0" });
            }
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
        }
    }
}
