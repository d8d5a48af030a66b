/*
 * Apply and Revert each replace the whole body of the Dinamika_AutoFireKPO trigger with one ALTER
 * TRIGGER call. In both bodies the trigger runs only when Common.Adjustment holds 'True' under
 * AutoSetFireKPO. It then walks the fire ids of the inserted rows with a cursor. For each fire it
 * copies class values from a Meteo.Meteo row into Fires.nKPOob and nKPOlik, and that row's WindAvg
 * into nVeter. Neither method reads the trigger's current text, so running either one overwrites
 * whatever body is in place.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
	/// <summary>
	/// Replaces the body of trigger Dinamika_AutoFireKPO. The only change from the body restored by
	/// Revert is that fires present in dbo.TempData are skipped; everything else must stay
	/// identical so that Revert restores the previous behaviour exactly.
	/// </summary>
	[Migration(3300)]
	public class V3300DontCalculateKpoWhenFireFromTempData : IMigration
	{
		public void Apply()
		{
			// Detection values are set in up to three passes, and each later pass overwrites the
			// earlier ones. The first pass uses the station nearest the fire among those tied to
			// its Leshoz's TerId. The next uses the station linked to its AloId or, only when that
			// station has no row for the day, the station linked to its LeshozId. A pass runs only
			// when Meteo.Meteo has a row for its station on the same day as the first dynamics
			// date. nKPOlik uses only the AloId and then LeshozId stations, matched to the
			// liquidation date, and leaves nVeter alone.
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
					END
					");
		}

		/// <summary>
		/// Revert writes the earlier body, which is identical except that it has no dbo.TempData
		/// check, so fires from that table are recalculated again. The cursor reads only inserted,
		/// which is empty for a DELETE, so a delete on Dinamika changes nothing in Fires even
		/// though the trigger fires for it. An id listed in several inserted rows is processed once
		/// per row.
		/// </summary>
		public void Revert()
		{
			// @meteoMethodValue is a char of length one, so only the first character of the
			// MeteoMethod setting is kept. '0' picks KPONesterov, '1' picks KPOPV1 and '2' picks
			// KPOPV2; any other character makes the CASE yield NULL, and that NULL is written. The
			// casts to numeric(1,0) and numeric(2,0) hold one and two digits, and a larger value
			// raises an arithmetic overflow error. The nearest station is the one with the least
			// squared difference from nShirota and nDolgota. For a fire at 55, 37, a station at
			// 55.5, 37 scores 0.25 and beats one at 54, 38, which scores 2.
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
					END
					");
		}


		public string Name
		{
			// Returns a fixed description string; neither Apply nor Revert reads it.
			get { return "Обновление тригера Dinamika_AutoFireKPO. Убираем срабатываение при принятии пожара из временных даных"; }
		}

		/// <summary>
		/// Both methods call into this provider without a null check, so the caller must assign it
		/// before Apply or Revert runs.
		/// </summary>
		public ITransformationProvider Database { get; set; }
	}
}
