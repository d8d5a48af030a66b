/*
 * Writes one abonent record for a second aircraft into _Abonent. The record is placed in the group
 * that DataSendPolicyHelper finds under the name 'Барнаул.БКПО', with cVip given as the matching
 * column.
 */
using UpdateDb.Galretia.Year2012;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using System.Collections.Generic;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3360)]
    public class v3360_add_aircraft_number_2_for_the_altai : IMigration
    {
        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);
            // group.id is read below without a null check, so Apply depends on GetGroup returning
            // a group for this name.
            var group = helper.GetGroup("Барнаул.БКПО");
            var ships = new List<Abonent01032012>
                            {
                                new Abonent01032012
                                    {
                                        // id and idParent are fixed identifiers, so this record is
                                        // tied to the parent abonent that has that exact id.
                                        cName = "Воздушное судно 2 (Б)",
                                        cVip="34004",
                                        id = "?зКынь30Ыa",
                                        nGroupID = group.id,
                                        idParent = "?зКвъo30С*"
                                    }
                            };
            
            // cVip is the column passed for matching, so the existing row with cVip '34004', if
            // there is one, is the row this call targets.
            Database.InsertOrUpdate("_Abonent", ships, "cVip");
        }

        /// <summary>
        /// Empty, so the abonent record stays after a revert.
        /// </summary>
        public void Revert()
        {
        }

        public string Name
        {
            get { return "Добавление воздушного судна №2 для Алтая "; }
        }
        public ITransformationProvider Database { get; set; }
    }
}
