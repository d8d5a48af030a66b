/*
 * Adds the 2020 Leshoz '06403' ('город Северобайкальск') under Ter '81   ', first creating any
 * missing 2020 parent rows by copying their 2019 rows. One batch runs three guarded inserts in
 * order: Okrug cod '7  ' for 2020, then Ter '81   ' for 2020 linked to that Okrug, then the Leshoz
 * linked to that Ter. A step is skipped when its own row already exists or its source or parent
 * row is missing. So a rerun changes nothing, and a missing 2019 row stops the chain instead of
 * inserting rows without a parent.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_16 - 23.10.2020
    /// Добавляет новое лесничество для Республики Бурятии
    /// </summary>
    [Migration(3860)]
    public class v3860AddNewLeshozForRespBur : IMigration
    {
        #region Implementation of IMigration
        public string Name
        {
            get { return "Добавляет новое лесничество для Республики Бурятии"; }
        }

        /// <summary>
        /// Provider through which both Apply and Revert run their SQL; it must be assigned first.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // Okrug step: runs only when 2020 has no cod '7  ' and 2019 has one; it copies name,
            // sokr and nSort from 2019, sets act to 1 and generates a new OkrugId. Ter step: needs
            // the 2020 Okrug; it copies name_ter, ForestFondSquare, the fire period bounds and
            // Oktmo from 2019 and points OkrugId at the 2020 Okrug. Leshoz step: needs the 2020
            // Ter and no 2020 Leshoz with the same cod_leshoz, cod_lesvo and Prinad; the *_1lo
            // columns repeat the main codes.
            Database.ExecuteNonQuery(@"

IF NOT EXISTS (SELECT TOP 1 ok.OkrugId FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2020 AND ok.cod = '7  ') 
	AND EXISTS (SELECT TOP 1 ok.OkrugId FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2019 AND ok.cod = '7  ')
		INSERT INTO [GalnoLin].[Okrug]
				   ([cod]
				   ,[name]
				   ,[sokr]
				   ,[act]
				   ,[year]
				   ,[nSort]
				   ,[OkrugId]
				   ,[DateModify])
			 VALUES
				   ('7  '
				   ,(SELECT TOP 1 ok.name FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2019 AND ok.cod = '7  ')
				   ,(SELECT TOP 1 ok.sokr FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2019 AND ok.cod = '7  ')
				   ,1
				   ,2020
				   ,(SELECT TOP 1 ok.nSort FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2019 AND ok.cod = '7  ')
				   ,NEWID() 
				   ,GETDATE())

IF EXISTS (SELECT TOP 1 ok.OkrugId FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2020 AND ok.cod = '7  ') 
	AND NOT EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '81   ')
    AND EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   ')
		INSERT INTO [dbo].[Ter]
				   ([ter]
				   ,[name_ter]
				   ,[act]
				   ,[TerId]
				   ,[Year]
				   ,[OkrugId]
				   ,[ForestFondSquare]
				   ,[FireDangerousPeriodBegin]
				   ,[FireDangerousPeriodEnd]
				   ,[DateModify]
				   ,[Oktmo])
			 VALUES
				   ('81   '
				   ,(SELECT TOP 1 name_ter FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   ')
				   ,1
				   ,NEWID()
				   ,2020
				   ,(SELECT TOP 1 ok.OkrugId FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2020 AND ok.cod = '7  ')
				   ,(SELECT TOP 1 ForestFondSquare FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   ')
				   ,(SELECT TOP 1 FireDangerousPeriodBegin FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   ')
				   ,(SELECT TOP 1 FireDangerousPeriodEnd FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   ')
				   ,GETDATE()
				   ,(SELECT TOP 1 Oktmo FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '81   '))

IF EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '81   ')
	AND NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '06403' AND lz.cod_lesvo = '00' AND lz.Prinad = 14 AND lz.Year = 2020)
		INSERT INTO [dbo].[Leshoz]
							   ([cod_leshoz]
							   ,[cod_lesvo]
							   ,[Prinad]
							   ,[name_lesh]
							   ,[DateModify]
							   ,[LeshozId]
							   ,[Year]
							   ,[TerId]
							   ,[cod_leshoz_1lo]
							   ,[cod_lesvo_1lo]
							   ,[IsActive])
						 VALUES
							   ('06403'
							   ,'00'
							   ,14
							   ,'город Северобайкальск'
							   ,GETDATE()
							   ,NEWID() 
							   ,2020
							   ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '81   ')
							   ,'06403'
							   ,'00'
							   ,1)	
                    "); 
        }

        public void Revert()
        {
            // Deletes only the Leshoz row; the 2020 Okrug and Ter rows stay, whether Apply created
            // them or they already existed.
            Database.ExecuteNonQuery(@"
	                    DELETE lz FROM [dbo].[Leshoz] AS lz
                          WHERE  lz.cod_leshoz = '06403' AND lz.cod_lesvo = '00' AND lz.Prinad = 14 AND lz.Year = 2020; 
                    ");
        }
        #endregion
    }
}
