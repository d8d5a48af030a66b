/*
 * Redefines two SQL Server triggers that fill Fires.nKPOob and Fires.nKPOlik from MeteoKPO rows.
 * Both act only while the _Settings row AutoSetFireKPO is like 'True'. One trigger reacts to
 * changes in Dinamika and works out the values for the fires it touches. The other reacts to
 * inserts and updates in MeteoKPO and pushes the new nKPO to the fires that match. Both match a
 * fire by its AloId or through the TerId of the Leshoz row its LeshozId points to, and they
 * compare days with dbo.IsSameDay.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1370)]
    public class v1370ChangeTriggeronMeteoKPODinamika : IMigration
    {

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение триггеров в таблицах Dinamika, MeteoKPO"; }
        }

        public void Apply()
        {
            // For each id_fires in the inserted rows, the trigger reads the first-dynamics date
            // and the liquidation date. It takes each column from a MeteoKPO row on the same day
            // with the fire's AloId, and falls back to the Leshoz TerId only when no AloId row
            // exists. If neither matches, the column keeps its value. A pure DELETE leaves
            // inserted empty, so the cursor loops zero times.
            Database.ExecuteNonQuery(@"
ALTER TRIGGER [dbo].[Dinamika_AutoFireKPO]
ON  [dbo].[Dinamika]
AFTER INSERT,DELETE,UPDATE
AS 
BEGIN
	SET NOCOUNT ON;
if ( select cValue from _Settings where cName = 'AutoSetFireKPO' ) like 'True'
begin
	DECLARE @id_fires char(10)
	DECLARE @Date1 datetime, @Date2 datetime, @AloId uniqueidentifier, @LeshozId uniqueidentifier
	DECLARE DinamikaCursor CURSOR FOR SELECT id_fires FROM inserted
	OPEN DinamikaCursor
	FETCH NEXT FROM DinamikaCursor INTO @id_fires
	WHILE @@FETCH_STATUS = 0
	BEGIN
		set @Date1 = dbo.GetFireFirstDinamikDate ( @id_fires )
		set @Date2 = dbo.GetFireLikvidDate ( @id_fires )
		set @AloId = ( select AloId from Fires where id = @id_fires )
		set @LeshozId = ( select LeshozId from Fires where id = @id_fires )
		
		-- Установка КПО обнаружения
		if exists( select id from MeteoKPO where AloId = @AloId and dbo.IsSameDay(dDate,@Date1) = 1 )
		begin
			update Fires 
			set nKPOob = ( select top 1 nKPO from MeteoKPO where AloId = @AloId and dbo.IsSameDay(dDate,@Date1) = 1 )
			where id = @id_fires
		end
		else 
		begin
			if exists( select id from MeteoKPO where TerId = (select top 1 TerId from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date1) = 1 )
			begin
				update Fires 
				set nKPOob = ( select top 1 nKPO from MeteoKPO where TerId = (select top 1 TerId from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date1) = 1 and TerId is not null  )
				where id = @id_fires
			end
		end
		
		if exists( select id from MeteoKPO where AloId = @AloId and dbo.IsSameDay(dDate,@Date2) = 1 )
		begin
			update Fires 
			set nKPOlik = ( select top 1 nKPO from MeteoKPO where AloId = @AloId and dbo.IsSameDay(dDate,@Date2) = 1 )
			where id = @id_fires
		end
		else 
		begin
			if exists( select id from MeteoKPO where TerId = (select top 1 TerId from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date2) = 1 )
			begin
				update Fires 
				set nKPOlik = ( select top 1 nKPO from MeteoKPO where TerId = (select top 1 TerId from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date2) = 1 and TerId is not null  )
				where id = @id_fires
			end
		end
		FETCH NEXT FROM DinamikaCursor INTO @id_fires
	end -- кусора
	CLOSE DinamikaCursor
	DEALLOCATE DinamikaCursor
end -- 
END");

            // Only inserted rows with a nonzero nKPO are walked. For each one, fires on the same
            // day that match by AloId or by Leshoz TerId get the value. The ISNULL(...) <> @nKpo
            // test skips fires that already hold it. Example: a row with nKPO 3 updates a fire
            // whose nKPOob is NULL, read as 0, and leaves a fire already at 3 alone.
            Database.ExecuteNonQuery(@"
ALTER TRIGGER [dbo].[MeteoKPO_AutoFireKPO]
	ON  [dbo].[MeteoKPO]
	AFTER INSERT,UPDATE
AS 
BEGIN
	SET NOCOUNT ON;
if ( select cValue from _Settings where cName = 'AutoSetFireKPO' ) like 'True'
begin
	DECLARE @AloId uniqueidentifier , @dDate smalldatetime, @nKPO numeric(1,0), @TerId uniqueidentifier
	DECLARE MetoCursor CURSOR FOR SELECT AloId, dDate, nKPO, TerId FROM inserted where ISNULL(nKPO,0) != 0
	OPEN MetoCursor
	FETCH NEXT FROM MetoCursor INTO @AloId, @dDate, @nKPO, @TerId
	WHILE @@FETCH_STATUS = 0
	BEGIN
		-- Установка КПО обнаружения
		update Fires set nKPOob = @nKPO
		where ISNULL(nKPOOb,0) <> @nKpo and (AloId = @AloId or @TerId = (select top 1 TerId from Leshoz where Leshoz.LeshozId = Fires.LeshozId) ) and dbo.IsSameDay( dbo.GetFireFirstDinamikDate( id ), @dDate ) = 1
		
		-- Установка КПО ликвидации
		update Fires set nKPOlik = @nKPO
		where ISNULL(nKPOlik,0) <> @nKpo and (AloId = @AloId or @TerId = (select top 1 TerId from Leshoz where Leshoz.LeshozId = Fires.LeshozId) ) and dbo.IsSameDay( dbo.GetFireLikvidDate ( id ) , @dDate) = 1
		
		FETCH NEXT FROM MetoCursor INTO @AloId, @dDate, @nKPO, @TerId
	end -- кусора
	CLOSE MetoCursor
	DEALLOCATE MetoCursor
end -- if a
END
GO
");
        }

        public void Revert()
        {
            
        }
    }
}
