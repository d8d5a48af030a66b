//Обновить данные технического оснащения Пожарного автомобиля
using System;
using System.Collections.Generic;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {

        /// <summary>
        /// Возвращает TRUE, если изменения были успешно внесены
        /// </summary>
        private bool FixTechnicWork2(Guid oldGuid, Guid newGuid)
        {
            // Matched pairs are collected into this list first, and the reader is disposed before
            // any update or delete runs, so no writes happen while the reader is still open.
            var toFix = new List<object>();
            // This self-join pairs each technicwork row of the old technic type with each row of
            // the new type that has the same DinamikaId, PeopleTypeId and FireFightingFormationId,
            // with two nulls counted as equal. For example, an old row (D, P, null) and a new row
            // (D, P, null) form one pair. If one old row matches several new rows, each
            // combination comes back as its own row.
            using (IDataReader readerTe = Database.ExecuteReader(
                                          String.Format(@"select 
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
                                                                                AND (tw1.FireFightingFormationId = tw2.FireFightingFormationId OR (tw1.FireFightingFormationId is null and tw2.FireFightingFormationId is null))",
                                              oldGuid, newGuid)))
            {
                // Each result row is one old/new pair, and it becomes one entry in toFix.
                while (readerTe.Read())
                {
                    // These are anonymous objects stored as object, so the loop below reads their
                    // fields through dynamic. The three counters of each side are read as Int16.
                    toFix.Add(new
                    {
                        oldTechnicTypeId = readerTe["tw1technicTypeId"],
                        newTechnicTypeId = readerTe["tw2technicTypeId"],
                        oldTechnicWorkId = readerTe["tw1technicworkid"],
                        newTechnicWorkId = readerTe["tw2technicworkid"],
                        oldAmount = ConvertFromDBVal<Int16>(readerTe["tw1Amount"]),
                        oldRequired = ConvertFromDBVal<Int16>(readerTe["tw1Required"]),
                        oldPlanned = ConvertFromDBVal<Int16>(readerTe["tw1Planned"]),
                        newAmount = ConvertFromDBVal<Int16>(readerTe["tw2Amount"]),
                        newRequired = ConvertFromDBVal<Int16>(readerTe["tw2Required"]),
                        newPlanned = ConvertFromDBVal<Int16>(readerTe["tw2Planned"])
                    });
                }
            }

            // If the join found no pairs, nothing is written and the method returns false.
            if (toFix.Count > 0)
            {
                // For each pair, the row of the new type gets the sum of both rows' Amount,
                // Required and Planned values, and then the row of the old type is deleted. For
                // example, old Amount 2 and new Amount 3 leave the new row with Amount 5 and
                // remove the old row. Rows of the old type that have no partner in the new type
                // are neither updated nor deleted here.
                toFix.ForEach((dynamic o) =>
                {
                    //Складываем значения дубликатов
                    Database.ExecuteNonQuery(
                            String.Format(
                            "update Yasen.technicwork set " +
                            " Amount = {2}, " +
                            " Required = {3}, " +
                            " Planned = {4} " +
                            "where technicworkid = '{1}'",
                            o.newTechnicTypeId,
                            o.newTechnicWorkId,
                                o.oldAmount + o.newAmount,
                                o.oldRequired + o.newRequired,
                                o.oldPlanned + o.newPlanned)
                        );
                    //Удаляем дубликат технического состава 
                    Database.ExecuteNonQuery(
                        String.Format("delete from Yasen.technicwork where technicworkId = '{0}' ",
                            o.oldTechnicWorkId));
                });

                // True means at least one pair was merged and its old row deleted.
                return true;
            }

            // False means the two technic types shared no row with the same Dinamika, people type
            // and formation.
            return false;
        }

        public void Revert()
        {
           
        }
    }
}
