/*
 * Inserts military forestry rows into dbo.Leshoz for the years 2019 and 2020: one for code 05702
 * and three for code 05701 with lesvo codes 00, 01 and 02, all with Prinad 2. A year is handled
 * only if Leshoz already has rows for it. Each row is inserted only when its code, lesvo code,
 * Prinad and year are not already present, so rerunning Apply adds nothing. Revert deletes the
 * same four keys for both years.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2020
{
    /// <summary>
    /// Добавляет новые(военные) лесничества для Новосибирской области
    /// </summary>
    [Migration(3840L)]
    public class v3840AddNewLeshozForNovosib: IMigration
    {
        public string Name
        {
            get
            {
                return "Добавляет новые(военные) лесничества для Новосибирской области";
            }
        }

        /// <summary>
        /// Provider through which both batches run; it must be set before Apply or Revert runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // Each loop steps @currentYear through 2019 and 2020 and stops once it reaches 2021,
            // which is why the second loop resets it to 2019. The EXISTS check skips a year with
            // no Leshoz rows, so a database that has only 2020 data gets only 2020 rows. TerId is
            // read from the Ter row with ter '50   ' for the same year; if there is none, the
            // subquery yields NULL for TerId. DateModify takes the current server time and
            // LeshozId a new Guid per row.
            Database.ExecuteNonQuery(@"
                    DECLARE @currentYear INT, @endYear INT
SET @currentYear = 2019;
SET @endYear = 2020;

-- Вставка 'Алтайское  военное лесничество' 
WHILE @currentYear <= @endYear
    BEGIN
    	IF EXISTS (SELECT TOP 1 * FROM [dbo].[Leshoz] AS lz WHERE lz.Year = @currentYear)
			BEGIN
    		
			IF NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '05702' AND lz.cod_lesvo = '00' AND lz.Prinad = 2 AND lz.Year = @currentYear)
				BEGIN
					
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
							   ('05702'
							   ,'00'
							   ,2
							   ,'Алтайское  военное лесничество'
							   ,GETDATE()
							   ,NEWID() 
							   ,@currentYear
							   ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = @currentYear AND tt.ter = '50   ')
							   ,'05702'
							   ,'00'
							   ,1)	
				END;
		END;	
		SET @currentYear = @currentYear + 1;
    END;
    

-- Вставка 'Новосибирское военное лесничество'     
SET @currentYear = 2019;
WHILE @currentYear <= @endYear
    BEGIN
    	IF EXISTS (SELECT TOP 1 * FROM [dbo].[Leshoz] AS lz WHERE lz.Year = @currentYear)
			BEGIN
    		
			IF NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '05701' AND lz.cod_lesvo = '00' AND lz.Prinad = 2 AND lz.Year = @currentYear)
				BEGIN
					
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
							   ('05701'
							   ,'00'
							   ,2
							   ,'Новосибирское военное лесничество'
							   ,GETDATE()
							   ,NEWID() 
							   ,@currentYear
							   ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = @currentYear AND tt.ter = '50   ')
							   ,'05701'
							   ,'00'
							   ,1)	
				END;
				
			IF NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '05701' AND lz.cod_lesvo = '01' AND lz.Prinad = 2 AND lz.Year = @currentYear)
				BEGIN
					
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
							   ('05701'
							   ,'01'
							   ,2
							   ,'Пашинское'
							   ,GETDATE()
							   ,NEWID() 
							   ,@currentYear
							   ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = @currentYear AND tt.ter = '50   ')
							   ,'05701'
							   ,'01'
							   ,1)	
				END;
				
			IF NOT EXISTS (SELECT * FROM [dbo].[Leshoz] AS lz WHERE lz.cod_leshoz = '05701' AND lz.cod_lesvo = '02' AND lz.Prinad = 2 AND lz.Year = @currentYear)
				BEGIN
					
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
							   ('05701'
							   ,'02'
							   ,2
							   ,'Новосибирское'
							   ,GETDATE()
							   ,NEWID() 
							   ,@currentYear
							   ,(SELECT TOP 1 TerId FROM [dbo].[Ter] AS tt WHERE tt.Year = @currentYear AND tt.ter = '50   ')
							   ,'05701'
							   ,'02'
							   ,1)	
				END;
				
		END;	
		SET @currentYear = @currentYear + 1;
    END;
                    ");
        }
        /// <summary>
        /// Откат шага изменения
        /// </summary>
        public void Revert()
        {
              // Runs over the same two years and deletes by the four keys that Apply checks. It
              // does not test whether Apply inserted them, so matching rows created elsewhere are
              // removed too, and deleting a key that is absent does nothing.
              Database.ExecuteNonQuery(@"
                      DECLARE @currentYear INT, @endYear INT
                        SET @currentYear = 2019;
                        SET @endYear = 2020;

                        WHILE @currentYear <= @endYear
                        BEGIN
	                        DELETE lz FROM [dbo].[Leshoz] AS lz
                              WHERE  lz.cod_leshoz = '05702' AND lz.cod_lesvo = '00' AND lz.Prinad = 2 AND lz.Year = @currentYear;
                            DELETE lz FROM [dbo].[Leshoz] AS lz
                              WHERE  lz.cod_leshoz = '05701' AND lz.cod_lesvo = '00' AND lz.Prinad = 2 AND lz.Year = @currentYear;
                            DELETE lz FROM [dbo].[Leshoz] AS lz
                              WHERE  lz.cod_leshoz = '05701' AND lz.cod_lesvo = '01' AND lz.Prinad = 2 AND lz.Year = @currentYear;
                            DELETE lz FROM [dbo].[Leshoz] AS lz
                              WHERE  lz.cod_leshoz = '05701' AND lz.cod_lesvo = '02' AND lz.Prinad = 2 AND lz.Year = @currentYear;
                              
                            SET @currentYear = @currentYear + 1;
                        END  
                    ");
        }
    }
}
