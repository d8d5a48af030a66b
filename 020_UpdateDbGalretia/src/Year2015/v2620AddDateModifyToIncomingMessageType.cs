/*
 * Adds a non-null DateModify datetime column to Yasen.IncomingMessageType, with a getdate()
 * default. It then replaces a trigger that stamps DateModify with the current time on every
 * inserted or updated row. Revert drops the trigger and then the column.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2620)]
    public class v2620AddDateModifyToIncomingMessageType : IMigration
    {
        /// <summary>
        /// The same schema-qualified table name is used by Apply and Revert.
        /// </summary>
        private readonly SchemaQualifiedObjectName IncomingMessageType = new SchemaQualifiedObjectName { Name = "IncomingMessageType", Schema = "Yasen" };
        public ELNOVIK.Migrator.Framework.ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление DateModify в таблицу IncomingMessageType"; } }

        public void Apply()
        {
            // The column check lets Apply run again without failing. The getdate() default
            // supplies a value for existing rows, which the NotNull property requires.
            if (!Database.ColumnExists(IncomingMessageType, "DateModify"))
                Database.AddColumn(IncomingMessageType, new Column("DateModify", DbType.DateTime, ColumnProperty.NotNull, "getdate()"));
            // The trigger is dropped if present and then recreated, so a rerun replaces it. It
            // matches rows through IncomingMessageTypeId from the inserted pseudo-table.
            if (Database.TableExists(IncomingMessageType))
                Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[IncomingMessageType_DateModify]'))
DROP TRIGGER [Yasen].[IncomingMessageType_DateModify]
GO
CREATE TRIGGER Yasen.IncomingMessageType_DateModify
	ON  Yasen.IncomingMessageType
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update Yasen.IncomingMessageType set DateModify=GETDATE() where IncomingMessageTypeId in (select IncomingMessageTypeId from inserted)
END
");
        }

        public void Revert()
        {
            // The trigger is dropped first so it never outlives the DateModify column it updates.
            // Neither step checks for existence, so both must be present.
            Database.ExecuteNonQuery("Drop trigger Yasen.IncomingMessageType_DateModify");
            Database.RemoveColumn(IncomingMessageType, "DateModify");
        }
    }
}
