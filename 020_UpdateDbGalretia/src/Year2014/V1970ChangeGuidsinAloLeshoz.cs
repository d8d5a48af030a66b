/*
 * Rewrites the primary keys of the ALO and Leshoz tables, and every foreign-key column pointing at
 * them, to new GUIDs derived per record year. DoMigration first disables triggers and drops the
 * foreign keys, then snapshots ALO into the alo list and converts each referencing column before
 * ALO itself. It repeats the same steps for Leshoz with the leshoz list, re-creates the foreign
 * keys, retypes several columns to Guid and re-enables the triggers. ConvertGuidforAlo and
 * ConvertGuidforLeshoz compute each new id through getNewGuid. The two lists are instance state
 * that must be filled before the matching conversion calls run.
 */
using ELNOVIK.Migrator.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Migration number 1970 for the ELNOVIK migrator; Apply runs the rewrite and Revert is empty,
    /// so the change is not undone by this class.
    /// </summary>
    [Migration(1970)]
    public class V1970ChangeGuidsinAloLeshoz : IMigration
    {
        /// <summary>
        /// Schema-qualified names of the non-dbo tables involved, used both for constraint removal
        /// and, concatenated as "Schema.Name", as table names in SQL.
        /// </summary>
        private readonly SchemaQualifiedObjectName FlightLog = new SchemaQualifiedObjectName()
        {
            Name = "FlightLog",
            Schema = "Yasen"
        };
        private readonly SchemaQualifiedObjectName MeteostationALO = new SchemaQualifiedObjectName()
        {
            Name = "MeteostationALO",
            Schema = "Meteo"
        };
        private readonly SchemaQualifiedObjectName MeteostationLeshoz = new SchemaQualifiedObjectName()
        {
            Name = "MeteostationLeshoz",
            Schema = "Meteo"
        };
        private readonly SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName()
        {
            Name = "Leaseholder",
            Schema = "Yasen"
        };
        private readonly SchemaQualifiedObjectName LeshozPart = new SchemaQualifiedObjectName()
        {
            Name = "LeshozPart",
            Schema = "Yasen"
        };

        /// <summary>
        /// Snapshot of ALO rows (trimmed id, bzo, year) taken before ALO's own keys change;
        /// ConvertGuidforAlo searches it by bzo and year.
        /// </summary>
        private List<dynamic> alo = new List<dynamic>();
        /// <summary>
        /// Snapshot of Leshoz rows (trimmed id, both codes, year) used by ConvertGuidforLeshoz in
        /// the same way.
        /// </summary>
        private List<dynamic> leshoz = new List<dynamic>();

        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Изменение Guids в справочниках ALO, Leshoz."; } }
        /// <summary>
        /// Migrator entry point; passes the injected Database provider to DoMigration.
        /// </summary>
        public void Apply()
        {
            DoMigration(Database);
        }

        public void DoMigration(ITransformationProvider database)
        {
            // Triggers are switched off for the bulk key rewrite, so these updates do not fire
            // them; the two Fires triggers are disabled only when they exist, while this one is
            // disabled unconditionally.
            database.ExecuteNonQuery(@"DISABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");

            database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");

            database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");

            // Every foreign key onto ALO.AloId or Leshoz.LeshozId is dropped first; otherwise
            // changing a parent key or a child value would break the constraint partway through.
            database.RemoveConstraint("DinLS", "FK_DinLS_AloId_ALO_AloId");
            database.RemoveConstraint("Fires", "FK_Fires_AloId_ALO_AloId");
            database.RemoveConstraint("Leshoz", "FK_Leshoz_AloId_ALO_AloId");
            database.RemoveConstraint("Nalet", "FK_Nalet_AloId_ALO_AloId");
            database.RemoveConstraint("NaletOsmotr", "FK_NaletOsmotr_AloId_ALO_AloId");
            database.RemoveConstraint(MeteostationALO, "FK_MeteostationALO_AloId_ALO");
            database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO");
            database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO1");
            database.RemoveConstraint("Fires", "FK_Fires_LeshozId_Leshoz_LeshozId");
            database.RemoveConstraint("Fires", "FK_Fires_LesvoId_Leshoz_LeshozId");
            database.RemoveConstraint(MeteostationLeshoz, "FK_MeteostationLeshoz_LeshozId_Leshoz");
            database.RemoveConstraint(Leaseholder, "FK_Leaseholder_LeshozId_Leshoz_LeshozId");
            database.RemoveConstraint(Leaseholder, "FK_Leaseholder_LesvoId_Leshoz_LeshozId");
            database.RemoveConstraint(LeshozPart, "FK_LeshozPart_LeshozId_Leshoz_LeshozId");

            // Read before any ALO key is rewritten, so the snapshot holds the old ids that the
            // later lookups return.
            using (var reader = database.ExecuteReader("select AloId, alo_bzo, Year from ALO"))
                while (reader.Read())
                {
                    alo.Add(new
                    {
                        id = reader["AloId"].ToString().Trim(),
                        bzo = reader["alo_bzo"],
                        year = reader["Year"]
                    });
                }

            // Child columns are converted before ALO itself because each conversion joins on
            // ALO.AloId; converting ALO first would leave the joins matching nothing. The new id
            // depends only on the joined ALO row's bzo and year, so a child row and its parent
            // receive the same value.
            ConvertGuidforAlo("DinLS", "AloId", database);
            ConvertGuidforAlo("Fires", "AloId", database);
            ConvertGuidforAlo("Leshoz", "AloId", database);
            ConvertGuidforAlo("Nalet", "AloId", database);
            ConvertGuidforAlo("NaletOsmotr", "AloId", database);
            ConvertGuidforAlo(MeteostationALO.Schema + "." + MeteostationALO.Name, "AloId", database);
            // FlightLog has two columns referencing ALO, and each is converted on its own.
            ConvertGuidforAlo(FlightLog.Schema + "." + FlightLog.Name, "AbId", database);
            ConvertGuidforAlo(FlightLog.Schema + "." + FlightLog.Name, "AoId", database);
            ConvertGuidforAlo("ALO", "AloId", database);

            // Read after the ALO pass, so the snapshot's LeshozId values are still the old ones,
            // although Leshoz.AloId has already been rewritten.
            using (var reader = database.ExecuteReader("select LeshozId, cod_leshoz, cod_lesvo, year from Leshoz"))
                while (reader.Read())
                {
                    leshoz.Add(new
                    {
                        id = reader["LeshozId"].ToString().Trim(),
                        codLeshoz = reader["cod_leshoz"],
                        codLesvo = reader["cod_lesvo"],
                        year = reader["year"]
                    });
                }

            ConvertGuidforLeshoz("Fires", "LeshozId", database);
            ConvertGuidforLeshoz("Fires", "LesvoId", database);
            ConvertGuidforLeshoz(MeteostationLeshoz.Schema + "." + MeteostationLeshoz.Name, "LeshozId", database);
            ConvertGuidforLeshoz(Leaseholder.Schema + "." + Leaseholder.Name, "LeshozId", database);
            ConvertGuidforLeshoz(Leaseholder.Schema + "." + Leaseholder.Name, "LesvoId", database);
            ConvertGuidforLeshoz("Yasen.LeshozPart", "LesvoId", database);
            // Leshoz is converted last for the same join reason as ALO.
            ConvertGuidforLeshoz("Leshoz", "LeshozId", database);

            // Foreign keys are re-created once parents and children carry matching new ids; the
            // last two arguments give each key's delete and update rules.
            database.AddForeignKey("FK_DinLS_AloId_ALO_AloId", "DinLS", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            database.AddForeignKey("FK_Fires_AloId_ALO_AloId", "Fires", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            database.AddForeignKey("FK_Leshoz_AloId_ALO_AloId", "Leshoz", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            database.AddForeignKey("FK_Nalet_AloId_ALO_AloId", "Nalet", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            database.AddForeignKey("FK_NaletOsmotr_AloId_ALO_AloId", "NaletOsmotr", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            database.AddForeignKey("FK_MeteostationALO_AloId_ALO", MeteostationALO.Schema + "." + MeteostationALO.Name, "AloId", "ALO", "AloId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            database.AddForeignKey("FK_FlightLog_ALO", FlightLog.Schema + "." + FlightLog.Name, "AbId", "ALO", "AloId", ForeignKeyConstraint.SetNull, ForeignKeyConstraint.NoAction);
            database.AddForeignKey("FK_FlightLog_ALO1", FlightLog.Schema + "." + FlightLog.Name, "AoId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            database.AddForeignKey("FK_Fires_LeshozId_Leshoz_LeshozId", "Fires", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            database.AddForeignKey("FK_Fires_LesvoId_Leshoz_LeshozId", "Fires", "LesvoId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            database.AddForeignKey("FK_MeteostationLeshoz_LeshozId_Leshoz", MeteostationLeshoz.Schema + "." + MeteostationLeshoz.Name, "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            // Raw SQL puts the Leaseholder keys in the Yasen schema. The IF EXISTS guard drops a
            // leftover constraint of the same name before adding it, and WITH CHECK validates
            // existing rows against Leshoz.
            database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]

ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])
REFERENCES [dbo].[Leshoz] ([LeshozId])
ON UPDATE CASCADE

ALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]
"));
            database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LesvoId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId]

ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])
REFERENCES [dbo].[Leshoz] ([LeshozId])

ALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LesvoId_Leshoz_LeshozId]

"));
            database.AddForeignKey("FK_LeshozPart_LeshozId_Leshoz_LeshozId", "Yasen.LeshozPart", "LesvoId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);


            // Columns are retyped to Guid only after the data rewrite and the new foreign keys.
            database.ChangeColumn("NaletOsmotr", "AloId", ColumnType.Guid(), true);
            database.ChangeColumn("Meteo.MeteostationALO", "AloId", ColumnType.Guid(), true);
            database.ChangeColumn("Fires", "LeshozId", ColumnType.Guid(), true);
            database.ChangeColumn("Meteo.MeteostationLeshoz", "LeshozId", ColumnType.Guid(), true);
            database.ChangeColumn("Yasen.LeshozPart", "LesvoId", ColumnType.Guid(), true);

            // The triggers are turned back on, again conditionally for the two Fires triggers.
            database.ExecuteNonQuery(@"ENABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");

            database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");

            database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");
        }

        /// <summary>
        /// Rewrites tableName.columnName for every row that joins to an ALO row, replacing each old
        /// id with one derived from the newest ALO record that has the same bzo.
        /// </summary>
        private void ConvertGuidforAlo(string tableName, string columnName, ITransformationProvider database)
        {
            List<dynamic> data = new List<dynamic>();

            // The inner join skips rows whose column is null or matches no ALO key, so those rows
            // are left unchanged.
            using (var reader = database.ExecuteReader(string.Format("select {0}.{1}, a.year, a.alo_bzo from {0} inner join ALO as a on {0}.{1} = a.AloId", tableName, columnName)))
                while (reader.Read())
                {
                    data.Add(new
                    {
                        oldId = reader[columnName].ToString().Trim(),
                        year = reader["year"],
                        bzo = reader["alo_bzo"]
                    });
                }

            data.ForEach(x =>
            {
                // The year comes from the joined ALO row, not from the child table, and the cast
                // expects a smallint value.
                short dataYear = (short)x.year;
                string oldGuidSt = x.oldId;
                string formerTer = null;
                // The search starts at the current calendar year and walks downward.
                short trueYear = (short)DateTime.Now.Year;

                // The search stops at the first year with an ALO entry for this bzo, or below the
                // smallest year in this table's data. Example: with current year Y and the bzo
                // present only at Y-2, the loop tries Y and Y-1, then takes the Y-2 id. The row's
                // own ALO entry has this bzo and a year not below that minimum, so a match is
                // found whenever that year is not later than the current year.
                while (string.IsNullOrEmpty(formerTer) && trueYear >= data.Select(s => s.year).Min())
                {
                    var correctAlos = alo.Where(a => a.bzo == x.bzo && a.year == trueYear);
                    var correctZone = correctAlos.Select(f => f.id).FirstOrDefault();
                    formerTer = correctZone;
                    if (string.IsNullOrEmpty(formerTer))
                        trueYear--;
                }
                // When nothing matches, the row's own old id is used as the base.
                if (string.IsNullOrEmpty(formerTer))
                    formerTer = oldGuidSt;
                // The base id is combined with the row's own year, so records of different years
                // sharing a bzo get distinct new GUIDs.
                string newGuid = getNewGuid(formerTer, dataYear).ToString();
                // The update targets every row holding the old value, so later entries in data
                // with the same old id find nothing left to change. Quotes in the old id are
                // doubled before being inserted into the SQL literal.
                if (newGuid != oldGuidSt)
                    database.ExecuteNonQuery(string.Format("update {0} set {3} = '{1}' where {3} = '{2}'", tableName, newGuid, oldGuidSt.Replace("'", "''"), columnName));
            });


        }

        /// <summary>
        /// Same procedure as ConvertGuidforAlo, but a Leshoz entry matches only when both
        /// cod_leshoz and cod_lesvo agree.
        /// </summary>
        private void ConvertGuidforLeshoz(string tableName, string columnName, ITransformationProvider database)
        {
            List<dynamic> data = new List<dynamic>();

            // The inner join limits the rewrite to rows referencing an existing Leshoz key.
            using (var reader = database.ExecuteReader(string.Format("select {0}.{1}, l.Year, l.cod_leshoz, l.cod_lesvo from {0} inner join Leshoz as l on {0}.{1} = l.LeshozId", tableName, columnName)))
                while (reader.Read())
                {
                    data.Add(new
                    {
                        oldId = reader[columnName].ToString().Trim(),
                        year = reader["Year"],
                        codLeshoz = reader["cod_leshoz"],
                        codLesvo = reader["cod_lesvo"]
                    });
                }

            data.ForEach(x =>
            {
                short dataYear = (short)x.year;
                string oldGuidSt = x.oldId;
                string formerTer = null;
                short trueYear = (short)DateTime.Now.Year;

                // Searches downward from the current year for the newest Leshoz entry with the
                // same pair of codes, bounded by the smallest year in this table's data.
                while (string.IsNullOrEmpty(formerTer) && trueYear >= data.Select(s => s.year).Min())
                {
                    var correctLeshoz = leshoz.Where(l => l.codLeshoz == x.codLeshoz && l.codLesvo == x.codLesvo && l.year == trueYear);
                    var correctZone = correctLeshoz.Select(f => f.id).FirstOrDefault();
                    formerTer = correctZone;
                    if (string.IsNullOrEmpty(formerTer))
                        trueYear--;
                }
                // Without a match, the row's own old id is used as the base.
                if (string.IsNullOrEmpty(formerTer))
                    formerTer = oldGuidSt;
                string newGuid = getNewGuid(formerTer, dataYear).ToString();
                // Rows already holding the computed id are skipped; otherwise every row with the
                // old id is updated.
                if (newGuid != oldGuidSt)
                    database.ExecuteNonQuery(string.Format("update {0} set {3} = '{1}' where {3} = '{2}'", tableName, newGuid, oldGuidSt.Replace("'", "''"), columnName));
            });
        }

        /// <summary>
        /// Parses the base id with the Guid constructor, which throws FormatException on text that
        /// is not a GUID. It then asks PriravoDictionaryHelper.GetGuidForYearAndTer for the id
        /// belonging to that year; ter is always left null by the callers here.
        /// </summary>
        private Guid getNewGuid(string oldGuid, short year, string ter = null)
        {
            Guid old = new Guid(oldGuid);
            return PriravoDictionaryHelper.GetGuidForYearAndTer(old, year, ter);
        }

        /// <summary>
        /// Intentionally empty, so rolling back this migration leaves the rewritten ids in place.
        /// </summary>
        public void Revert()
        {
        }
    }
}
