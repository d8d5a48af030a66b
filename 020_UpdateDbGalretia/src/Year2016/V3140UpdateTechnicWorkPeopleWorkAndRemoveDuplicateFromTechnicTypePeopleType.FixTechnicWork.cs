/*
 * Merges duplicate technic-work records between two people types, as one step of migration 3140.
 * The method pairs each row of the first given people type with each row of the second that
 * matches it on DinamikaId, technicTypeId and FireFightingFormationId, and it counts two nulls as
 * equal. All pairs are read into memory first. For each pair, the first row then receives the
 * summed Amount, Required and Planned values, and the second row is deleted.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Collections.Generic;


namespace UpdateDb.Galretia.Year2016
{
    [Migration(3140)]
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        
        /// <summary>
        /// The guids are written into the SQL text by string.Format, inside quotes. oldGuid filters
        /// tw1 and newGuid filters tw2, so the row that is kept has the oldGuid people type,
        /// whatever the property names below suggest.
        /// </summary>
        private void FixTechnicWork(Guid oldGuid, Guid newGuid)
        {
            // Every pair is buffered before any write. This way the reader is disposed before the
            // updates and deletes run, and those writes cannot change which pairs were found.
            var dublicateRec = new List<dynamic>();
            using (var dubData = Database.ExecuteReader(
                string.Format(@"select 
                                                                                tw1.PeopleTypeId    tw1PeopleTypeId,
                                                                                tw2.PeopleTypeId    tw2PeopleTypeId,
                                                                                tw1.technicworkid   tw1technicworkid,
                                                                                tw2.technicworkid   tw2technicworkid,
                                                                                tw1.Amount   tw1Amount,
                                                                                tw1.Required   tw1Required,
                                                                                tw1.Planned    tw1Planned,
                                                                                tw2.Amount   tw2Amount,
                                                                                tw2.Required   tw2Required,
                                                                                tw2.Planned    tw2Planned
                                                                                from yasen.technicwork tw1, 
                                                                                yasen.technicwork tw2 where tw1.PeopleTypeId = '{0}'
                                                                                AND tw2.PeopleTypeId ='{1}'
                                                                                AND (tw1.DinamikaId = tw2.DinamikaId OR (tw1.DinamikaId is null and tw2.DinamikaId is null))
                                                                                AND (tw1.technicTypeId = tw2.technicTypeId OR (tw1.technicTypeId is null and tw2.technicTypeId is null))
                                                                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))",
                    oldGuid, newGuid)))
            {
                // The anonymous property names are swapped relative to the SQL aliases.
                // newPeopleTypeId and newTechnicWorkId hold the tw1 (oldGuid) values, and the old*
                // quantities also come from tw1.
                while (dubData.Read())
                    dublicateRec.Add(new
                    {
                        newPeopleTypeId = dubData[@"tw1PeopleTypeId"],
                        oldPeopleTypeId = dubData[@"tw2PeopleTypeId"],
                        newTechnicWorkId = dubData[@"tw1technicworkid"],
                        oldTechnicWorkId = dubData[@"tw2technicworkid"],
                        oldAmount = ConvertFromDBVal<short>(dubData[@"tw1Amount"]),
                        oldRequired = ConvertFromDBVal<short>(dubData[@"tw1Required"]),
                        oldPlanned = ConvertFromDBVal<short>(dubData[@"tw1Planned"]),
                        newAmount = ConvertFromDBVal<short>(dubData[@"tw2Amount"]),
                        newRequired = ConvertFromDBVal<short>(dubData[@"tw2Required"]),
                        newPlanned = ConvertFromDBVal<short>(dubData[@"tw2Planned"])
                    });
            }
            if (dublicateRec.Count > 0)
            {
                dublicateRec.ForEach(o =>
                {
                    // The tw1 row keeps its people type and takes the sum of both rows'
                    // quantities; for example, Amount 3 and 2 gives 5. The sums use values read
                    // before any update. If one tw1 row pairs with several tw2 rows, each update
                    // overwrites the last, so the row ends with the sum from its final pair only.
                    Database.ExecuteNonQuery(
                        string.Format(
                            "update Yasen.technicwork set PeopleTypeId = '{0}',  Amount = {2},  Required = {3},  Planned = {4} where technicworkid = '{1}'",
                            o.newPeopleTypeId, o.newTechnicWorkId, o.oldAmount + o.newAmount, o.oldRequired + o.newRequired, o.oldPlanned + o.newPlanned));
                    // The tw2 row (the newGuid type) is deleted after its quantities have been
                    // added to the kept row.
                    Database.ExecuteNonQuery(
                        string.Format("delete from Yasen.technicwork where technicworkId = '{0}' ", o.oldTechnicWorkId));
                });
            }
        }
    }
}
