/*
 * Merges PeopleWork rows of one people type into the rows of another by pairing every old-type row
 * with the new-type rows that share its DinamikaId and FireFightingFormationId. All pairs are read
 * into memory first, and then each pair is written back. The new row receives the sum of both
 * rows' six counters, and the old row is deleted. Old-type rows that have no matching new-type row
 * are left unchanged.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        /// <summary>
        ///Переносим данные со строк старого вида работ на строки нового вида работ и удаляем старые строки
        ///Дата создания: 08.11.2016
        /// </summary>
        private void FixPeopleWork(Guid oldGuid, Guid newGuid)
        {
            // Holds one anonymous object per matched pair, so the read finishes before any update
            // or delete touches the table.
            List<object> existingRowList = new List<object>();
            // The self-join treats two null DinamikaId or FireFightingFormationId values as equal,
            // so rows without a dinamika or formation still pair up. The two Guids are formatted
            // into the SQL text inside quotes.
            using (var reader = Database.ExecuteReader(
string.Format(
@"select 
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
from galretia.peoplework pw1, 
galretia.peoplework pw2 where pw1.PeopleTypeId = '{0}'
AND pw2.PeopleTypeId ='{1}'
AND (pw1.DinamikaId = pw2.DinamikaId OR (pw1.DinamikaId is null and pw2.DinamikaId is null))
AND (pw1.FireFightingFormationId = pw2.FireFightingFormationId OR (pw1.FireFightingFormationId is null and pw2.FireFightingFormationId is null))",
oldGuid, newGuid)))
            {
                // The reader is disposed when this loop ends, so no write command runs while it is
                // open.
                while (reader.Read())
                {
                    // Both PeopleTypeIds and PeopleWorkIds are kept as raw reader values, while
                    // each counter goes through ConvertFromDBVal as a short.
                    existingRowList.Add(new
                    {
                        oldPeopleTypeId = reader["pw1PeopleTypeId"],
                        newPeopleTypeId = reader["pw2PeopleTypeId"],
                        oldPeopleWorkId = reader["pw1peopleworkid"],
                        newPeopleWorkId = reader["pw2peopleworkid"],
                        oldDelivered = ConvertFromDBVal<short>(reader["pw1Delivered"]),
                        oldDeliveredAvia = ConvertFromDBVal<short>(reader["pw1DeliveredAir"]),
                        oldWorking = ConvertFromDBVal<short>(reader["pw1Working"]),
                        oldRequired = ConvertFromDBVal<short>(reader["pw1Required"]),
                        oldPlanned = ConvertFromDBVal<short>(reader["pw1Planned"]),
                        oldExported = ConvertFromDBVal<short>(reader["pw1Exported"]),
                        newDelivered = ConvertFromDBVal<short>(reader["pw2Delivered"]),
                        newDeliveredAvia = ConvertFromDBVal<short>(reader["pw2DeliveredAir"]),
                        newWorking = ConvertFromDBVal<short>(reader["pw2Working"]),
                        newRequired = ConvertFromDBVal<short>(reader["pw2Required"]),
                        newPlanned = ConvertFromDBVal<short>(reader["pw2Planned"]),
                        newExported = ConvertFromDBVal<short>(reader["pw2Exported"]),
                    });
                }
            }
            // If no pair matched, no update or delete is issued.
            if (existingRowList.Count > 0)
            {
                // The elements are typed as dynamic so the anonymous type's properties can be read
                // from the object list.
                existingRowList.ForEach((dynamic o) =>
                {
                    // Placeholder {1} is the new row's id and {0} is the new type. Each counter is
                    // the old plus the new value; for example, old Delivered 3 and new Delivered 5
                    // store 8 on the new row. Because the sum of two shorts is an int, it is
                    // computed without short overflow.
                    Database.ExecuteNonQuery(string.Format("update Galretia.PeopleWork set PeopleTypeId = '{0}', "
                                                            + " Delivered = {2}, "
                                                            + " DeliveredAir = {3}, "
                                                            + " Working = {4}, "
                                                            + " Required = {5}, "
                                                            + " Planned = {6}, "
                                                            + " Exported = {7} "
                                                            + "where PeopleWorkId = '{1}'",
                                                            o.newPeopleTypeId,
                                                            o.newPeopleWorkId,
                                                            o.oldDelivered + o.newDelivered,
                                                            o.oldDeliveredAvia + o.newDeliveredAvia,
                                                            o.oldWorking + o.newWorking,
                                                            o.oldRequired + o.newRequired,
                                                            o.oldPlanned + o.newPlanned,
                                                            o.oldExported + o.newExported));
                    // The old row is removed only after its values have been added to the new row.
                    Database.ExecuteNonQuery(string.Format("delete from Galretia.PeopleWork where PeopleWorkId = '{0}' ", o.oldPeopleWorkId));
                });
            }
        }
    }
}
