/*
 * Repoints 2015 leshoz rows of one territory from 2014 ALO ids to 2015 ALO rows that share the
 * same alo_bzo code. The pairs come from the territory's 2014 ALO codes.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2690)]
    public class V2690FixALOForSakhalin : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Корректировка справочника лесничеств для Сахалина"; } }
        public void Apply()
        {
            // The CTE pairs each 2014 ALO with any 2015 ALO having the same alo_bzo. A 2015 leshoz
            // whose AloId is the old id then gets the new one. Leshoz rows pointing at an unpaired
            // ALO are untouched.
            Database.ExecuteNonQuery(@"
WITH cte(Old, New) as  
(
SELECT  a2.aloid AS Old, a1.aloid AS New FROM ALO a2

INNER JOIN (   
SELECT aloid, alo_bzo FROM alo WHERE alo_bzo IN
 (SELECT alo_bzo FROM alo WHERE terId = '0C02A55F-818E-4A20-9DDD-6E90AD980AFA' AND [Year] = 2014) AND [Year]=2015)
AS a1 ON a2.alo_bzo = a1.alo_bzo  

WHERE a2.Year = 2014
)

UPDATE Leshoz 
SET AloId = c.New
FROM leshoz AS l
JOIN cte AS c ON l.AloId = c.Old WHERE ([Year] = 2015 AND TerId='0C042BFF-818E-4A20-9DDD-6E90AD980AFA')
");
        }

        public void Revert() { }
    }
}
