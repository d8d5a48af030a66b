/*
 * Replaces the bodies of two existing triggers through ALTER TRIGGER so that, besides the KPO
 * classes, they write the meteo average wind into Fires.nVeter. The Meteo.Meteo trigger pushes
 * each inserted meteo row onto the fires linked to its station, while the dbo.Dinamika trigger
 * pulls meteo data for each changed fire. Both do nothing unless the Common.Adjustment value for
 * AutoSetFireKPO is like 'True', and both pick the KPO column from the MeteoMethod setting. Wind
 * is cast to numeric(2,0), so a WindAvg above 99 fails the statement that sets it.
 */
#region

using ELNOVIK.Migrator.Framework;

#endregion

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// The attribute carries migration number 2790. Both ALTER TRIGGER statements need their
    /// triggers to exist already. The Dinamika trigger casts KPO to numeric(1,0), so there a KPO
    /// outside 0 to 9 fails the update.
    /// </summary>
    [Migration(2790)]
    public class v2780UpdateAutoKpoTriggersAddWind : IMigration
    {
        #region IMigration Members

        /// <summary>
        /// This must be assigned before Apply, which sends both trigger scripts through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление ветра в триггер - автоматический подсчет КПО для пожаров из метео"; }
        }

        public void Apply()
        {
            // The cursor fetches four variables, so each SELECT lists WindAvg as its fourth
            // column.
            Database.ExecuteNonQuery(@"ALTER TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]
AFTER INSERT, UPDATE
AS
BEGIN
    SET NOCOUNT ON;

    if ( SELECT Value FROM Common.Adjustment where KeyName = 'AutoSetFireKPO' ) like 'True'
    begin
        Declare @meteoMethodValue char
        set @meteoMethodValue =	(SELECT TOP(1) Value FROM Common.Adjustment
            WHERE KeyName = 'MeteoMethod' and SubSystem = 'Метеоинформация')

        DECLARE @MeteostationId uniqueidentifier, @dDate datetime, @nKPO int, @WindAvg int
        if(ISNULL(@meteoMethodValue, '0') not in ('1', '2'))
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPONesterov, WindAvg
                FROM inserted where ISNULL(KPONesterov, 0) != 0
        if(@meteoMethodValue = '1')
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPOPV1, WindAvg
                FROM inserted where ISNULL(KPOPV1, 0) != 0
        if(@meteoMethodValue = '2')
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPOPV2, WindAvg
                FROM inserted where ISNULL(KPOPV2, 0) != 0

        OPEN MetoCursor
        FETCH NEXT FROM MetoCursor INTO @MeteostationId, @dDate, @nKPO, @WindAvg

        WHILE @@FETCH_STATUS = 0
        begin
            -- Установка КПО обнаружения
            update Fires set nKPOob = @nKPO, 
            nVeter = Cast(@WindAvg as numeric(2,0))
            where ISNULL(nKPOOb,0) <> @nKpo
                and (AloId in (select AloId from MeteostationALO where MeteostationId = @MeteostationId)
                    or LeshozId in (select LeshozId from MeteostationLeshoz where MeteostationId = @MeteostationId) )
                and dbo.IsSameDay( dbo.GetFireFirstDinamikDate( id ), @dDate ) = 1

            -- Установка КПО ликвидации
            update Fires set nKPOlik = @nKPO 
            where ISNULL(nKPOlik,0) <> @nKpo
                and (AloId in (select AloId from MeteostationALO where MeteostationId = @MeteostationId)
                    or LeshozId in (select LeshozId from MeteostationLeshoz where MeteostationId = @MeteostationId) )
                and dbo.IsSameDay( dbo.GetFireLikvidDate( id ), @dDate ) = 1

            FETCH NEXT FROM MetoCursor INTO @MeteostationId, @dDate, @nKPO, @WindAvg
        end

        CLOSE MetoCursor
        DEALLOCATE MetoCursor
    end
END");

            // The second trigger reads only inserted, so a pure DELETE changes nothing. For each
            // fire it first picks, among the stations of the Leshoz territory, the one with the
            // least squared latitude plus longitude difference: from 56.0, 84.0, a station at
            // 56.5, 84.0 scores 0.25 and beats one at 55.0, 85.0 scoring 2.0. That station's
            // same-day reading sets nKPOob and nVeter. An ALO-linked station, or else a
            // Leshoz-linked one, then overwrites both when it has such a reading. nKPOlik uses
            // only the ALO-then-Leshoz choice on the liquidation date. Only '0', '1' and '2' map
            // to a column; any other value gives null.
            Database.ExecuteNonQuery(@"ALTER TRIGGER [dbo].[Dinamika_AutoFireKPO] ON [dbo].[Dinamika]
    AFTER INSERT, DELETE, UPDATE
    AS 
    BEGIN
	    SET NOCOUNT ON;
	    if ( SELECT Value FROM Common.Adjustment where KeyName = 'AutoSetFireKPO' ) like 'True'
	    begin
	        DECLARE @id_fires char(10)
	        DECLARE @Date1 datetime, @Date2 datetime, @AloId uniqueidentifier, @LeshozId uniqueidentifier
			, @meteoId uniqueidentifier
	        , @TerId uniqueidentifier
	        , @X1 float
	        , @Y1 float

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

				set @TerId = (select Top(1) TerId from Leshoz where LeshozId = @LeshozId)
	            set @X1 = (select Top(1)nShirota from Fires where id = @id_fires)
	            set @Y1 = (select Top(1)nDolgota from Fires where id = @id_fires)
	
				-- поиск ближайшей метеостанции по координатам и взятие ее данных для пожара
				if exists (select MeteoId from Meteo.Meteo
							where MeteostationId = (select top(1) MeteostationId from (select t2.MeteostationId, MIN((t2.Latitude - @X1 ) * (t2.Latitude - @X1 ) 
																											+ (t2.Longitude - @Y1 ) * (t2.Longitude - @Y1 )) mimi
													from Meteo.MeteostationTer t1, Meteo.meteostation t2 
													where terid = @TerId
														 and t1.MeteostationId = t2.MeteostationId
														 group by t2.MeteostationId
														 ) z order by mimi)
								and dbo.IsSameDay(Date, @Date1) = 1 )
				begin
					set @meteoId = (select MeteoId from Meteo.Meteo
							where MeteostationId = (select top(1) MeteostationId from (select t2.MeteostationId, MIN((t2.Latitude - @X1 ) * (t2.Latitude - @X1 ) 
																											+ (t2.Longitude - @Y1 ) * (t2.Longitude - @Y1 )) mimi
													from Meteo.MeteostationTer t1, Meteo.meteostation t2 
													where terid = @TerId
														 and t1.MeteostationId = t2.MeteostationId
														 group by t2.MeteostationId
														 ) z order by mimi)
								and dbo.IsSameDay(Date, @Date1) = 1 )
					
					update Fires
	                set nKPOob = (select top(1)	case @meteoMethodValue
								                    when '0' then CAST(KPONesterov as numeric(1,0))
                                                    when '1' then CAST(KPOPV1 as numeric(1,0))										                    
                                                    when '2' then CAST(KPOPV2 as numeric(1,0))
							                    end					                    
			                    from Meteo.Meteo
			                    where MeteoId = @meteoId),
				    nVeter = (select top(1)	Cast(WindAvg as numeric(2,0))					                    
			                    from Meteo.Meteo
			                      where MeteoId = @meteoId) 
	                where id = @id_fires
				end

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
				                    and dbo.IsSameDay(Date, @Date1) = 1 ),
				    nVeter = (select top(1)	Cast(WindAvg as numeric(2,0))					                    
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
				                    and dbo.IsSameDay(Date, @Date1) = 1),
					    nVeter = (select top(1) Cast(WindAvg as numeric(2,0))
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
    END");
        }

        public void Revert()
        {
        }

        #endregion
    }
}
