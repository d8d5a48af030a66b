/*
 * Merges AvailabilityPeople rows of one people type into matching rows of another: when an
 * old-type row and a new-type row share the same AvailabilityResourcesId and
 * FireFightingFormationId, the old count is added into the new row and the old row is deleted.
 * FixAvailabilityPeople reports whether any such pair existed. Database must be assigned before it
 * is called.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using System.Linq;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// A null or DBNull becomes default(T), e.g. 0 for Int16, so a missing count adds nothing;
        /// any other value is unboxed, so it must already be of type T exactly.
        /// </summary>
        private static T ConvertFromDBVal<T>(object obj)
        {
            if (obj == null || obj == DBNull.Value)
                return default(T); // returns the default value for the type
            else
                return (T)obj;
        }

        private bool FixAvailabilityPeople( Guid oldGuid, Guid newGuid)
        {
            var listPeople = new List<dynamic>();
            // A self-join pairs each row of oldGuid's type with each row of newGuid's type for the
            // same resources and formation; the GUIDs are formatted into quoted literals.
            using (var reader = this.Database.ExecuteReader(string.Format(@"select 
                                                                                at1.PeopleTypeId    at1PeopleTypeId,
                                                                                at2.PeopleTypeId    at2PeopleTypeId,
                                                                                at1.AvailabilityPeopleId   at1AvailabilityPeopleId,
                                                                                at2.AvailabilityPeopleId   at2AvailabilityPeopleId,
                                                                                at1.Count   at1Count,
                                                                                at2.Count   at2Count

                                                                                from galretia.AvailabilityPeople at1, 
                                                                                galretia.AvailabilityPeople at2 where at1.PeopleTypeId = '{0}'
                                                                                AND at2.PeopleTypeId ='{1}'
                                                                                AND at1.AvailabilityResourcesId = at2.AvailabilityResourcesId 
                                                                                AND (at1.FireFightingFormationId = at2.FireFightingFormationId)"
                , oldGuid, newGuid)))
            {
                // All pairs are read into the list before any update runs, so no command executes
                // while this reader is still open.
                while (reader.Read())
                    listPeople.Add(new
                    {
                        at1PeopleTypeId = reader["at1PeopleTypeId"],
                        at2PeopleTypeId = reader["at2PeopleTypeId"],
                        at1AvailabilityPeopleId = reader["at1AvailabilityPeopleId"],
                        at2AvailabilityPeopleId = reader["at2AvailabilityPeopleId"],
                        at1Count = ConvertFromDBVal<Int16>(reader["at1Count"]),
                        at2Count = ConvertFromDBVal<Int16>(reader["at2Count"]),
                    });
            }
            if (listPeople.Count > 0)
            {
                listPeople.ForEach(o =>
                {
                    // The new-type row receives the sum, e.g. at1Count 3 and at2Count 4 set it to
                    // 7.
                    Database.ExecuteNonQuery(string.Format(@"update Galretia.AvailabilityPeople set  Count = {2} where AvailabilityPeopleId = '{1}'", o.at2PeopleTypeId, o.at2AvailabilityPeopleId, o.at1Count + o.at2Count));
                    // The old-type row is removed only after its count has been merged.
                    Database.ExecuteNonQuery(string.Format(@"delete from Galretia.AvailabilityPeople where AvailabilityPeopleId = '{0}' ", o.at1AvailabilityPeopleId));
                });
                // True means at least one pair was merged; false means nothing changed.
                return true;
            }
            return false;
            
        }
    }
}
