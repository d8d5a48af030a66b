/*
 * Merges people-work rows of one people type into matching rows of another type. FixPeopleWork
 * first reads every pair where one row has the old type and the other has the new type with the
 * same DinamikaId and FireFightingFormationId, and keeps each pair in memory. Only after the
 * reader is closed does it write: the new-type row receives the summed counts and the old-type row
 * is deleted. Old-type rows with no matching new-type row are left unchanged by this method.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Ionic.Zip;
using Torsalin.Common;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        /// <summary>
        /// oldGuid and newGuid are people type ids. Both are formatted inside quotes into the SQL
        /// text, so the query relies on the default string form of Guid.
        /// </summary>
        private void FixPeopleWork(Guid oldGuid, Guid newGuid)
        {
            // Holds anonymous objects typed as dynamic, one per matched pair, so the later loop
            // can read their properties without a named type.
            var updateList = new List<dynamic>();
            // The self-join pairs two rows when their DinamikaId values are equal or both null,
            // and likewise for FireFightingFormationId, because plain equality never matches two
            // nulls. An old row that matches several new rows produces one pair for each of them.
            using (var dr = Database.ExecuteReader($@"select 
                                                                                pw1.PeopleTypeId pw1PeopleTypeId,
                                                                                pw2.PeopleTypeId pw2PeopleTypeId,
                                                                                pw1.peopleworkid pw1peopleworkid,
                                                                                pw2.peopleworkid pw2peopleworkid,
                                                                                pw1.Delivered   pw1Delivered,
                                                                                pw1.DeliveredAir pw1DeliveredAir,
                                                                                pw1.Working     pw1Working,
                                                                                pw1.Required    pw1Required,
                                                                                pw1.Planned     pw1Planned,
                                                                                pw1.Exported    pw1Exported,
                                                                                pw2.Delivered   pw2Delivered,
                                                                                pw2.DeliveredAir pw2DeliveredAir,
                                                                                pw2.Working     pw2Working,
                                                                                pw2.Required    pw2Required,
                                                                                pw2.Planned     pw2Planned,
                                                                                pw2.Exported     pw2Exported
                                                                                from yasen.peoplework pw1, 
                                                                                yasen.peoplework pw2 where pw1.PeopleTypeId = '{oldGuid}'
                                                                                AND pw2.PeopleTypeId ='{newGuid}'
                                                                                AND (pw1.DinamikaId = pw2.DinamikaId OR (pw1.DinamikaId is null and pw2.DinamikaId is null))
                                                                                AND (pw1.FireFightingFormationId = pw2.FireFightingFormationId OR (pw1.FireFightingFormationId is null and pw2.FireFightingFormationId is null))"))
            {
                while (dr.Read())
                {
                    // Each count column from both rows is converted through ConvertFromDBVal as
                    // Int16 so the two sides can be added later. The ids stay as raw reader values
                    // and are only formatted back into SQL.
                    updateList.Add(new
                    {
                        oldPeopleTypeId = dr["pw1PeopleTypeId"],
                        newPeopleTypeId = dr["pw2PeopleTypeId"],
                        oldPeopleWorkId = dr["pw1peopleworkid"],
                        newPeopleWorkId = dr["pw2peopleworkid"],
                        oldDelivered = ConvertFromDBVal<Int16>(dr["pw1Delivered"]),
                        oldDeliveredAvia = ConvertFromDBVal<Int16>(dr["pw1DeliveredAir"]),
                        oldWorking = ConvertFromDBVal<Int16>(dr["pw1Working"]),
                        oldRequired = ConvertFromDBVal<Int16>(dr["pw1Required"]),
                        oldPlanned = ConvertFromDBVal<Int16>(dr["pw1Planned"]),
                        oldExported = ConvertFromDBVal<Int16>(dr["pw1Exported"]),
                        newDelivered = ConvertFromDBVal<Int16>(dr["pw2Delivered"]),
                        newDeliveredAvia = ConvertFromDBVal<Int16>(dr["pw2DeliveredAir"]),
                        newWorking = ConvertFromDBVal<Int16>(dr["pw2Working"]),
                        newRequired = ConvertFromDBVal<Int16>(dr["pw2Required"]),
                        newPlanned = ConvertFromDBVal<Int16>(dr["pw2Planned"]),
                        newExported = ConvertFromDBVal<Int16>(dr["pw2Exported"])
                    });
                }
            }

            // When no pairs were found, nothing is written.
            if (updateList.Count > 0)
            {
                updateList.ForEach(o =>
                {
                    // Updates the new-type row identified by {1}. PeopleTypeId is set to the new
                    // type again, and each count becomes the sum of both rows. For example,
                    // Delivered 3 on the old row and 4 on the new row gives 7. In C#, adding two
                    // Int16 values yields an int, so the sum is formatted as a plain integer.
                    Database.ExecuteNonQuery(string.Format("update Yasen.PeopleWork set PeopleTypeId = '{0}', " +
                                                                 " Delivered = {2}, " +
                                                                 " DeliveredAir = {3}, " +
                                                                 " Working = {4}, " +
                                                                 " Required = {5}, " +
                                                                 " Planned = {6}, " +
                                                                 " Exported = {7} where PeopleWorkId = '{1}'",
                                                                    o.newPeopleTypeId,
                                                                    o.newPeopleWorkId,
                                                                    o.oldDelivered + o.newDelivered,
                                                                    o.oldDeliveredAvia + o.newDeliveredAvia,
                                                                    o.oldWorking + o.newWorking,
                                                                    o.oldRequired + o.newRequired,
                                                                    o.oldPlanned + o.newPlanned,
                                                                    o.oldExported + o.newExported));
                    // The old row is removed only after its counts have been added to the new row.
                    // If it was paired with more than one new row, each of those rows receives its
                    // counts, and the repeated deletes of the same id find no row after the first.
                    Database.ExecuteNonQuery(string.Format(@"delete from Yasen.PeopleWork where PeopleWorkId = '{0}' ", o.oldPeopleWorkId));
                });
            }
        }
    }
}
