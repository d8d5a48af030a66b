/*
 * Rewrites the existing trigger dbo.Dinamika_AutoFireKPO with ALTER TRIGGER, which SQL Server
 * rejects if the trigger does not exist, and does so only when dbo.Dinamika exists. The trigger
 * runs after insert, update or delete on Dinamika. When the Common.Adjustment key AutoSetFireKPO
 * is 'True', it walks the id_fires values of the inserted rows with a cursor. For each fire it
 * writes the detection class nKPOob and the liquidation class nKPOlik into Fires from Meteo.Meteo
 * weather rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1905)]
    public class v1905ReAddDinamikaAutoFireKpoTrigger : IMigration
    {
        /// <summary>
        /// Checked with TableExists before the ALTER, so a database without dbo.Dinamika skips the
        /// statement entirely.
        /// </summary>
        private static SchemaQualifiedObjectName dinamika = new SchemaQualifiedObjectName { Name = "Dinamika", Schema = "dbo" };

        public ITransformationProvider Database { get; set; } 

        #region IMigration Members

        public string Name
        {
            get { return "Исправление триггера Dinamika_AutoFireKPO"; }
        }

        public void Apply()
        {
            // The detection date comes from dbo.GetFireFirstDinamikDate and the liquidation date
            // from dbo.GetFireLikvidDate. The station is taken from Meteo.MeteostationALO for the
            // fire's AloId. Only when that station has no Meteo row on the same day does the code
            // fall back to Meteo.MeteostationLeshoz for the fire's LeshozId, and if neither has
            // one the column stays unchanged. MeteoMethod '0' selects KPONesterov, '1' KPOPV1 and
            // '2' KPOPV2, each cast to numeric(1,0); any other value makes the CASE yield NULL.
            if (Database.TableExists(dinamika))
                Database.ExecuteNonQuery(string.Format(
        @"ALTER TRIGGER [dbo].[Dinamika_AutoFireKPO] ON [dbo].[Dinamika]
    AFTER INSERT, DELETE, UPDATE
    AS 
    BEGIN
	    SET NOCOUNT ON;
	    if ( SELECT Value FROM Common.Adjustment where KeyName = 'AutoSetFireKPO' ) like 'True'
	    begin
	        DECLARE @id_fires char(10)
	        DECLARE @Date1 datetime, @Date2 datetime, @AloId uniqueidentifier, @LeshozId uniqueidentifier
	
	        Declare @meteoMethodValue char
	        set @meteoMethodValue =	(SELECT TOP(1) CAST(Value as CHAR) FROM Common.Adjustment
	            WHERE KeyName = 'MeteoMethod' and SubSystem = 'Метеоинформация')
	
	        DECLARE DinamikaCursor CURSOR FOR SELECT id_fires FROM inserted
	
	        OPEN DinamikaCursor
	        FETCH NEXT FROM DinamikaCursor INTO @id_fires
	
	        WHILE @@FETCH_STATUS = 0
	        BEGIN
	            set @Date1 = dbo.GetFireFirstDinamikDate ( @id_fires )
	            set @Date2 = dbo.GetFireLikvidDate ( @id_fires )
	            set @AloId = (select AloId from Fires where id = @id_fires)
	            set @LeshozId = (select LeshozId from Fires where id = @id_fires)
	
	            -- Установка КПО обнаружения
	            if exists (select MeteoId from Meteo.Meteo
	                where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationALO where AloId = @AloId)
	                    and dbo.IsSameDay(Date, @Date1) = 1)
	            begin
	                update Fires
	                set nKPOob = (select top(1)	case @meteoMethodValue
								                    when '0' then CAST(KPONesterov as numeric(1,0))
                                                    when '1' then CAST(KPOPV1 as numeric(1,0))																					                    
                                                    when '2' then CAST(KPOPV2 as numeric(1,0))
							                    end
			                    from Meteo.Meteo
			                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationALO where AloId = @AloId)
				                    and dbo.IsSameDay(Date, @Date1) = 1 )
	                where id = @id_fires
	            end
	
	            else 
	            begin
	                if exists (select MeteoId from Meteo.Meteo
	                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationLeshoz where LeshozId = @LeshozId)
		                    and dbo.IsSameDay(Date, @Date1) = 1)
	                begin
	                    update Fires 
	                    set nKPOob = (select top(1) case @meteoMethodValue
									                    when '0' then CAST(KPONesterov as numeric(1,0))
                                                        when '1' then CAST(KPOPV1 as numeric(1,0))																
                                                        when '2' then CAST(KPOPV2 as numeric(1,0))
							                    end
			                    from Meteo.Meteo
			                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationLeshoz where LeshozId = @LeshozId)
					                    and dbo.IsSameDay(Date, @Date1) = 1)
	                    where id = @id_fires
	                end
	            end
	
	            -- Установка КПО ликвидации
	            if exists (select MeteoId from Meteo.Meteo
	                where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationALO where AloId = @AloId)
	                    and dbo.IsSameDay(Date, @Date2) = 1)
	            begin
	                update Fires
	                set nKPOlik = (select top(1) case @meteoMethodValue
									                    when '0' then CAST(KPONesterov as numeric(1,0))
                                                        when '1' then CAST(KPOPV1 as numeric(1,0))																
                                                        when '2' then CAST(KPOPV2 as numeric(1,0))
							                    end
			                    from Meteo.Meteo
			                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationALO where AloId = @AloId)
				                    and dbo.IsSameDay(Date, @Date2) = 1 )
	                where id = @id_fires
	            end
	
	            else 
	            begin
	                if exists (select MeteoId from Meteo.Meteo
	                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationLeshoz where LeshozId = @LeshozId)
		                    and dbo.IsSameDay(Date, @Date2) = 1)
	                begin
	                    update Fires 
	                    set nKPOlik = (select top(1) case @meteoMethodValue
									                    when '0' then CAST(KPONesterov as numeric(1,0))
                                                        when '1' then CAST(KPOPV1 as numeric(1,0))																
                                                        when '2' then CAST(KPOPV2 as numeric(1,0))
							                    end
			                    from Meteo.Meteo
			                    where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationLeshoz where LeshozId = @LeshozId)
					                    and dbo.IsSameDay(Date, @Date2) = 1)
	                    where id = @id_fires
	                end
	            end

	            FETCH NEXT FROM DinamikaCursor INTO @id_fires
	        end
	
	        CLOSE DinamikaCursor
	        DEALLOCATE DinamikaCursor
	    end
    END"));
        }

        public void Revert()
        {
        }

        #endregion
    }
}
