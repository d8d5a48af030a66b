/*
 * Rewrites every ALO and Leshoz identifier, together with each column that references one, to a
 * new GUID that PriravoDictionaryHelper.GetGuidForYearAndTer derives from the old value and the
 * row's year. Apply suspends four triggers where they exist and drops the foreign keys into ALO
 * and Leshoz. It then converts the referencing columns before the key columns of ALO and Leshoz
 * themselves, recreates the keys, retypes five columns and turns the triggers back on.
 * ConvertGuidforTable reads distinct (id, year) pairs through a join with the parent table and
 * issues one UPDATE per pair, using getNewGuid for the mapping. Revert is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2014 
{
    [Migration(1910)]
    public class v1910ChangeGuidsinALOLeshozafterCopy : IMigration
    {
        /// <summary>
        /// Schema-qualified names for the non-dbo tables. The object form goes to RemoveConstraint;
        /// the string-based calls (ConvertGuidforTable, AddForeignKey) get "Schema.Name" built by
        /// concatenation. LeshozPart is used only for constraint removal, and later calls spell
        /// "Yasen.LeshozPart" literally.
        /// </summary>
        private readonly SchemaQualifiedObjectName FlightLog = new SchemaQualifiedObjectName {Name = "FlightLog", Schema = "Yasen"};
        private readonly SchemaQualifiedObjectName MeteostationALO = new SchemaQualifiedObjectName { Name = "MeteostationALO", Schema = "Meteo" };
        private readonly SchemaQualifiedObjectName MeteostationLeshoz = new SchemaQualifiedObjectName { Name = "MeteostationLeshoz", Schema = "Meteo" };
        private readonly SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName LeshozPart = new SchemaQualifiedObjectName { Name = "LeshozPart", Schema = "Yasen" };
 
        /// <summary>
        /// Every statement in this class goes through this provider; nothing here assigns it, so it
        /// must be set before Apply runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение Guids в справочник ALO, Leshoz."; }
        }

        public void Apply()
        {

            // These triggers are switched off so they do not run on each row the UPDATEs below
            // rewrite. The IF EXISTS guard turns a step into a no-op on a database without that
            // trigger. They are re-enabled at the end of Apply.
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Meteo].[Meteo_AutoFireKPO]'))\r\nDISABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Insert_FiresId]'))\r\nDISABLE TRIGGER [dbo].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[ISS_DETrigger_Fires]'))\r\nDISABLE TRIGGER [dbo].[ISS_DETrigger_Fires] ON [dbo].[Fires]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[ISS_DETrigger_Nalet]'))\r\nDISABLE TRIGGER [dbo].[ISS_DETrigger_Nalet] ON [dbo].[Nalet]");

            // The keys must go first because parent and child values are rewritten by separate
            // UPDATE statements. With a key in place, moving a child to a new GUID the parent does
            // not yet hold would be rejected. Moving the parent first would be rejected while
            // children still point at the old value.
            Database.RemoveConstraint("DinLS",                      "FK_DinLS_AloId_ALO_AloId");
            Database.RemoveConstraint("Fires",                      "FK_Fires_AloId_ALO_AloId");
            Database.RemoveConstraint("Leshoz",                     "FK_Leshoz_AloId_ALO_AloId");
            Database.RemoveConstraint("Nalet",                      "FK_Nalet_AloId_ALO_AloId");
            Database.RemoveConstraint("NaletOsmotr",                "FK_NaletOsmotr_AloId_ALO_AloId");
            Database.RemoveConstraint(MeteostationALO,              "FK_MeteostationALO_AloId_ALO");
            Database.RemoveConstraint(FlightLog,        "FK_FlightLog_ALO");
            Database.RemoveConstraint(FlightLog,        "FK_FlightLog_ALO1");
            Database.RemoveConstraint("Fires",                      "FK_Fires_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Fires",                      "FK_Fires_LesvoId_Leshoz_LeshozId");
            Database.RemoveConstraint(MeteostationLeshoz,           "FK_MeteostationLeshoz_LeshozId_Leshoz");
            Database.RemoveConstraint(Leaseholder,       "FK_Leaseholder_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint(Leaseholder,       "FK_Leaseholder_LesvoId_Leshoz_LeshozId");
            Database.RemoveConstraint(LeshozPart,          "FK_LeshozPart_LeshozId_Leshoz_LeshozId");

            // Referencing columns are converted before ALO.AloId itself, because
            // ConvertGuidforTable finds each value's year by joining to ALO on the old id. For
            // example, a Fires row and an ALO row both holding X with year 2014 both become
            // GetGuidForYearAndTer(X, 2014, null). If ALO were converted first, the Fires join
            // would find no match and X would stay unchanged.
            ConvertGuidforTable("DinLS",                      "AloId", "ALO",                       "AloId");
            ConvertGuidforTable("Fires",                      "AloId", "ALO",                       "AloId");
            ConvertGuidforTable("Leshoz",                     "AloId", "ALO",                       "AloId");
            ConvertGuidforTable("Nalet",                      "AloId", "ALO",                       "AloId");
            ConvertGuidforTable("NaletOsmotr",                "AloId", "ALO",                       "AloId");
            ConvertGuidforTable(MeteostationALO.Schema + "." + MeteostationALO.Name,         "AloId", "ALO",                       "AloId");
            // FlightLog references ALO through two columns, AbId and AoId. Each gets its own pass
            // and its own key at the end.
            ConvertGuidforTable(FlightLog.Schema + "." + FlightLog.Name,   "AbId",    "ALO",                       "AloId");
            ConvertGuidforTable(FlightLog.Schema + "." + FlightLog.Name,   "AoId",    "ALO",                       "AloId");
            // ALO is joined with itself here, so each row's key is replaced using that row's own
            // year.
            ConvertGuidforTable("ALO",                        "AloId", "ALO",                       "AloId");

            // The Leshoz group follows the same child-before-parent order, ending with
            // Leshoz.LeshozId. Leshoz.AloId was already moved to the new ALO ids above, which does
            // not affect these joins on LeshozId.
            ConvertGuidforTable("Fires",                      "LeshozId", "Leshoz",                    "LeshozId");
            ConvertGuidforTable("Fires",                      "LesvoId",  "Leshoz",                    "LeshozId");
            ConvertGuidforTable(MeteostationLeshoz.Schema + "." + MeteostationLeshoz.Name, "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable(Leaseholder.Schema + "." + Leaseholder.Name,    "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable(Leaseholder.Schema + "." + Leaseholder.Name,    "LesvoId",  "Leshoz", "LeshozId");
            ConvertGuidforTable("Yasen.LeshozPart",           "LesvoId",  "Leshoz",                    "LeshozId");
            ConvertGuidforTable("Leshoz",                     "LeshozId", "Leshoz",                    "LeshozId");
            
            // Each key is recreated with its old name on the converted columns. The two trailing
            // ForeignKeyConstraint values set its referential actions, and they differ per key:
            // Leshoz gets None for both, while MeteostationALO gets Cascade for both.
            Database.AddForeignKey( "FK_DinLS_AloId_ALO_AloId",                                         "DinLS",                      "AloId",    "ALO",                       "AloId",      ForeignKeyConstraint.None,      ForeignKeyConstraint.Cascade);
            Database.AddForeignKey( "FK_Fires_AloId_ALO_AloId",                                         "Fires",                      "AloId",    "ALO",                       "AloId",      ForeignKeyConstraint.None,      ForeignKeyConstraint.Cascade);
            Database.AddForeignKey( "FK_Leshoz_AloId_ALO_AloId",                                        "Leshoz",                     "AloId",    "ALO",                       "AloId",      ForeignKeyConstraint.None,      ForeignKeyConstraint.None);
            Database.AddForeignKey( "FK_Nalet_AloId_ALO_AloId",                                         "Nalet",                      "AloId",    "ALO",                       "AloId",      ForeignKeyConstraint.None,      ForeignKeyConstraint.Cascade);
            Database.AddForeignKey( "FK_NaletOsmotr_AloId_ALO_AloId",                                   "NaletOsmotr",                "AloId",    "ALO",                       "AloId",      ForeignKeyConstraint.None,      ForeignKeyConstraint.Cascade);
            Database.AddForeignKey( "FK_MeteostationALO_AloId_ALO",                                     MeteostationALO.Schema + "." + MeteostationALO.Name,         "AloId", "ALO", "AloId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey( "FK_FlightLog_ALO",                                                 FlightLog.Schema + "." + FlightLog.Name,       "AbId",    "ALO", "AloId", ForeignKeyConstraint.SetNull, ForeignKeyConstraint.None);
            Database.AddForeignKey( "FK_FlightLog_ALO1",                                                FlightLog.Schema + "." + FlightLog.Name,       "AoId",    "ALO", "AloId",ForeignKeyConstraint.None,      ForeignKeyConstraint.None);
            Database.AddForeignKey( "FK_Fires_LeshozId_Leshoz_LeshozId",                                "Fires",                      "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.None, ForeignKeyConstraint.None);
            Database.AddForeignKey( "FK_Fires_LesvoId_Leshoz_LeshozId",                                 "Fires",                      "LesvoId",  "Leshoz", "LeshozId", ForeignKeyConstraint.None, ForeignKeyConstraint.None);
            Database.AddForeignKey( "FK_MeteostationLeshoz_LeshozId_Leshoz",                            MeteostationLeshoz.Schema + "." + MeteostationLeshoz.Name,    "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            // The two Leaseholder keys are built with raw T-SQL: drop the key if it exists, then
            // add it WITH CHECK and re-enable checking. WITH CHECK validates the rows already in
            // the table, so any value the conversion missed makes the statement fail. This first
            // key adds ON UPDATE CASCADE; the next one has no update action.
            Database.ExecuteNonQuery("IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))\r\nALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]\r\n\r\nALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])\r\nREFERENCES [dbo].[Leshoz] ([LeshozId])\r\nON UPDATE CASCADE\r\n\r\nALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]\r\n");
            Database.ExecuteNonQuery("IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LesvoId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))\r\nALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId]\r\n\r\nALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])\r\nREFERENCES [dbo].[Leshoz] ([LeshozId])\r\n\r\nALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId]\r\n\r\n");
            Database.AddForeignKey( "FK_LeshozPart_LeshozId_Leshoz_LeshozId",                           "Yasen.LeshozPart",           "LesvoId",  "Leshoz", "LeshozId", ForeignKeyConstraint.None, ForeignKeyConstraint.Cascade);

            // The retyping runs after the keys are back and the values are already GUID text. Each
            // column gets ColumnType.Guid() with the flag true.
            Database.ChangeColumn("NaletOsmotr", "AloId", ColumnType.Guid(), true);
            Database.ChangeColumn("Meteo.MeteostationALO", "AloId", ColumnType.Guid(), true);
            Database.ChangeColumn("Fires", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Meteo.MeteostationLeshoz", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Yasen.LeshozPart", "LesvoId", ColumnType.Guid(), true);

            // The four triggers are re-enabled under the same existence guard used to disable
            // them.
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Meteo].[Meteo_AutoFireKPO]'))\r\nENABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Insert_FiresId]'))\r\nENABLE TRIGGER [dbo].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[ISS_DETrigger_Fires]'))\r\nENABLE TRIGGER [dbo].[ISS_DETrigger_Fires] ON [dbo].[Fires]");
            Database.ExecuteNonQuery("\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[ISS_DETrigger_Nalet]'))\r\nENABLE TRIGGER [dbo].[ISS_DETrigger_Nalet] ON [dbo].[Nalet]");

        }

        /// <summary>
        /// tableName may be "Schema.Name", because {0}.{1} in the query yields references such as
        /// Meteo.MeteostationALO.AloId. The inner join drops NULL ids and ids with no parent row,
        /// so those values are never rewritten. GROUP BY yields one entry per distinct (id, year)
        /// pair, however many rows share it.
        /// </summary>
        private void ConvertGuidforTable(string tableName, string columnName, string dictionaryName, string dictionaryColumnName)
        {
            // All pairs are collected and the reader is disposed before any UPDATE runs, so no
            // command is issued while the result set is still open.
            var listfromtable = new List<dynamic>();
            using (
                IDataReader reader =
                    Database.ExecuteReader(
                        String.Format(
                            "select {0}.{1}, a.year from {0} inner join {2} as a on {0}.{1} = a.{3} group by {0}.{1}, a.Year",
                            tableName, columnName, dictionaryName, dictionaryColumnName)))
            {
                while (reader.Read())
                    listfromtable.Add(new{oldId = reader[columnName].ToString().Trim(), year = reader["year"] });
            }
            listfromtable.ForEach(x =>
            {
                // The assignment converts the dynamic value to short at run time. It fails unless
                // the dictionary's year column comes back as a smallint.
                short year = x.year;
                string oldId = x.oldId;
                // Each UPDATE rewrites every row holding the old text in one statement. If the
                // same id were paired with two years, the second UPDATE would find no rows left to
                // change. The new value is written with Guid.ToString's default hyphenated form.
                Database.ExecuteNonQuery(String.Format("update {0} set {1}='{2}' where {1}='{3}'",
                    tableName, columnName, getNewGuid(oldId, year, null), oldId));
            });
        }

        /// <summary>
        /// new Guid throws FormatException on text that is not a GUID. ter is passed as null by the
        /// only caller, so the mapping depends on the old id and the year alone.
        /// </summary>
        private Guid getNewGuid(string oldGuid, short year, string ter)
        {
            var oldguid = new Guid(oldGuid);
            return PriravoDictionaryHelper.GetGuidForYearAndTer(oldguid, year, ter);
        }// GetNewGuid 

        /// <summary>
        /// With an empty Revert, rolling this migration back changes nothing in the database.
        /// </summary>
        public void Revert()
        {
        }

    }
}
