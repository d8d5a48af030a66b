/*
 * Merges duplicate 2016 PeopleType and TechnicType rows onto one canonical row per code and
 * deletes the others. For each table, a query pairs every 2016 row with the canonical id of its
 * code group. The pairs are buffered into a list, and each pair whose ids differ is processed in
 * turn: helper methods run first, then the referencing tables are repointed to the canonical id,
 * and only then is the old type row deleted. People types are finished before technic types start,
 * so TechnicWork rows already carry canonical PeopleTypeId values when technic work pairs are
 * compared.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        /// <summary>
        /// Runs the whole merge directly through Database, with ids inserted into the SQL text by
        /// string.Format.
        /// </summary>
        public void Apply()
        {
            // The canonical id for a TipCode is the smallest id text among the 2016 rows with that
            // TipCode under the first 2016 ter whose name_ter matches the LIKE pattern. Every 2016
            // row with that TipCode, from any ter, maps to it. For example, ids '0f…' and '1b…'
            // sharing TipCode 'A' both map to '0f…', so only '1b…' is merged later. The outer
            // WHERE drops rows whose TipCode has no match in that ter, so those rows are left
            // untouched.
            var query = string.Format(@"SELECT  pt1.PeopleTypeId oldPtId,  pt2.PeopleTypeId newPtId, pt1.TipCode, pt1.Name, pt1.Year
	  FROM [Yasen].[PeopleType] pt1 
	  left join (SELECT TipCode,
		MIN(CAST(PeopleTypeId AS VARCHAR(36))) as PeopleTypeId,
		year
	  FROM [Yasen].[PeopleType] 
				  WHERE YEAR = 2016 AND terid in (select top(1)  terid from ter where year = 2016 and name_ter like '%сверд%')
	  GROUP BY TipCode, year) pt2
	on pt1.TipCode =pt2.TipCode 
	 AND pt1.year = pt2.year
	WHERE pt1.TipCode =pt2.TipCode and pt1.year = 2016");
            var peopleTypeMoveList = new List<dynamic>();
            
            // All rows are read and the reader is disposed before any update runs, so no command
            // executes while this reader is still open on the connection.
            using (var reader = Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    peopleTypeMoveList.Add(new
                    {
                        oldPeopleTypeId = reader["oldPtId"],
                        newPeopleTypeId = reader["newPtId"],
                        TipCode = reader["TipCode"],
                        Name = reader["Name"],
                        Year = reader["Year"]
                    });
                }
            }

            peopleTypeMoveList.ForEach(x =>
            {
                var motorcyclePeopleTypeGuid = x.oldPeopleTypeId;
                // newPtId comes back as text because of the VARCHAR cast, so it is parsed into a
                // Guid before it is compared and formatted into the SQL below.
                var newMotorcyclePeopleTypeGuid = Guid.Parse(x.newPeopleTypeId);
                
                // The row that is itself canonical compares equal and is skipped, so the canonical
                // PeopleType row is never deleted.
                if (motorcyclePeopleTypeGuid != newMotorcyclePeopleTypeGuid)
                {
                    // These helpers run before the blanket updates below, while the referencing
                    // rows still carry the old id.
                    FixPeopleWork(motorcyclePeopleTypeGuid, newMotorcyclePeopleTypeGuid);
                    FixTechnicWork(motorcyclePeopleTypeGuid, newMotorcyclePeopleTypeGuid);
                    FixAvailabilityPeople(motorcyclePeopleTypeGuid, newMotorcyclePeopleTypeGuid);
                    // AvailabilityPeople, PeopleWork and TechnicWork are repointed before the
                    // delete, so none of them is left referring to the removed PeopleType row.
                    Database.ExecuteNonQuery(string.Format(@"update [Yasen].[AvailabilityPeople] set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newMotorcyclePeopleTypeGuid, motorcyclePeopleTypeGuid));
                    Database.ExecuteNonQuery(string.Format(@"update Yasen.PeopleWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newMotorcyclePeopleTypeGuid, motorcyclePeopleTypeGuid));
                    Database.ExecuteNonQuery(string.Format(@"update Yasen.TechnicWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", newMotorcyclePeopleTypeGuid, motorcyclePeopleTypeGuid));
                    Database.ExecuteNonQuery(string.Format(@"delete from Yasen.PeopleType where PeopleTypeId = '{0}'", motorcyclePeopleTypeGuid));

                }
            });

            // Applies the same canonical-id rule as the people query, grouped by SrCode over
            // TechnicType.
            var technicTypeQuery = string.Format(@"SELECT  tt1.TechnicTypeId oldTtId,  tt2.TechnicTypeId newTtId, tt1.SrCode, tt1.Name, tt1.Year
	  FROM [Yasen].TechnicType tt1 
	  left join (SELECT  SrCode,
		MIN(CAST(TechnicTypeId AS VARCHAR(36))) as TechnicTypeId,
		year
	  FROM [Yasen].TechnicType 
				  WHERE YEAR = 2016 and terid in (select top(1)  terid from ter where year = 2016 and name_ter like '%сверд%')
	  GROUP BY SrCode, year) tt2
	on tt1.SrCode =tt2.SrCode 
	 AND tt1.year = tt2.year
	WHERE tt1.SrCode =tt2.SrCode and tt1.year = 2016");
            var technicTypeMoveList = new List<dynamic>();

            using (var reader = Database.ExecuteReader(technicTypeQuery))
            {
                while (reader.Read())
                {
                    technicTypeMoveList.Add(new
                    {
                        oldTechnicTypeId = reader["oldTtId"],
                        newTechnicTypeId = reader["newTtId"],
                        SrCode = reader["SrCode"],
                        Name = reader["Name"],
                        Year = reader["Year"]
                    });
                }
            }

            technicTypeMoveList.ForEach(x =>
            {
                var technicTypeGuid = x.oldTechnicTypeId;
                var newTechnicTypeGuid = Guid.Parse(x.newTechnicTypeId);


                if (technicTypeGuid != newTechnicTypeGuid)
                {
                    // The compound &= still calls FixAvailabilityTechnic when FixTechnicWork2
                    // returned false; isFixed ends up true only if both calls returned true.
                    var isFixed = FixTechnicWork2(technicTypeGuid, newTechnicTypeGuid);
                    isFixed &= FixAvailabilityTechnic(technicTypeGuid, newTechnicTypeGuid);

                    if (isFixed)
                    {
                        var duplicates = new List<dynamic>();

                        // Pairs a TechnicWork row of the old type with one of the canonical type
                        // when DinamikaId, PeopleTypeId and FireFightingFormationId all match,
                        // treating two nulls as equal.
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
                                                                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))", technicTypeGuid, newTechnicTypeGuid)))
                        {
                            while (reader.Read())
                            {
                                duplicates.Add(new
                                {
                                    tw1technicTypeId = reader["tw1technicTypeId"],
                                    tw2technicTypeId = reader["tw2technicTypeId"],
                                    tw1technicworkid = reader["tw1technicworkid"],
                                    tw2technicworkid = reader["tw2technicworkid"]
                                });
                            }
                        }
                    }

                    // These updates and the delete run whether or not isFixed is true. References
                    // are moved first, so the old TechnicType row is removed only after nothing
                    // here points to it.
                    Database.ExecuteNonQuery(string.Format(@"update [Yasen].[AvailabilityTechnic] set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", newTechnicTypeGuid, technicTypeGuid));
                    Database.ExecuteNonQuery(string.Format(@"update Yasen.TechnicWork set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", newTechnicTypeGuid, technicTypeGuid));


                    Database.ExecuteNonQuery(string.Format(@"delete from Yasen.TechnicType where TechnicTypeId = '{0}'", technicTypeGuid));

                }
            });
        }
    }
}
