/*
 * Merges duplicate 2016 people types and technic types that share a code into a single surviving
 * row per code. For each group, the row whose id string sorts lowest is kept. Every other row's
 * references in the availability and work tables are first passed to helper methods, then
 * repointed to the survivor, and the old row is deleted. People types are processed fully before
 * technic types, and each pass reads its whole result set into a list before changing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        public void Apply()
        {
            // All rows are buffered here so the reader is closed before any update runs, and
            // deletes do not disturb the rows being iterated.
            List<dynamic> query = new List<dynamic>();
            // The subquery picks MIN of the id cast to text per TipCode, so two 2016 rows with
            // code 'A' whose ids begin "1..." and "9..." both get newPtId "1...". The join
            // condition repeated in WHERE drops rows without a match.
            using (var rdr = Database.ExecuteReader(
                string.Format(@"SELECT  pt1.PeopleTypeId oldPtId,  pt2.PeopleTypeId newPtId, pt1.TipCode, pt1.Name, pt1.Year
	  FROM [Yasen].[PeopleType] pt1 
	  left join (SELECT TipCode,
		MIN(CAST(PeopleTypeId AS VARCHAR(36))) as PeopleTypeId,
		year
	  FROM [Yasen].[PeopleType] 
				  WHERE YEAR = 2016 
	  GROUP BY TipCode, year) pt2
	on pt1.TipCode =pt2.TipCode 
	 AND pt1.year = pt2.year
	WHERE pt1.TipCode =pt2.TipCode and pt1.year = 2016"
	)))
            {
                while (rdr.Read())
                {
                    query.Add(new { oldPeopleTypeId = rdr["oldPtId"], newPeopleTypeId = rdr["newPtId"], TipCode = rdr["TipCode"], Name = rdr["Name"], Year = rdr["Year"]});
                }
            }
            // Each row pairs an existing id with its group's surviving id, so a group of n rows
            // produces n entries.
            query.ForEach(q =>
            {
                dynamic oldPeopleTypeId = q.oldPeopleTypeId;
                // The survivor comes back as a VARCHAR(36) string because MIN was applied to the
                // cast, so it is parsed back into a Guid for comparison and for the SQL below.
                dynamic newPeopleTypeId = Guid.Parse(q.newPeopleTypeId);

                // The survivor's own row compares equal to its group id and is left untouched;
                // only the other rows are merged.
                if (oldPeopleTypeId != newPeopleTypeId)
                {
                    FixPeopleWork(oldPeopleTypeId, newPeopleTypeId);
                    FixTechnicWork(oldPeopleTypeId, newPeopleTypeId);
                    FixAvailabilityPeople(oldPeopleTypeId, newPeopleTypeId);
                    // The three updates repoint every reference to the survivor before the delete,
                    // so no row in these tables still refers to the removed id.
                    Database.ExecuteNonQuery(string.Format("update [Yasen].[AvailabilityPeople] set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newPeopleTypeId, oldPeopleTypeId));
                    Database.ExecuteNonQuery(string.Format("update Yasen.PeopleWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newPeopleTypeId, oldPeopleTypeId));
                    Database.ExecuteNonQuery(string.Format("update Yasen.TechnicWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newPeopleTypeId, oldPeopleTypeId));
                    // Deletion comes last, after all references have been moved.
                    Database.ExecuteNonQuery(string.Format("delete from Yasen.PeopleType where PeopleTypeId = '{0}'", oldPeopleTypeId));
                }
            });

            /*code updating technic types and removing duplicating technic type*/
            List<dynamic> querytechnic = new List<dynamic>();
            // The same grouping rule applies to technic types, keyed by SrCode instead of TipCode.
            using (var rdr = Database.ExecuteReader(
                string.Format(@"SELECT  tt1.TechnicTypeId oldTtId,  tt2.TechnicTypeId newTtId, tt1.SrCode, tt1.Name, tt1.Year
	  FROM [Yasen].TechnicType tt1 
	  left join (SELECT  SrCode,
		MIN(CAST(TechnicTypeId AS VARCHAR(36))) as TechnicTypeId,
		year
	  FROM [Yasen].TechnicType 
				  WHERE YEAR = 2016
	  GROUP BY SrCode, year) tt2
	on tt1.SrCode =tt2.SrCode 
	 AND tt1.year = tt2.year
	WHERE tt1.SrCode =tt2.SrCode and tt1.year = 2016"
    )))
            {
                while (rdr.Read())
                {
                    querytechnic.Add(new { oldTechnicTypeId = rdr["oldTtId"], newTechnicTypeId = rdr["newTtId"], SrCode = rdr["SrCode"], Name = rdr["Name"], Year = rdr["Year"] });
                }
            }
            querytechnic.ForEach(q =>
            {
                dynamic oldTechnicTypeId = q.oldTechnicTypeId;
                dynamic newTechnicTypeId = Guid.Parse(q.newTechnicTypeId);
                if (oldTechnicTypeId != newTechnicTypeId)
                {
                    // With &=, the duplicate lookup below runs only when both helper calls report
                    // true.
                    dynamic fixedWork = FixTechnicWork2(oldTechnicTypeId, newTechnicTypeId);
                    fixedWork &= FixAvailabilityTechnic(oldTechnicTypeId, newTechnicTypeId);
                    if (fixedWork)
                    {
                        List<dynamic> duplicates = new List<dynamic>();
                        // This query pairs work rows under the old and surviving type that match
                        // on DinamikaId, PeopleTypeId and FireFightingFormationId, with two nulls
                        // counted as a match. For example, two rows that both have a null
                        // DinamikaId and share the other two values form one pair.
                        using (var reader = Database.ExecuteReader(string.Format(@"select 
                                tw1.technicTypeId    tw1technicTypeId,
                                tw2.technicTypeId    tw2technicTypeId,
                                tw1.technicworkid   tw1technicworkid,
                                tw2.technicworkid   tw2technicworkid

                                from yasen.technicwork tw1, 
                                yasen.technicwork tw2 where tw1.technicTypeId = '{0}'
                                AND tw2.technicTypeId ='{1}'
                                AND (tw1.DinamikaId = tw2.DinamikaId OR (tw1.DinamikaId is null and tw2.DinamikaId is null))
                                AND (tw1.PeopleTypeId = tw2.PeopleTypeId OR (tw1.PeopleTypeId is null and tw2.PeopleTypeId is null))
                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))", oldTechnicTypeId, newTechnicTypeId)))
                        {
                            while (reader.Read())
                            {
                                duplicates.Add(new { tw1technicTypeId = reader["tw1technicTypeId"], tw2technicTypeId = reader["tw2technicTypeId"], tw1technicworkid = reader["tw1technicworkid"], tw2technicworkid = reader["tw2technicworkid"] });
                            }
                        }
                    }
                    // These statements run whether or not fixedWork is true, and they repoint
                    // availability and work rows before the old type is deleted.
                    Database.ExecuteNonQuery(string.Format("update [Yasen].[AvailabilityTechnic] set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", newTechnicTypeId, oldTechnicTypeId));
                    Database.ExecuteNonQuery(string.Format("update Yasen.TechnicWork set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", newTechnicTypeId, oldTechnicTypeId));
                    Database.ExecuteNonQuery(string.Format("delete from Yasen.TechnicType where TechnicTypeId = '{0}'", oldTechnicTypeId));
                }
            });
        }
    }
}
