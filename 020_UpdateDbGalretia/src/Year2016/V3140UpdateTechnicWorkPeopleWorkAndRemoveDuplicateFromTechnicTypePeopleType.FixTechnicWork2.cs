/*
 * Merges technic work rows of one technic type into matching rows of another type as part of a
 * migration. FixTechnicWork2 first reads every matching old/new row pair into a list, which closes
 * the reader before any update or delete runs. For each pair it then adds the old row's quantities
 * to the new row and deletes the old row. Revert is empty, so rolling back does not undo the
 * merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using Ionic.Zip;
using Torsalin.Common;
using Microsoft.CSharp.RuntimeBinder;

namespace UpdateDb.Galretia.Year2016
{
	public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
	{

		/// <summary>
		/// Returns true when at least one pair was merged, and false when no work of the old type
		/// matches a work of the new type; both guids are formatted straight into the SQL text.
		/// </summary>
		private bool FixTechnicWork2(Guid oldGuid, Guid newGuid)
		{
			//ищем задания для технической единицы гуид которой лежит в oldGuid
			var works = new List<dynamic>();
			// The self-join pairs each old-type row with every new-type row that has the same
			// DinamikaId, PeopleTypeId and FireFightingFormationId, with two nulls counting as
			// equal; an old row matching two new rows yields two pairs.
			using (var reader = Database.ExecuteReader(
				string.Format(@"select 
                                                                                tw1.technicTypeId    tw1technicTypeId,
                                                                                tw2.technicTypeId    tw2technicTypeId,
                                                                                tw1.technicworkid   tw1technicworkid,
                                                                                tw2.technicworkid   tw2technicworkid,
                                                                                tw1.Amount   tw1Amount,
                                                                                tw1.Required   tw1Required,
                                                                                tw1.Planned    tw1Planned,
                                                                                tw2.Amount   tw2Amount,
                                                                                tw2.Required   tw2Required,
                                                                                tw2.Planned    tw2Planned
                                                                                from yasen.technicwork tw1, 
                                                                                yasen.technicwork tw2 where tw1.technicTypeId = '{0}'
                                                                                AND tw2.technicTypeId ='{1}'
                                                                                AND (tw1.DinamikaId = tw2.DinamikaId OR (tw1.DinamikaId is null and tw2.DinamikaId is null))
                                                                                AND (tw1.PeopleTypeId = tw2.PeopleTypeId OR (tw1.PeopleTypeId is null and tw2.PeopleTypeId is null))
                                                                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))", oldGuid, newGuid)))
			{
				// Each pair is buffered as a dynamic anonymous object, and the three quantity
				// columns of both rows go through ConvertFromDBVal as short.
				while (reader.Read())
					works.Add(new
					{
						oldTechnicTypeId = reader["tw1technicTypeId"],
						newTechnicTypeId = reader["tw2technicTypeId"],
						oldTechnicWorkId = reader["tw1technicworkid"],
						newTechnicWorkId = reader["tw2technicworkid"],
						oldAmount = ConvertFromDBVal<short>(reader["tw1Amount"]),
						oldRequired = ConvertFromDBVal<short>(reader["tw1Required"]),
						oldPlanned = ConvertFromDBVal<short>(reader["tw1Planned"]),
						newAmount = ConvertFromDBVal<short>(reader["tw2Amount"]),
						newRequired = ConvertFromDBVal<short>(reader["tw2Required"]),
						newPlanned = ConvertFromDBVal<short>(reader["tw2Planned"])
					});
			}
			if (works.Count > 0)
			{
				works.ForEach(o =>
				{
					// Only the new row's id goes into the where clause; the sums are taken on the
					// dynamic values, e.g. old Amount 2 and new Amount 3 store Amount = 5 on the
					// new row.
					Database.ExecuteNonQuery(string.Format(
						"update Yasen.technicwork set " +
						" Amount = {2}, " +
						" Required = {3}, " +
						" Planned = {4} " +
						"where technicworkid = '{1}'",
						o.newTechnicTypeId,
						o.newTechnicWorkId,
						o.oldAmount + o.newAmount,
						o.oldRequired + o.newRequired,
						o.oldPlanned + o.newPlanned
						));
					// The old row is deleted after its quantities have been added to the new row.
					Database.ExecuteNonQuery(string.Format(
						"delete from Yasen.technicwork where technicworkId = '{0}' ",
						o.oldTechnicWorkId));
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// Empty, so merged and deleted rows stay as they are on rollback.
		/// </summary>
		public void Revert() { }

	}
}
