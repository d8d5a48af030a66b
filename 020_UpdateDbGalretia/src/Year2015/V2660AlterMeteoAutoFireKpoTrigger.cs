/*
 * Rewrites the Meteo_AutoFireKPO trigger on Meteo.Meteo. After each insert or update, and only
 * while the AutoSetFireKPO adjustment is 'True', it copies each affected row's nonzero class value
 * onto matching Fires rows. The value goes to nKPOob when the fire's first dynamics date is on the
 * reading's day, and to nKPOlik when its liquidation date is. A fire matches when its AloId or
 * LeshozId is linked to the reading's meteostation through MeteostationALO or MeteostationLeshoz.
 * ALTER TRIGGER needs the trigger to exist already.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2660)]
    public class V2660AlterMeteoAutoFireKpoTrigger : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Исправление триггера на таблицу Meteo"; } }
        public void Apply()
        {
            // MeteoMethod picks the source column: '1' KPOPV1, '2' KPOPV2, and KPONesterov for '0',
            // any other value or a missing setting, as the application's default 0 does. Rows
            // with a null or zero class are skipped.
            Database.ExecuteNonQuery(@"
ALTER TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]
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
END
");

        }

        /// <summary>
        /// Empty, so reverting leaves the new trigger body in place.
        /// </summary>
        public void Revert() { }
    }
}
