/*
 * Moves the 2019 Ter rows with ter 76 and 81 to the okrug that has cod 7 in the 2019
 * GalnoLin.Okrug list; Revert sets them back to cod 6. If no 2019 okrug has that cod, the subquery
 * yields NULL and OkrugId is set to null.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Изменение федерального округа для Бурятии и Забайкальского края на Дальневосточный федеральный округ
    /// </summary>
    [Migration(3580)]
    public class UpdateFederalDistrict : IMigration
    {
        #region ITransformationProviderHolder Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение федерального округа для Бурятии и Забайкальского края на Дальневосточный федеральный округ"; }
        }

        public void Apply()
        {
            string sql = @"
Update dbo.Ter
SET OkrugId = (
SELECT TOP 1 OkrugId
FROM GalnoLin.Okrug
WHERE
	YEAR = 2019
and cod = 7)
WHERE
	dbo.Ter.Year = 2019
and dbo.Ter.ter in (76, 81)
";
            Database.ExecuteNonQuery(sql);
        }

        public void Revert()
        {
            string sql = @"
Update dbo.Ter
SET OkrugId = (
SELECT TOP 1 OkrugId
FROM GalnoLin.Okrug
WHERE
	YEAR = 2019
and cod = 6)
WHERE
	dbo.Ter.Year = 2019
and dbo.Ter.ter in (76, 81)
";
            Database.ExecuteNonQuery(sql);
        }

        #endregion
    }
}
