/*
 * Merges duplicate AvailabilityPeople rows when one people type replaces another. For each
 * old-type row paired with a new-type row of the same resources and formation, the old count is
 * added into the new row and the old row is deleted. The return value tells whether any pair was
 * found. All SQL runs through the Database provider property.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
	public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
	{

#region support functions

		/// <summary>
		/// Maps null or DBNull to default(T), so a missing count becomes 0. Otherwise it unboxes
		/// directly, so the stored value must already be of type T.
		/// </summary>
		private static T ConvertFromDBVal<T>(object obj)
		{
			if (obj == null || obj == DBNull.Value)
				return default(T);
			else
				return (T)obj;
		}

		/// <summary>
		/// Pairs are matched on both AvailabilityResourcesId and FireFightingFormationId.
		/// </summary>
		private bool FixAvailabilityPeople(Guid oldGuid, Guid newGuid)
		{
			bool toReturn;

			// Rows are buffered here so the reader is disposed before any update or delete runs.
			var fg = new List<object>();

			// ѕроверка по c кем уже есть дублирующие записи
			var innerSql = string.Format(@" SELECT	at1.PeopleTypeId AS at1PeopleTypeId, at1.AvailabilityPeopleId AS at1AvailabilityPeopleId, at1.Count AS at1Count, 
				                                  at2.PeopleTypeId AS at2PeopleTypeId, at2.AvailabilityPeopleId AS at2AvailabilityPeopleId, at2.Count AS at2Count
	                                  FROM  yasen.AvailabilityPeople at1
  			                                  JOIN yasen.AvailabilityPeople at2 ON at1.AvailabilityResourcesId = at2.AvailabilityResourcesId AND
         											   at1.FireFightingFormationId = at2.FireFightingFormationId
                                    WHERE at1.PeopleTypeId = '{0}' AND 
  			                                  at2.PeopleTypeId = '{1}' ", oldGuid, newGuid);

			using (var innerreader = Database.ExecuteReader(innerSql))
			{
				while (innerreader.Read())
				{
					fg.Add(new { at1PeopleTypeId = innerreader["at1PeopleTypeId"],
						at1AvailabilityPeopleId = innerreader["at1AvailabilityPeopleId"],
						at1Count = ConvertFromDBVal<short>(innerreader["at1Count"]),

						at2PeopleTypeId = innerreader["at2PeopleTypeId"],
						at2AvailabilityPeopleId = innerreader["at2AvailabilityPeopleId"],
						at2Count = ConvertFromDBVal<short>(innerreader["at2Count"])
					});
				}
			}
			if (fg.Count > 0)
			{
				fg.ForEach((dynamic o) => {
									// Example: old row Count 3 and new row Count 5 gives the new
									// row Count 8.
									var sqlUpdate = String.Format(@"UPDATE  Yasen.AvailabilityPeople 
                                                            SET   Count = {1} 
                                                            WHERE AvailabilityPeopleId = '{0}'",
																		o.at2AvailabilityPeopleId,
																		o.at1Count + o.at2Count
						                                );
						 Database.ExecuteNonQuery(sqlUpdate);
 
						// The old row is deleted only after its count has been added to the new
						// row.
						var deleteAll = string.Format("delete from Yasen.AvailabilityPeople where AvailabilityPeopleId = '{0}' ", o.at1AvailabilityPeopleId);
						Database.ExecuteNonQuery(deleteAll);

				});

				// True when at least one pair was merged.
				toReturn = true;
			}
			else
			{
				toReturn = false;
			}
			return toReturn;
		}

#endregion support functions

		public ITransformationProvider Database { get; set; }
	}
}
