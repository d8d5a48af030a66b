/*
 * Replaces the body of the existing Dinamika_AutoFireKPO trigger. Apply installs a version whose
 * cursor loop runs inside TRY/CATCH over a cursor variable, and Revert writes back a version with
 * a named cursor and no error handling. Both versions fire after any insert, update or delete on
 * Dinamika, and they act only when the AutoSetFireKPO adjustment matches 'True'. For each id_fires
 * in inserted that has no TempData row, the trigger reads weather rows for the fire's first
 * dynamics date and for its liquidation date, then writes a KPO class and the average wind into
 * Fires. Both methods send their SQL through Database, which must be set before either is called.
 */
using UpdateDb.Galretia.Year2012;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Version 3330 identifies this step to the framework through the Migration attribute. The
    /// other steps in this group use 3340, 3350, 3360, 3370 and 3380, and no number is used twice,
    /// so a new step needs its own unused number.
    /// </summary>
    [Migration(3330)]
	public class V3330TempDataConfirmationFix : IMigration
	{
		/// <summary>
		/// Runs the whole ALTER TRIGGER text in one call, so the trigger must already exist,
		/// because ALTER does not create it. MeteoMethod is read into a variable declared as char
		/// with no length, which T-SQL treats as char(1), so only the first character counts. A
		/// stored '2' selects KPOPV2, while '12' would be cut to '1' and select KPOPV1. When no
		/// AutoSetFireKPO row exists, the subquery gives NULL, the LIKE test is not true, and the
		/// body is skipped for every statement on Dinamika.
		/// </summary>
		public void Apply()
		{
			// The cursor variable is local to one execution of the trigger, so its name cannot
			// clash with a cursor left by another run. SCROLL only widens the fetch options, and
			// the loop still uses FETCH NEXT. The FETCH before continue is required: without it,
			// WHILE would test the same id_fires again and never finish. The catch block only
			// closes and deallocates the cursor and does not raise the error again. One way such
			// an error arises is the @meteoId assignment: that scalar subquery fails when the
			// nearest station has two Meteo rows for the same day.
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
				set @meteoMethodValue = (SELECT TOP(1) CAST(Value as CHAR) FROM Common.Adjustment
				WHERE KeyName = 'MeteoMethod' and SubSystem = 'Метеоинформация')
				DECLARE @DinamikaCursor CURSOR; 
				SET @DinamikaCursor  = CURSOR SCROLL 
				FOR SELECT id_fires FROM inserted;


				begin try

				OPEN @DinamikaCursor
				FETCH NEXT FROM @DinamikaCursor INTO @id_fires
				WHILE @@FETCH_STATUS = 0
				BEGIN
				--Если пожар из временных данных кпо не просчитываем, принимаем его как есть
				if(SELECT COUNT(*) FROM dbo.TempData WHERE ObjectId = @id_fires) > 0
				begin
				FETCH NEXT FROM @DinamikaCursor INTO @id_fires
				continue
				end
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
				set nKPOob = (select top(1) case @meteoMethodValue
				when '0' then CAST(KPONesterov as numeric(1,0))
				when '1' then CAST(KPOPV1 as numeric(1,0))
				when '2' then CAST(KPOPV2 as numeric(1,0))
				end
				from Meteo.Meteo
				where MeteoId = @meteoId),
				nVeter = (select top(1) Cast(WindAvg as numeric(2,0))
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
				set nKPOob = (select top(1) case @meteoMethodValue
				when '0' then CAST(KPONesterov as numeric(1,0))
				when '1' then CAST(KPOPV1 as numeric(1,0))
				when '2' then CAST(KPOPV2 as numeric(1,0))
				end
				from Meteo.Meteo
				where MeteostationId = (select top(1) MeteostationId from Meteo.MeteostationALO where AloId = @AloId)
				and dbo.IsSameDay(Date, @Date1) = 1 ),
				nVeter = (select top(1) Cast(WindAvg as numeric(2,0))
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
				FETCH NEXT FROM @DinamikaCursor INTO @id_fires
				end
				CLOSE @DinamikaCursor
				DEALLOCATE @DinamikaCursor

				end try

				begin catch
				 CLOSE @DinamikaCursor
				 DEALLOCATE @DinamikaCursor
				end catch


				end
				END");
		}
		/// <summary>
		/// Restores the trigger with a cursor named DinamikaCursor and no TRY/CATCH, so when a
		/// statement in the loop fails, nothing in the trigger closes or deallocates that cursor.
		/// Revert changes only the trigger definition, and values already written into Fires stay
		/// as they are. CAST to numeric(1,0) holds a single digit, so a KPO value of 10 or more
		/// overflows. WindAvg is rounded into numeric(2,0): 12.6 is stored as 13, and 99.5 rounds
		/// to 100 and overflows. The top(1) subqueries inside each UPDATE have no ORDER BY, so when
		/// several Meteo rows match a station and day, which row supplies the value is not fixed.
		/// </summary>
		public void Revert()
		{
			// The TempData check runs for each fetched id_fires and skips only a fire found in
			// TempData. On a pure DELETE, inserted is empty and the loop body never runs. Later
			// steps overwrite nKPOob from the nearest station, so the ALO or Leshoz station
			// takes priority whenever it has data
			// for the same day. Nearest means the smallest squared difference in latitude and
			// longitude among the stations linked to the fire's territory. For example, offsets of
			// 0.3 and 0.4 give 0.09 + 0.16 = 0.25. MeteoMethod selects the column: '0' for
			// KPONesterov, '1' for KPOPV1, '2' for KPOPV2. Any other value yields NULL. nKPOlik
			// uses the liquidation date and leaves nVeter unchanged.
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
				--Если пожар из временных данных кпо не просчитываем, принимаем его как есть
				if(SELECT COUNT(*) FROM dbo.TempData WHERE ObjectId = @id_fires) > 0
				begin
				FETCH NEXT FROM DinamikaCursor INTO @id_fires
				continue
				end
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
		/// <summary>
		/// Title returned to the framework for this step. It is display text only, and changing it
		/// does not change the SQL that Apply or Revert runs.
		/// </summary>
		public string Name { get { return "Правки в триггере Dinamika_AutoFireKPO для принятия временных данных"; } }
		/// <summary>
		/// Provider used for every SQL call in this class. As an auto-property it starts as null,
		/// so it must be assigned before Apply or Revert is called, or the first ExecuteNonQuery
		/// call throws NullReferenceException.
		/// </summary>
		public ITransformationProvider Database { get; set; }
	}
}
