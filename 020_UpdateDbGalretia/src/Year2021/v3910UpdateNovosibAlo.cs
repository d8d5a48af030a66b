/*
 * Rewrites the 2021 dbo.ALO row with alo_bzo '090106'. Apply sets its name, short name, location,
 * nLat and nLon, and Revert writes the prior values of the same five columns, each as a single
 * guarded SQL batch.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2021
{
    [Migration(3910)]
    public class v3910UpdateNovosibAlo : IMigration
    {

        #region IMigration Members


        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Меняет большинство параметров (в том числе название) для Сузунской авиаточки";
            }
        }

        public void Apply()
        {
            // The values are constants, so running Apply twice leaves the row as it was after one
            // run. A missing '090106' row makes the UPDATE match nothing, without raising an
            // error.
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Нижнекаменское авиаотделение'
		              ,[alo_sokr] = 'Нижнекаменское а/о'
		              ,[alo_loc] = 'с. Нижнекамена'
		              ,[nLat] = 54.3
		              ,[nLon] = 81.9
	             WHERE [Year] = 2021 AND [alo_bzo] = '090106'
            ");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Сузунская авиаточка'
		              ,[alo_sokr] = 'Сузунская а/т'
		              ,[alo_loc] = 'рп Сузун'
		              ,[nLat] = 53.47000000
		              ,[nLon] = 82.18000000
	             WHERE [Year] = 2021 AND [alo_bzo] = '090106'
            ");
        }


        #endregion
    }
}
