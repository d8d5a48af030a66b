/*
 * Renames two 2021 rows of dbo.ALO, chosen by alo_bzo codes '090101' and '090104'. Apply writes
 * fixed alo_name and alo_sokr values to them, and Revert writes back the earlier values. Each
 * method sends one SQL batch through the Database provider, so that property has to be assigned
 * before either method is called.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2021
{
    [Migration(3900)]
    public class v3900RenameSomeNovosibAlo : IMigration
    {

        #region IMigration Members


        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Меняет название двух авиагрупп \"Новосибирская\" и \"Крещенская\" на авиаотделения";
            }
        }

        public void Apply()
        {
            // In T-SQL an IF without BEGIN...END covers only the next statement, so each UPDATE
            // carries its own copy of the year-2021 existence check. With no 2021 rows nothing is
            // changed.
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Новосибирское авиаотделение'
		              ,[alo_sokr] = 'Новосибирское а/о'
	             WHERE [Year] = 2021 AND [alo_bzo] = '090101'
	             
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Крещенское авиаотделение'
		              ,[alo_sokr] = 'Крещенское а/о'
	             WHERE [Year] = 2021 AND [alo_bzo] = '090104'
            ");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Новосибирская авиагруппа'
		              ,[alo_sokr] = 'Новосибирское а/гр'
	             WHERE [Year] = 2021 AND [alo_bzo] = '090101'
	             
            IF EXISTS (SELECT TOP 1 al.AloId FROM [dbo].[ALO] AS al WHERE al.[Year] = 2021)
	            UPDATE [dbo].[ALO]
	               SET [alo_name] = 'Крещенская авиагруппа'
		              ,[alo_sokr] = 'Крещенское а/гр'
	             WHERE [Year] = 2021 AND [alo_bzo] = '090104'
            ");
        }


        #endregion
    }
}
