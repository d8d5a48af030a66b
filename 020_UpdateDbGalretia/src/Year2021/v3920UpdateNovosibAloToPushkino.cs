/*
 * Sets coordinates, and for some rows the location text, on the 2021 dbo.ALO rows with alo_bzo
 * codes '090100' through '090106', leaving out '090102'. Apply writes the new values and Revert
 * writes a second fixed set to the same six rows, each through one SQL batch on the Database
 * provider. Every UPDATE filters on both Year and alo_bzo, so rows of other years are left
 * untouched.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2021
{
    [Migration(3920)]
    public class v3920UpdateNovosibAloToPushkino : IMigration
    {

        #region IMigration Members


        /// <summary>
        /// Both methods call ExecuteNonQuery on this provider, so it must be set before Apply or
        /// Revert runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Приводит параметры авиаотделений Новосибирска в соответствие с центральным ведомством";
            }
        }

        public void Apply()
        {
            // BEGIN...END puts all six UPDATEs under one existence check, so a single IF governs
            // the whole block. If no 2021 row exists, none of them runs.
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
                BEGIN
                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 55.083333
		                  ,[nLon] = 82.916667
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090100'

                    UPDATE [dbo].[ALO]
	                   SET [alo_loc] = 'п. Пихтовка'
                          ,[nLat] = 55.077778
		                  ,[nLon] = 82.916389
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090101'

                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 56.342222
		                  ,[nLon] = 78.359444 
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090103'

                    UPDATE [dbo].[ALO]
	                   SET [alo_loc] = 'с. Крещенское'
		                  ,[nLat] = 55.850833
		                  ,[nLon] = 80.066111
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090104'

                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 0
		                  ,[nLon] = 0
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090105'

	                UPDATE [dbo].[ALO]
	                   SET [alo_loc] = 'село Нижне-Каменка'
		                  ,[nLat] = 55.325556
		                  ,[nLon] = 81.942222
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090106'

                END
            ");
        }

        public void Revert()
        {
            // Revert writes eight-decimal constants, for example 55.05000000 and 82.55000000 for
            // both '090100' and '090101'. For '090106' only nLat and nLon are written here, so its
            // alo_loc keeps whatever value it already has.
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
                BEGIN
                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 55.05000000
		                  ,[nLon] = 82.55000000
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090100'

                    UPDATE [dbo].[ALO]
	                   SET [alo_loc] = 'г.Новосибирск'
                          ,[nLat] = 55.05000000
		                  ,[nLon] = 82.55000000
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090101'

                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 56.23000000
		                  ,[nLon] = 78.22000000 
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090103'
	                
                    UPDATE [dbo].[ALO]
	                   SET [alo_loc] = 'с.Крещенка'
		                  ,[nLat] = 55.52000000
		                  ,[nLon] = 80.02000000
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090104'

                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 55.03019900
		                  ,[nLon] = 82.92043000
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090105'

                    UPDATE [dbo].[ALO]
	                   SET [nLat] = 53.47000000
		                  ,[nLon] = 82.18000000
	                 WHERE [Year] = 2021 AND [alo_bzo] = '090106'
                END
            ");
        }


        #endregion
    }
}
