/*
 * Runs the duplicate-removal scripts for people types and then technic types again. Both scripts
 * are static members of two earlier migration classes. Revert is empty, so rolling back does not
 * restore the removed duplicates.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012;
using UpdateDb.Galretia.Year2013;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Исправление типов людей и техники, которые могли поступить из системы ГЕО
    /// </summary>
    [Migration(2000)]
    public class v2000RepairGuidsPeopleTypeTechnicTypeOnceAgain : IMigration
    {
        public ITransformationProvider Database
        {
            get;
            set;
        }

        public string Name
        {
            get { return "Удаление дублей из справочников людей, техники"; }
        }

        public void Apply()
        {
            // The script goes through String.Format with no arguments, so any doubled braces in it
            // come out single.
            Database.ExecuteNonQuery(String.Format(V1820RemovePeopleTypeDuplicatesFromRENTENEX.ScriptRemovePeopleTypeDuplicates));
            Database.ExecuteNonQuery(String.Format(V1830RemoveTechnicTypeDuplicates.ScriptRemoveTechnicTypeDuplicates));
        }

        public void Revert()
        {

        }
    }
}
