/*
 * Replaces the body of the trigger Meteo.Meteo_AutoFireKPO on Meteo.Meteo so that average wind is
 * written to fires along with the KPO. The trigger acts only when the Common.Adjustment setting
 * AutoSetFireKPO is 'True', and then walks each inserted or updated weather row with a cursor.
 * Fires linked to that row's station through MeteostationALO or MeteostationLeshoz get nKPOob and
 * nVeter if their first dynamics date falls on the same day. They get nKPOlik if their liquidation
 * date falls on that day. ALTER TRIGGER needs the trigger to exist already, and Revert leaves the
 * new body in place.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2880)]
    public class v2880UpdateAutoKpoTriggersFixWind : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление ветра в триггер - автоматический подсчет КПО для пожаров из метео";
            }
        }

        /// <summary>
        /// Each update skips fires whose stored value already equals the new KPO. Wind is written
        /// only together with nKPOob, never with nKPOlik. For example, a fire with nKPOob 3 and a
        /// new KPO of 3 keeps its old nVeter even when WindAvg has changed.
        /// </summary>
        public void Apply()
        {
            // A MeteoMethod other than '1' or '2', or a missing one, reads KPONesterov, as the
            // application's default 0 does. Only rows with a nonzero KPO for
            // the chosen method are processed. nVeter is numeric(2,0), so a WindAvg of 100 or more
            // overflows the cast.
            Database.ExecuteNonQuery(
                @"ALTER TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]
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
        }

        public void Revert()
        {
        }

        #endregion
    }
}
