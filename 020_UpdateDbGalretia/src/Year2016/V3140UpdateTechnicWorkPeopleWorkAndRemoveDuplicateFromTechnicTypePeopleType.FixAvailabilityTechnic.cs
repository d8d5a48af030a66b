/*
 * Merges the AvailabilityTechnic rows of one technic type into those of another. A self-join pairs
 * each old-type row with a new-type row that has the same AvailabilityResourcesId and
 * FireFightingFormationId. All pairs are collected first; then each new row takes the summed count
 * and its old row is deleted. Old-type rows with no such partner are left as they are. The return
 * value tells the caller whether any pair was merged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;


namespace UpdateDb.Galretia.Year2016
{
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {


        private bool FixAvailabilityTechnic(Guid oldGuid, Guid newGuid)
        {
            // Pairs are buffered here so the reader is disposed before any update or delete is
            // sent.
            var differents = new List<dynamic>();
            using (IDataReader reader = Database.ExecuteReader(string.Format(@"select 
                                                                                at1.technicTypeId    at1technicTypeId,
                                                                                at2.technicTypeId    at2technicTypeId,
                                                                                at1.AvailabilityTechnicId   at1AvailabilityTechnicId,
                                                                                at2.AvailabilityTechnicId   at2AvailabilityTechnicId,
                                                                                at1.Count   at1Count,
                                                                                at2.Count   at2Count

                                                                                from yasen.AvailabilityTechnic at1, 
                                                                                yasen.AvailabilityTechnic at2 where at1.technicTypeId = '{0}'
                                                                                AND at2.technicTypeId ='{1}'
                                                                                AND at1.AvailabilityResourcesId = at2.AvailabilityResourcesId 
                                                                                AND (at1.FireFightingFormationId = at2.FireFightingFormationId)", oldGuid, newGuid)))
            {
                while (reader.Read())
                {

                    // Each anonymous object holds one matched pair, with both ids and both counts.
                    // The counts go through ConvertFromDBVal as int so the later addition works on
                    // ints.
                    differents.Add(new
                    {
                        oldTechnicTypeId = reader["at1technicTypeId"],
                        newTechnicTypeId = reader["at2technicTypeId"],
                        oldAvailabilityTechnicId = reader["at1AvailabilityTechnicId"],
                        newAvailabilityTechnicId = reader["at2AvailabilityTechnicId"],
                        oldCount = ConvertFromDBVal<int>(reader["at1Count"]),
                        newCount = ConvertFromDBVal<int>(reader["at2Count"])
                    });
                }
            }

            if (differents.Count > 0)
            {
                differents.ForEach(o =>
                {
                    // The new row keeps the sum of both counts. For example, an old count of 3 and
                    // a new count of 5 leave the new row with 8.
                    Database.ExecuteNonQuery(string.Format(@"update Yasen.AvailabilityTechnic set  Count = {2} where AvailabilityTechnicId = '{1}'", o.newTechnicTypeId, o.newAvailabilityTechnicId, o.oldCount + o.newCount));
                    // The old row is deleted only after its count has been added to its partner.
                    Database.ExecuteNonQuery(string.Format(@"delete from Yasen.AvailabilityTechnic where AvailabilityTechnicId = '{0}' ", o.oldAvailabilityTechnicId));
                });
                // True means at least one pair was merged. False means the query matched nothing
                // and no rows changed.
                return true;
            }
            return false;
        }
    }
}
