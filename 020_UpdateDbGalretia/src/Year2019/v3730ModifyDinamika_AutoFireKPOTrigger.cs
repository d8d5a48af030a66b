/*
 * Replaces the SQL Server trigger on dbo.Dinamika that fills the fire-danger class fields (nKPOob,
 * nKPOlik) and the wind field (nVeter) in Fires from Meteo.Meteo data. Apply runs the guarded drop
 * and then creates the trigger from newTrigger. Revert drops it and recreates it from oldTrigger.
 * The two texts differ only in the query that picks @meteoId for the nearest station, where
 * newTrigger adds the conditions @X1 > 0 and @Y1 > 0. Database must be assigned before either
 * method runs.
 */
namespace UpdateDb.Galretia.Year2019
{

	using ELNOVIK.Migrator.Framework;



	/// <summary>
	/// Обновление тригера для автоматического проставления КПО
	/// </summary>
	[Migration(3730)]
	public class v3730ModifyDinamika_AutoFireKPOTrigger : IMigration
	{
		/// <summary>
		/// IF EXISTS makes the drop a no-op when the trigger is missing, so the create that follows
		/// in Apply or Revert finds the name free in either case.
		/// </summary>
		const string dropTrigger =
@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Dinamika_AutoFireKPO]'))
DROP TRIGGER [dbo].[Dinamika_AutoFireKPO]";

		const string newTrigger =
@"
GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE TRIGGER [dbo].[Dinamika_AutoFireKPO] ON [dbo].[Dinamika]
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
and @X1 > 0
and @Y1 > 0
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
END";

		const string oldTrigger =
@"
GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE TRIGGER [dbo].[Dinamika_AutoFireKPO] ON [dbo].[Dinamika]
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
END";

		/// <summary>
		/// Existing Fires rows are not recalculated here; the new logic only affects Dinamika
		/// changes made after the trigger is created, because a trigger runs on later statements.
		/// </summary>
		public void Apply()
		{
			// Drop first, because CREATE TRIGGER fails while a trigger of that name exists.
			Database.ExecuteNonQuery(dropTrigger);
			// Once installed, the class value follows the MeteoMethod setting: '0' reads
			// KPONesterov, '1' KPOPV1 and '2' KPOPV2, and any other value gives NULL from the
			// CASE. @meteoMethodValue is declared as plain char, which is char(1), so only the
			// first character of the setting counts. Nearest means the smallest squared coordinate
			// difference; for example, a station at 55.0, 37.0 and a fire at 55.3, 37.4 give 0.09
			// + 0.16 = 0.25. Errors in the loop go to the CATCH block, which only closes and
			// deallocates the cursor and raises nothing further.
			Database.ExecuteNonQuery(newTrigger);
		}

		/// <summary>
		/// Only the trigger definition is swapped back; values the new trigger already wrote to
		/// Fires stay as they are.
		/// </summary>
		public void Revert()
		{
			// Same order as Apply, for the same reason: the installed version must be gone before
			// the old text is created.
			Database.ExecuteNonQuery(dropTrigger);
			// Restores the text without the positive-coordinate check on the nearest-station
			// lookup.
			Database.ExecuteNonQuery(oldTrigger);
		}

		public string Name
		{
			get { return "Обновление тригера для автоматического проставления КПО"; }
		}

		/// <summary>
		/// Both Apply and Revert send their scripts through this provider, so it has to be set
		/// before either is called.
		/// </summary>
		public ITransformationProvider Database { get; set; }
	}
}
