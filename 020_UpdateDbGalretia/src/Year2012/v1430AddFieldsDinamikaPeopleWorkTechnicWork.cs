/*
 * Adds FireManager, Description and DangerNP to dbo.Dinamika, and a Planned column to
 * Yasen.PeopleWork and Yasen.TechnicWork. Each add or remove is guarded by table and column
 * existence checks. So Apply and Revert run without error on databases that lack a table or
 * already have a column. Revert removes exactly the columns Apply adds, using the same name
 * constants.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1430)]
    public class v1430AddFieldsDinamikaPeopleWorkTechnicWork : IMigration
    {
        /// <summary>
        /// These schema-qualified names are shared by Apply and Revert. Dinamika is in dbo, while
        /// PeopleWork and TechnicWork are in Yasen.
        /// </summary>
        SchemaQualifiedObjectName Dinamika = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Dinamika" };
        SchemaQualifiedObjectName PeopleWork = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "PeopleWork" };
        SchemaQualifiedObjectName TechnicWork = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicWork" };

        /// <summary>
        /// The name constants keep Apply and Revert in step, and Planned is used in two tables.
        /// </summary>
        private const string fireManager = "FireManager";
        private const string description = "Description";
        private const string dangerNP = "DangerNP";
        private const string planned = "Planned";

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление полей в таблицы Dinamika PeopleWork TechnicWork"; }
        }

        /// <summary>
        /// A missing table skips its whole block, and each column is removed only if it is present.
        /// </summary>
        public void Revert()
        {
            if (Database.TableExists(Dinamika))
            {
                if (Database.ColumnExists(Dinamika, fireManager))
                    Database.RemoveColumn(Dinamika, fireManager);
                if (Database.ColumnExists(Dinamika, description))
                    Database.RemoveColumn(Dinamika, description);
                if (Database.ColumnExists(Dinamika, dangerNP))
                    Database.RemoveColumn(Dinamika, dangerNP);
            }

            if (Database.TableExists(PeopleWork))
                if (Database.ColumnExists(PeopleWork, planned))
                    Database.RemoveColumn(PeopleWork, planned);

            if (Database.TableExists(TechnicWork))
                if (Database.ColumnExists(TechnicWork, planned))
                    Database.RemoveColumn(TechnicWork, planned);
            
        }

        public void Apply()
        {
            if (Database.TableExists(Dinamika))
            {
                if (!Database.ColumnExists(Dinamika, fireManager))
                    Database.AddColumn(Dinamika, new Column(fireManager, new ColumnType(DbType.AnsiString, 100), ColumnProperty.Null, null));

                if (!Database.ColumnExists(Dinamika, description))
                    Database.AddColumn(Dinamika, new Column(description, new ColumnType(DbType.AnsiString, 400), ColumnProperty.Null, null));

                // DangerNP is NOT NULL, so it carries a default of false that fills the existing
                // Dinamika rows.
                if (!Database.ColumnExists(Dinamika, dangerNP))
                    Database.AddColumn(Dinamika, new Column(dangerNP, ColumnType.Boolean, ColumnProperty.NotNull, false));
            }

            // Planned is a nullable Int16 in both tables, so existing rows need no default.
            if (Database.TableExists(PeopleWork))
                if (!Database.ColumnExists(PeopleWork, planned))
                    Database.AddColumn(PeopleWork, new Column(planned, ColumnType.Int16, ColumnProperty.Null, null));

            if (Database.TableExists(TechnicWork))
                if (!Database.ColumnExists(TechnicWork, planned))
                    Database.AddColumn(TechnicWork, new Column(planned, ColumnType.Int16, ColumnProperty.Null, null));
        }
    }
}
