/*
 * Installs two triggers that copy a KPO value from meteo observations into Fires: nKPOob, matched
 * on a fire's first Dinamika date, and nKPOlik, matched on the date from dbo.GetFireLikvidDate.
 * The Meteo.Meteo trigger updates every fire tied to the observed station on the observed day. The
 * Dinamika trigger recomputes both values for the fires whose dynamics rows changed. Both pick the
 * KPO column from the MeteoMethod setting, and Apply skips each trigger when its table is absent.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1900)]
    public class v1900AddAutoSetFireKpoTriggers : IMigration
    {
        /// <summary>
        /// Checked by Apply before it creates the trigger on this table.
        /// </summary>
        private static SchemaQualifiedObjectName meteo = new SchemaQualifiedObjectName()
        {
            Name = "Meteo",
            Schema = "Meteo",
        };
        
        /// <summary>
        /// Checked by Apply before it alters the trigger on this table.
        /// </summary>
        private static SchemaQualifiedObjectName dinamika = new SchemaQualifiedObjectName()
        {
            Name = "Dinamika",
            Schema = "dbo",
        };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление триггеров AutoSetFireKPO для таблиц Meteo и Dinamika"; }
        }
                
        /// <summary>
        /// Both triggers compare a single-row subquery for AutoSetFireKPO, so a missing setting
        /// makes the check false and the trigger does nothing, while two rows with that KeyName
        /// raise an error when the trigger fires. In the Dinamika trigger, a MeteoMethod other than
        /// '0', '1' or '2', or a missing one, makes the CASE yield NULL, and that NULL is written
        /// to nKPOob or nKPOlik.
        /// </summary>
        public void Apply()
        {
            // Only inserted is read, so on an UPDATE the new values are used. @meteoMethodValue is
            // char(1), so only the first character of MeteoMethod counts: '1' picks KPOPV1, '2'
            // picks KPOPV2, and any other value, or none, picks KPONesterov. The three conditions
            // exclude each other, so exactly one MetoCursor gets declared. Rows whose chosen KPO
            // is null or 0 are skipped. Example: with method '1' and a row for station S with
            // KPOPV1 = 3, each fire whose ALO or leshoz is linked to S and whose first Dinamika
            // date falls on that row's day gets nKPOob = 3, unless it already holds 3.
            if (Database.TableExists(meteo))
                Database.ExecuteNonQuery(String.Format(@"CREATE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]
AFTER INSERT, UPDATE
AS
BEGIN
    SET NOCOUNT ON;

    if ( SELECT Value FROM Common.Adjustment where KeyName = 'AutoSetFireKPO' ) like 'True'
    begin
        Declare @meteoMethodValue char
        set @meteoMethodValue =	(SELECT TOP(1) Value FROM Common.Adjustment
            WHERE KeyName = 'MeteoMethod' and SubSystem = 'Метеоинформация')

        DECLARE @MeteostationId uniqueidentifier, @dDate datetime, @nKPO int
        if(ISNULL(@meteoMethodValue, '0') not in ('1', '2'))
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPONesterov
                FROM inserted where ISNULL(KPONesterov, 0) != 0
        if(@meteoMethodValue = '1')
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPOPV1
                FROM inserted where ISNULL(KPOPV1, 0) != 0
        if(@meteoMethodValue = '2')
            DECLARE MetoCursor CURSOR FOR SELECT MeteostationId, Date, KPOPV2
                FROM inserted where ISNULL(KPOPV2, 0) != 0

        OPEN MetoCursor
        FETCH NEXT FROM MetoCursor INTO @MeteostationId, @dDate, @nKPO

        WHILE @@FETCH_STATUS = 0
        begin
            -- Установка КПО обнаружения
            update Fires set nKPOob = @nKPO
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

            FETCH NEXT FROM MetoCursor INTO @MeteostationId, @dDate, @nKPO
        end

        CLOSE MetoCursor
        DEALLOCATE MetoCursor
    end
END"));

            // ALTER needs Dinamika_AutoFireKPO to exist already, so Apply fails on a database that
            // has Dinamika but not the trigger. Only inserted is read, so a DELETE processes no
            // rows. For each fire id, the trigger first looks for a same-day Meteo.Meteo row from
            // the first station linked to the fire's AloId. Only if there is none does it fall
            // back to the first station linked to its LeshozId. This runs once for Date1 and
            // nKPOob and once for Date2 and nKPOlik. If neither station has such a row, that field
            // keeps its value.
            if (Database.TableExists(dinamika))
                Database.ExecuteNonQuery(String.Format(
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
							                    when '0' then KPPONesterov
                                                when '1' then KPOPV1										                    
                                                when '2' then KPOPV2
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
							                    when '0' then KPPONesterov
                                                when '1' then KPOPV1										                    
                                                when '2' then KPOPV2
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
							                    when '0' then KPPONesterov
                                                when '1' then KPOPV1										                    
                                                when '2' then KPOPV2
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
							                    when '0' then KPPONesterov
                                                when '1' then KPOPV1										                    
                                                when '2' then KPOPV2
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
                
        /// <summary>
        /// Removes the Meteo.Meteo trigger if it exists; the guard lets Revert run even when Apply
        /// skipped creating the trigger because Meteo.Meteo was absent.
        /// </summary>
        public void Revert()
        {
            Database.ExecuteNonQuery(String.Format(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Meteo].[Meteo_AutoFireKPO]'))
                    DROP TRIGGER [Meteo].[Meteo_AutoFireKPO]
                GO"));
        }
    }
}
