/*
 * Merges availability counts from one technic type into another during a migration. A self-join
 * pairs each old-type AvailabilityTechnic row with the new-type row that has the same availability
 * resource and formation. The pairs are buffered, then each new-type row gets the summed count and
 * its old-type partner is deleted. The method reports whether any pair was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Data.SqlClient;

namespace UpdateDb.Galretia.Year2016 {
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration {
        /// <summary>
        /// Returns true only when at least one pair matched. Old-type rows with no new-type
        /// counterpart are left unchanged.
        /// </summary>
        private bool FixAvailabilityTechnic(Guid oldGuid, Guid newGuid) {
            List<dynamic> availList = new List<dynamic>();
            // at1 is the old-type row and at2 the new-type row. A row whose
            // FireFightingFormationId is NULL never pairs, because NULL = NULL is not true in SQL.
            using (var r = Database.ExecuteReader(string.Format(@"select 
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
                                                                                AND (at1.FireFightingFormationId = at2.FireFightingFormationId)", oldGuid, newGuid))) {

                // Every row is read into a list first, so the reader is disposed before the
                // updates below run through the same Database.
                while (r.Read()) {
                    availList.Add(new {
                        at1technicTypeId = r["at1technicTypeId"],
                        at2technicTypeId = r["at2technicTypeId"],
                        at1AvailabilityTechnicId = r["at1AvailabilityTechnicId"],
                        at2AvailabilityTechnicId = r["at2AvailabilityTechnicId"],
                        at1Count = ConvertFromDBVal<int>(r["at1Count"]),
                        at2Count = ConvertFromDBVal<int>(r["at2Count"])
                    });
                }

            }
            // With no pairs, nothing is written and the method returns false.
            if (availList.Count > 0) {
                availList.ForEach(o => {

                    // The new-type row keeps the sum of both counts. For example, old count 3 and
                    // new count 5 store 8.
                    Database.ExecuteNonQuery(string.Format(@"update Yasen.AvailabilityTechnic set  Count = {2} where AvailabilityTechnicId = '{1}'", o.at2technicTypeId, o.at2AvailabilityTechnicId, o.at1Count + o.at2Count));
                    // The old-type row is removed only after its count has been folded into its
                    // partner.
                    Database.ExecuteNonQuery(string.Format(@"delete from Yasen.AvailabilityTechnic where AvailabilityTechnicId = '{0}' ", o.at1AvailabilityTechnicId));
                });

                return true;
            } else
                return false;
        }
    }
}
