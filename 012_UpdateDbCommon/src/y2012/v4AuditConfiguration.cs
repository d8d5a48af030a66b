/*
 * Sets up storage for auditing. It makes sure the Common schema exists, creates Common.Audit and
 * Common.AuditConfiguration, and adds a PersonId column to dbo.User. Each step checks for its
 * object first, so Apply can run on a database where some of them already exist. The schema step
 * comes first because both tables are created inside it.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Common.y2012
{
    [Migration(4)]
    public class v4AuditConfiguration : IMigration
    {

		/// <summary>
		/// Интерфейс для работы с БД
		/// </summary>
		public ITransformationProvider Database { get; set; }


		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
			get { return "Audit tables and configuration"; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлениии БД
		/// </summary>
		public void Apply()
		{
			// CREATE SCHEMA has to be the only statement in its batch, so it is run through
			// execute and guarded by schema_id being null.
			Database.ExecuteNonQuery(
				"IF (schema_id('Common') is null) execute('CREATE SCHEMA [Common] AUTHORIZATION [dbo]')");

			var auditTableName =
				new SchemaQualifiedObjectName { Name = "Audit", Schema = "Common" };
			if (!Database.TableExists(auditTableName))
			{
				// Remark is NOT NULL with a default of an empty string literal, so inserts may
				// omit it. ObjectId and ObjectGuid are both nullable.
				Database.AddTable(
					auditTableName,
					new Column("AuditId", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKey),
					new Column("ObjectType", new ColumnType(DbType.String, 30), ColumnProperty.NotNull),
					new Column("ObjectId", new ColumnType(DbType.String, 10), ColumnProperty.Null),
					new Column("ObjectGuid", new ColumnType(DbType.Guid), ColumnProperty.Null),
					new Column("UserId", new ColumnType(DbType.Guid), ColumnProperty.NotNull),
					new Column("Date", new ColumnType(DbType.DateTime), ColumnProperty.NotNull),
					new Column("ActionId", new ColumnType(DbType.Int32), ColumnProperty.NotNull),
					new Column("Remark", new ColumnType(DbType.String, 300), ColumnProperty.NotNull, "''"),
					new Column("Changes", new ColumnType(DbType.Xml), ColumnProperty.Null));
			}

			var acTableName =
				new SchemaQualifiedObjectName { Name = "AuditConfiguration", Schema = "Common" };
			if (!Database.TableExists(acTableName))
			{
				// New rows get Triggers set to a root element holding an empty fields element
				// unless a value is supplied.
				Database.AddTable(
					acTableName,
					new Column("AuditConfigurationId", new ColumnType(DbType.Guid), ColumnProperty.PrimaryKey),
					new Column("ObjectType", new ColumnType(DbType.String, 30), ColumnProperty.NotNull),
					new Column("Triggers", new ColumnType(DbType.Xml), ColumnProperty.NotNull, "'<root><fields/></root>'"));
			}

			// PersonId is nullable, which lets it be added to a dbo.User table that already holds
			// rows.
			var personIdColumn = new Column("PersonId", new ColumnType(DbType.Guid), ColumnProperty.Null);
			var userTableName = new SchemaQualifiedObjectName { Name = "User", Schema = "dbo" };
			if (!Database.ColumnExists(userTableName, "PersonId"))
				Database.AddColumn(userTableName, personIdColumn);
		}


		/// <summary>
		/// Действие, выполняемое миграцией при отката изменения базы даннвх
		/// </summary>
		public void Revert()
		{
		}
    }
}
