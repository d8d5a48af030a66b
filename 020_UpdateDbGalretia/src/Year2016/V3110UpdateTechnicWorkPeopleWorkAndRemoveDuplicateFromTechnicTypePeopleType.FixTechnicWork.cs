/*
 * Merges technicwork rows of one people type into the matching rows of another, within a
 * migration. A self-join pairs rows by Dinamika, technic type and fire-fighting formation. Each
 * pair's Amount, Required and Planned values are summed into the new-type row, and the old-type
 * row is then deleted. Rows of the old type with no partner are not touched here.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {

        /// <summary>
        /// oldGuid is the people type whose rows are folded away; newGuid is the people type whose
        /// rows receive the sums.
        /// </summary>
        private void FixTechnicWork(Guid oldGuid, Guid newGuid)
        {
            List<dynamic> list = new List<dynamic>();
            // The OR ... is null clauses make two nulls count as equal, since a plain = comparison
            // never matches null columns.
            using (var reader = Database.ExecuteReader($@"select 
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
                                                                                yasen.technicwork tw2 where tw1.PeopleTypeId = '{oldGuid}'
                                                                                AND tw2.PeopleTypeId ='{newGuid}'
                                                                                AND (tw1.DinamikaId = tw2.DinamikaId OR (tw1.DinamikaId is null and tw2.DinamikaId is null))
                                                                                AND (tw1.technicTypeId = tw2.technicTypeId OR (tw1.technicTypeId is null and tw2.technicTypeId is null))
                                                                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))"))
            {
                // Every pair is read, and the reader closed, before any update or delete runs, so
                // the writes act on a snapshot taken before the merge.
                while (reader.Read())
                {
                    // Anonymous objects are stored as dynamic so the lambda below can read their
                    // fields by name.
                    list.Add(new
                    {
                        tw1PeopleTypeId = reader["tw1PeopleTypeId"],
                        tw2PeopleTypeId = reader["tw2PeopleTypeId"],
                        tw1technicworkid = reader["tw1technicworkid"],
                        tw2technicworkid = reader["tw2technicworkid"],
                        tw1Amount = ConvertFromDBVal<short>(reader["tw1Amount"]),
                        tw1Required = ConvertFromDBVal<short>(reader["tw1Required"]),
                        tw1Planned = ConvertFromDBVal<short>(reader["tw1Planned"]),
                        tw2Amount = ConvertFromDBVal<short>(reader["tw2Amount"]),
                        tw2Required = ConvertFromDBVal<short>(reader["tw2Required"]),
                        tw2Planned = ConvertFromDBVal<short>(reader["tw2Planned"])
                    });
                }
            }
            // When the query finds no pairs, nothing is written.
            if (list.Count > 0)
            {
                list.ForEach(o =>
                {
                    // The counters are summed per pair; for example, tw1Amount 2 and tw2Amount 3
                    // give Amount = 5 on the new-type row.
                    Database.ExecuteNonQuery(
                        $@"update Yasen.technicwork set PeopleTypeId = '{o.tw2PeopleTypeId}',  Amount = { o.tw1Amount + o.tw2Amount },  Required = { o.tw1Required + o.tw2Required },  Planned = { o.tw1Planned + o.tw2Planned } where technicworkid = '{o.tw2technicworkid}'");
                    // The old-type row is deleted only after its values have been added to its
                    // partner.
                    Database.ExecuteNonQuery($@"delete from Yasen.technicwork where technicworkId = '{o.tw1technicworkid}' ");
                });
            }
        }
    }
}
