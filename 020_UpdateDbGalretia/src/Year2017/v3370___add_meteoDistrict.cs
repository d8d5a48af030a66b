/*
 * Recreates Meteo.MeteostationDistrict, which pairs a meteo station with a district in dbo.RNK and
 * carries an optional WeightCoef. Any existing table of that name is dropped first, so rows
 * already stored in it are lost on every run.
 */
using UpdateDb.Galretia.Year2012;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3370)]
    public class v3370___add_meteoDistrict : IMigration
    {
        public void Apply()
        {
            // The existence test looks only at the name in sys.objects, in any schema and of any
            // object type, while the DROP targets meteo.MeteostationDistrict alone. The UNIQUE
            // constraint allows one row per station and district pair, so a second row for the
            // same pair is rejected. MeteostationDistrictId defaults to NEWID(), so inserts may
            // omit it. Both foreign keys require DistrictId to exist in RNK.RnkId and
            // MeteostationId to exist in Meteo.Meteostation, and the GO lines depend on how
            // ExecuteNonQuery splits batches.
            var sql = @" IF ( EXISTS( SELECT * FROM sys.objects o WHERE o.name LIKE 'MeteostationDistrict' ) )
                      DROP TABLE meteo.MeteostationDistrict;

                    CREATE TABLE Meteo.MeteostationDistrict (
                      MeteostationId UNIQUEIDENTIFIER NOT NULL
                     ,DistrictId UNIQUEIDENTIFIER NOT NULL
                     ,WeightCoef FLOAT NULL
                     ,MeteostationDistrictId UNIQUEIDENTIFIER NOT NULL DEFAULT (NEWID())
                     ,CONSTRAINT PK_MeteostationDistrict PRIMARY KEY CLUSTERED (MeteostationDistrictId)
                     ,CONSTRAINT KEY_MeteostationDistrict UNIQUE (MeteostationId, DistrictId)
                    ) ON [PRIMARY]
                    GO

                    ALTER TABLE Meteo.MeteostationDistrict
                    ADD CONSTRAINT FK_MeteostationDistrict_DistrictId FOREIGN KEY (DistrictId) REFERENCES dbo.RNK (RnkId)
                    GO

                    ALTER TABLE Meteo.MeteostationDistrict
                    ADD CONSTRAINT FK_MeteostationDistrict_MeteostationId FOREIGN KEY (MeteostationId) REFERENCES Meteo.Meteostation (MeteostationId)
                    GO ";
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Empty, so the table and its constraints remain after a revert.
        /// </summary>
        public void Revert()
        {
        }

        public string Name
        {
            get { return "вставка таблицы для установки распределения метеостанций непосредственно по районам"; }
        }
        public ITransformationProvider Database { get; set; }
	}
}
