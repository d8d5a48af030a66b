/*
 * Removes duplicate (MeteostationId, TerId) rows from Meteo.MeteostationTer, keeping one row per
 * pair, then adds unique indexes on the station/partner column pairs of four Meteo link tables.
 * Apply finds the duplicated pairs, reads each pair's row ids and deletes all but the first, and
 * only then creates the indexes, skipping any that already exist. Revert drops whichever of the
 * four indexes exist and does not restore deleted rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.Loggers;
using UpdateDb.Galretia.Year2013.Model.Meteo;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Добавление уникальных индексов на таблицы-связки с Meteostation
    /// </summary>
    [Migration(1930)]
    public class v1930AddUniqueIndexesToMeteostationTerAloLeshozMeteoscale : IMigration
    {
        /// <summary>
        /// Set by the migration framework before Apply or Revert runs; every query, delete and
        /// index call goes through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        private static SchemaQualifiedObjectName mTer = new SchemaQualifiedObjectName { Name = "MeteostationTer", Schema = "Meteo" };

        private static SchemaQualifiedObjectName mMeteoscale = new SchemaQualifiedObjectName { Name = "MeteostationMeteoscale", Schema = "Meteo" };

        private static SchemaQualifiedObjectName mAlo = new SchemaQualifiedObjectName { Name = "MeteostationAlo", Schema = "Meteo" };

        private static SchemaQualifiedObjectName mLeshoz = new SchemaQualifiedObjectName { Name = "MeteostationLeshoz", Schema = "Meteo" };

        public string Name
        {
            get { return "Добавление уникальных индексов на таблицы-связки с Meteostation"; }
        }

        public void Apply()
        {
            // The {0} placeholder is filled with "Ter", so the text targets Meteo.MeteostationTer;
            // grouping with count(*) > 1 returns each duplicated pair once, e.g. a pair stored
            // three times yields one row.
            var query = string.Format(@"select MeteostationId, {0}Id from Meteo.Meteostation{0}
where MeteostationId in
	(select MeteostationId from Meteo.Meteostation{0}
	 group by MeteostationId, {0}Id
	 having count(*) > 1)
		group by MeteostationId, {0}Id
		having count(*) > 1"
            , "Ter");
            // Only TerId and MeteostationId from these objects are used later, as the key of the
            // follow-up lookup.
            var lst = new List<MeteostationTer>();
            using (var reader = Database.ExecuteReader(query))
            {
                while (reader.Read())
                    lst.Add(new MeteostationTer
                               {
                                   MeteostationTerId = Guid.NewGuid(),
                                   TerId = Guid.Parse(reader["TerId"].ToString()),
                                   MeteostationId = Guid.Parse(reader["MeteostationId"].ToString())
                               });

            }
            var guids = new List<Guid>();
            foreach (var meteoStationTer in lst)
            {
                var queryGuid =
                    string.Format(
                        @"select MeteostationTerId from Meteo.MeteostationTer
where MeteostationId='{0}' and TerId='{1}'", meteoStationTer.MeteostationId, meteoStationTer.TerId);
                using (var reader = Database.ExecuteReader(queryGuid))
                {
                    var i = 0;
                    while (reader.Read())
                    {
                        // Skipping the first row read keeps one record per pair; with no ORDER BY,
                        // the survivor is whichever row the database returns first. For a pair
                        // stored three times, two ids are collected and later deleted.
                        if (i != 0) guids.Add(Guid.Parse(reader["MeteostationTerId"].ToString()));
                        i++;
                    }
                }
            }
            foreach (var guid in guids)
            {
                Database.Delete(mTer,
                                string.Format("MeteostationTerId='{0}'", guid));
            }
            // Duplicates must be deleted before this point, since a unique index cannot be built
            // over repeated pairs; the other three tables are not deduplicated here, so their
            // index creation needs their pairs to be unique already.
            if(!Database.IndexExists("IX_MeteostationTer_MeteostationId_TerId", mTer))
                Database.AddIndex("IX_MeteostationTer_MeteostationId_TerId", true, mTer, "MeteostationId", "TerId");
            if (!Database.IndexExists("IX_MeteostationMeteoscale_MeteostationId_MeteoscaleId", mMeteoscale))
                Database.AddIndex("IX_MeteostationMeteoscale_MeteostationId_MeteoscaleId", true, mMeteoscale, "MeteostationId", "MeteoscaleId");
            if (!Database.IndexExists("IX_MeteostationALO_MeteostationId_AloId", mAlo))
                Database.AddIndex("IX_MeteostationALO_MeteostationId_AloId", true, mAlo, "MeteostationId", "AloId");
            if (!Database.IndexExists("IX_MeteostationLeshoz_MeteostationId_LeshozId", mLeshoz))
                Database.AddIndex("IX_MeteostationLeshoz_MeteostationId_LeshozId", true, mLeshoz, "MeteostationId", "LeshozId");
        }

        /// <summary>
        /// The existence checks match Apply's, so Revert also works when only some of the indexes
        /// were created.
        /// </summary>
        public void Revert()
        {
            if(Database.IndexExists("IX_MeteostationTer_MeteostationId_TerId", mTer))
                Database.RemoveIndex("IX_MeteostationTer_MeteostationId_TerId", mTer);
            if (Database.IndexExists("IX_MeteostationMeteoscale_MeteostationId_MeteoscaleId", mMeteoscale))
                Database.RemoveIndex("IX_MeteostationMeteoscale_MeteostationId_MeteoscaleId", mMeteoscale);
            if (Database.IndexExists("IX_MeteostationALO_MeteostationId_AloId", mAlo))
                Database.RemoveIndex("IX_MeteostationALO_MeteostationId_AloId", mAlo);
            if (Database.IndexExists("IX_MeteostationLeshoz_MeteostationId_LeshozId", mLeshoz))
                Database.RemoveIndex("IX_MeteostationLeshoz_MeteostationId_LeshozId", mLeshoz);
        }
    }
}
