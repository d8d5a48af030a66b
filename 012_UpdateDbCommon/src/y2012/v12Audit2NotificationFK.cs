/*
 * Links notifications to audit records by adding a nullable Guid column AuditId to
 * Common.Notification, with a foreign key to Common.Audit.AuditId. The key is added only in the
 * same run that adds the column, so a database that already has the column but no key is left
 * unchanged. Revert removes the column if present.
 */
using System;
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Common.y2012
{
    [Migration(12)]
    public class v12Audit2NotificationFK : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Создание связующего FK между сущностями аудита и уведомлений"; } }

        public void Apply()
        {
            var notification = new SchemaQualifiedObjectName
            {
                Name = "Notification",
                Schema = "Common"
            };

            var audit = new SchemaQualifiedObjectName
                        {
                            Name = "Audit",
                            Schema = "Common"
                        };

            if (!Database.ColumnExists(notification, "AuditId"))
            {
                // Nullable, so existing notification rows need no audit value when the column is
                // added.
                Database.AddColumn(notification, new Column("AuditId", new ColumnType(DbType.Guid), ColumnProperty.Null));

                // NoAction for both referential actions means changes to an audit row never
                // cascade into notifications.
                if(!Database.ConstraintExists(notification, "FK_Notification_Audit"))
                    Database.AddForeignKey("FK_Notification_Audit",
                                           notification, "AuditId",
                                           audit, "AuditId",
                                           true,
                                           ForeignKeyConstraint.NoAction,
                                           ForeignKeyConstraint.NoAction);
            }
        }

        public void Revert()
        {
            var notification = new SchemaQualifiedObjectName
            {
                Name = "Notification",
                Schema = "Common"
            };

            // The existence check makes Revert a no-op when the column is already gone.
            if (Database.ColumnExists(notification, "AuditId"))
                Database.RemoveColumn(notification, "AuditId");
        }
    }
}
