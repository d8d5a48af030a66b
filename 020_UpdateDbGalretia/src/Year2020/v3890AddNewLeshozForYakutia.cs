/*
 * Adds the 2020 Leshoz '07204' (НП "Кыталык", Prinad 4) under Ter '98   ', copying the parent
 * Okrug and Ter rows from 2019 into 2020 when they are missing. One batch runs three guarded
 * inserts in order: Okrug cod '7  ', then Ter '98   ' linked to it, then the Leshoz linked to that
 * Ter. The Okrug step checks the same cod '7  ' as v3860AddNewLeshozForRespBur, so whichever
 * migration runs first creates the 2020 Okrug and the other skips it. A rerun changes nothing,
 * because each insert first checks for its own row.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_20 - 02.11.2020
    /// Добавляет лесничество НП "Кыталык" для Республики Саха (Якутия)
    /// </summary>
    [Migration(3890)]
    public class v3890AddNewLeshozForYakutia : IMigration
    {
        #region Implementation of IMigration
        /// <summary>
        /// Provider through which both Apply and Revert run their SQL; it must be assigned first.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавляет лесничество НП \"Кыталык\" для Республики Саха (Якутия)"; } }

        public void Apply()
        {
            // Okrug step: runs only when 2020 lacks cod '7  ' and 2019 has it; name, sokr and
            // nSort come from 2019. Ter step: needs the 2020 Okrug and a 2019 Ter '98   ', but no
            // 2020 one; it copies name_ter, ForestFondSquare, the fire period bounds and Oktmo
            // from 2019 and points OkrugId at the 2020 Okrug. Leshoz step: needs the 2020 Ter and
            // no 2020 Leshoz with cod_leshoz '07204', cod_lesvo '00' and Prinad 4. In the verbatim
            // C# string, each doubled quote reaches SQL as one double-quote character, so
            // name_lesh is stored as НП "Кыталык".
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
	            AND NOT EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '98   ')
                AND EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   ')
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
					               ('98   '
					               ,(SELECT TOP 1 name_ter FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   ')
					               ,1
					               ,NEWID()
					               ,2020
					               ,(SELECT TOP 1 ok.OkrugId FROM [GalnoLin].[Okrug] AS ok WHERE ok.year = 2020 AND ok.cod = '7  ')
					               ,(SELECT TOP 1 ForestFondSquare FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   ')
					               ,(SELECT TOP 1 FireDangerousPeriodBegin FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   ')
					               ,(SELECT TOP 1 FireDangerousPeriodEnd FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   ')
					               ,GETDATE()
					               ,(SELECT TOP 1 Oktmo FROM [dbo].[Ter] AS tt WHERE tt.Year = 2019 AND tt.ter = '98   '))


            IF EXISTS (SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '98   ')
	            AND NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '07204' AND lz.cod_lesvo = '00' AND lz.Prinad = 4 AND lz.Year = 2020)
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
						               ('07204'
						               ,'00'
						               ,4
						               ,'НП ""Кыталык""'
										,GETDATE()
						               ,NEWID() 
						               ,2020
						               ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = 2020 AND tt.ter = '98   ')
						               ,'07204'
						               ,'00'
						               ,1)
            ");
        }

        public void Revert()
        {
            // Matches on cod_leshoz, Prinad and Year only, without cod_lesvo, so it deletes every
            // 2020 row with '07204' and Prinad 4. The parent Okrug and Ter rows remain.
            Database.ExecuteNonQuery(@"
            delete from dbo.Leshoz 
            where [cod_leshoz] = '07204' AND [Prinad] = 4 AND [YEAR] = 2020
            ");
        }
        #endregion
    }
}
