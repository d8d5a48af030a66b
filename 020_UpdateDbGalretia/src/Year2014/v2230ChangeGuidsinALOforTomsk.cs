/*
 * Rewrites the AloId keys of a fixed set of ALO rows to ids computed by
 * PriravoDictionaryHelper.GetGuidForYearAndTer, and carries each new id into every table that
 * points at ALO. Apply first loads the AloId, alo_bzo and Year of the ALO rows joined to the Ter
 * row with ter '69' into the alo list. It then drops the foreign keys to ALO so that child rows
 * can be moved before their parent. For each hard-coded base id, bzo and year it looks up the old
 * id and passes both to UpdateAloGuidForTables, which rewrites the child columns first and ALO
 * last. Afterwards the keys are rebuilt and the triggers are switched back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2230)]
    public class v2230ChangeGuidsinALOforTomsk : IMigration
    {
        /// <summary>
        /// Schema-qualified names are used for three things: dropping these tables' keys, building
        /// the "Schema.Name" strings when the keys are re-added, and the parameterised FlightLog
        /// update.
        /// </summary>
        private readonly SchemaQualifiedObjectName FlightLog = new SchemaQualifiedObjectName()
        { Name = "FlightLog", Schema = "Yasen" };

        private readonly SchemaQualifiedObjectName MeteostationALO = new SchemaQualifiedObjectName()
        { Name = "MeteostationALO", Schema = "Meteo" };
        
        /// <summary>
        /// Must be assigned before Apply runs, since every statement in this class goes through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение Guids в справочнике ALO для Томской авиабазы"; }
        }
        
        /// <summary>
        /// Filled by Apply with one anonymous object per ALO row found. Each object has a trimmed
        /// string id and the raw reader values for bzo and year. Members are read through dynamic,
        /// so the comparisons in the lookups are resolved at run time against the column's actual
        /// value type.
        /// </summary>
        List<dynamic> alo = new List<dynamic>();
        public void Apply()
        {
            // This statement has no existence check, unlike the two Fires triggers below, so the
            // Meteo trigger must exist or Apply fails here.
            Database.ExecuteNonQuery(
                @"DISABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery(
               @"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery(
                @"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");

            // Only rows whose Ter.ter is '69' are loaded, so the lookups below can match only
            // those rows.
            using (System.Data.IDataReader dr = Database.ExecuteReader("select dbo.ALO.AloId, dbo.ALO.alo_bzo, dbo.ALO.Year from ALO inner join dbo.Ter on dbo.Ter.TerId = dbo.ALO.TerId where dbo.Ter.ter = '69'"))
            {
                while (dr.Read())
                {
                    // Trim removes padding so that the id string compares equal to Guid.ToString
                    // text in UpdateAloGuidForTables.
                    alo.Add(new { id = dr["AloId"].ToString().Trim(), bzo = dr["alo_bzo"], year = dr["Year"] });
                }
            }
            // Dropping the keys lets child rows take an id that does not exist in ALO yet. Leshoz
            // and both FlightLog keys are re-added with no update cascade, so the ALO key could
            // not be changed while they were in place.
            Database.RemoveConstraint("DinLS", "FK_DinLS_AloId_ALO_AloId");
            Database.RemoveConstraint("Fires", "FK_Fires_AloId_ALO_AloId");
            Database.RemoveConstraint("Leshoz", "FK_Leshoz_AloId_ALO_AloId");
            Database.RemoveConstraint("Nalet", "FK_Nalet_AloId_ALO_AloId");
            Database.RemoveConstraint("NaletOsmotr", "FK_NaletOsmotr_AloId_ALO_AloId");

            // These two tables sit outside dbo, so they are addressed through the schema-qualified
            // fields.
            Database.RemoveConstraint(MeteostationALO, "FK_MeteostationALO_AloId_ALO");
            Database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO");
            Database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO1");

            // Each block pairs a base id and a year with one bzo value. For bzo "100117" the same
            // base id is used three times, for 2009, 2010 and 2011, so each year gets its own
            // computed id. There are ten pairs in all.
            var baseGuid = new Guid("0BFF981F-7C62-493E-962C-44DED823BE2E");
            Guid newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2011);
            // FirstOrDefault returns null when no loaded row has this bzo and year.
            // UpdateAloGuidForTables then skips the pair, so a missing row is not an error.
            string oldGuid = alo.Where(a => a.bzo == "100105" && a.year == 2011).Select(a => a.id).FirstOrDefault();
            
            UpdateAloGuidForTables(newGuid, oldGuid);

            baseGuid = new Guid("0BFF981F-F968-445E-88E5-0CC243F2CB1B");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2009);
            oldGuid = alo.Where(a => a.bzo == "100117" && a.year == 2009).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid);

            baseGuid = new Guid("0BFF981F-F968-445E-88E5-0CC243F2CB1B");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2010);
            oldGuid = alo.Where(a => a.bzo == "100117" && a.year == 2010).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid);

            baseGuid = new Guid("0BFF981F-F968-445E-88E5-0CC243F2CB1B");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2011);
            oldGuid = alo.Where(a => a.bzo == "100117" && a.year == 2011).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            baseGuid = new Guid("0BFF981F-8775-4E0F-8457-F0F286C2B049");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2009);
            oldGuid = alo.Where(a => a.bzo == "100114" && a.year == 2009).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            baseGuid = new Guid("0BFF981F-8775-4E0F-8457-F0F286C2B049");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2010);
            oldGuid = alo.Where(a => a.bzo == "100114" && a.year == 2010).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            baseGuid = new Guid("0BFF981F-8775-4E0F-8457-F0F286C2B049");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2011);
            oldGuid = alo.Where(a => a.bzo == "100114" && a.year == 2011).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid);

            baseGuid = new Guid("0BFF981F-2B01-4647-B9D1-E44557C5C565");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2009);
            oldGuid = alo.Where(a => a.bzo == "100115" && a.year == 2009).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            baseGuid = new Guid("0BFF981F-2B01-4647-B9D1-E44557C5C565");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2010);
            oldGuid = alo.Where(a => a.bzo == "100115" && a.year == 2010).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            baseGuid = new Guid("0BFF981F-2B01-4647-B9D1-E44557C5C565");
            newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(baseGuid, 2011);
            oldGuid = alo.Where(a => a.bzo == "100115" && a.year == 2011).Select(a => a.id).FirstOrDefault();
            UpdateAloGuidForTables(newGuid, oldGuid); 

            // The keys are restored with their delete and update actions in the order ELNOVIK
            // expects: table, column, referenced table, referenced column, on delete, on update.
            Database.AddForeignKey("FK_DinLS_AloId_ALO_AloId", "DinLS", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            // Fires, DinLS, Nalet and NaletOsmotr cascade updates from ALO, but Leshoz does not.
            // Later key changes to ALO are therefore blocked while Leshoz rows still reference the
            // old id.
            Database.AddForeignKey("FK_Fires_AloId_ALO_AloId", "Fires", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Leshoz_AloId_ALO_AloId", "Leshoz", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Nalet_AloId_ALO_AloId", "Nalet", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_NaletOsmotr_AloId_ALO_AloId", "NaletOsmotr", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);

            // MeteostationALO cascades both deletes and updates. The first FlightLog key sets AbId
            // to null when its ALO row is deleted.
            Database.AddForeignKey("FK_MeteostationALO_AloId_ALO", MeteostationALO.Schema + "." + MeteostationALO.Name, "AloId", "ALO", "AloId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_FlightLog_ALO", FlightLog.Schema + "." + FlightLog.Name, "AbId", "ALO", "AloId", ForeignKeyConstraint.SetNull, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_FlightLog_ALO1", FlightLog.Schema + "." + FlightLog.Name, "AoId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

            // Triggers are re-enabled only after every key is back.
            Database.ExecuteNonQuery(
                @"ENABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery(
               @"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery(
                @"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");
        }

        /// <summary>
        /// Rewrites every reference to oldGuid, and then the ALO row itself, to newGuid. The parent
        /// must come last: when its key changes, the children must already point at the new value.
        /// </summary>
        private void UpdateAloGuidForTables(Guid newGuid, string oldGuid)
        {
            // The equality test compares text with Guid.ToString output. A pair whose row already
            // has the computed id is skipped, and so is one with no matching row.
            if (!string.IsNullOrEmpty(oldGuid) && newGuid.ToString()!= oldGuid)
            {
                // Doubling single quotes keeps the old id inside its quoted SQL literal in the
                // formatted statements. The parameterised FlightLog update gets the raw value
                // instead.
                string escapedOldGuid = oldGuid.Replace("'", "''");
                Database.ExecuteNonQuery(string.Format("update dbo.DinLS set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                Database.ExecuteNonQuery(string.Format("update dbo.Fires set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                Database.ExecuteNonQuery(string.Format("update dbo.Leshoz set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                Database.ExecuteNonQuery(string.Format("update dbo.NaletOsmotr set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                Database.ExecuteNonQuery(string.Format("update dbo.Nalet set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                Database.ExecuteNonQuery(string.Format("update Meteo.MeteostationALO set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
                // In FlightLog both the AoId and AbId columns are rewritten here.
                Database.ExecuteNonQuery(string.Format("update Yasen.FlightLog set AoId = '{0}' where AoId = '{1}'", newGuid, escapedOldGuid));
                // The value array holds the new id followed by the old one. The filter refers to
                // the old id as @p1, so no quoting is needed here.
                Database.Update(FlightLog, new[] { "AbId" }, new object[] { newGuid, oldGuid }, "AbId = @p1");
                // After this step the old ALO id no longer exists. A second run finds the new id
                // in ALO, and the equality test skips it.
                Database.ExecuteNonQuery(string.Format("update dbo.ALO set AloId = '{0}' where AloId = '{1}'", newGuid, escapedOldGuid));
            }
        }

        public void Revert()
        {

        }
    }
}
