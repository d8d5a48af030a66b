/*
 * Copies cKvartal and cVydel from Dinamika into Yasen.DinamikaKvartal, one row per Dinamika row,
 * keyed by its id and with LeshozPartId set to NULL.
 */
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Extensions;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(870, Ignore = true)]
    public class v870 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        #region IMigration

        public string Name
        {
            get { return "Перенос данных о кварталах и выделах в отдельную таблицу"; }
        }

        public void Apply()
        {
            // Only rows with a non-null cKvartal are copied. A row that has cKvartal but a null
            // cVydel is copied with a null Vydel.
            Database.ExecuteNonQuery(
@"
insert into Yasen.DinamikaKvartal(DinamikaId, LeshozPartId, Kvartal, Vydel)
select id, NULL, cKvartal, cVydel from Dinamika
where cKvartal is not null");

        }

        public void Revert()
        {

        }

        #endregion
    }
}
