/*
 * Drops the Fires_CodForestry trigger and redefines Dinamika_AutoFireKPO. The redefined trigger
 * acts only when the _Settings value AutoSetFireKPO is like 'True'. It loops over the fire ids in
 * the inserted rows, so a pure DELETE has no rows to process. For each fire, it reads the first
 * dynamics date and the liquidation date. It sets nKPOob and nKPOlik from the MeteoKPO row for
 * that day that matches the fire's AloId. If no such row exists, it falls back to the MeteoKPO row
 * matching the territory of the fire's Leshoz. Otherwise the value stays unchanged.
 */
using ELNOVIK.Migrator.Framework;
using System.Data.SqlClient;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// переделка триггеров КПО
	/// </summary>
	[Migration(1260)]
	public class v1260ChangeAloIdInLeshoz : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name { get { return "Удаление ненужных триггеров"; } }
		public void Apply()
		{
			// The existence check keeps the DROP from failing when the trigger is already absent.
			Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Fires_CodForestry]'))
DROP TRIGGER [dbo].[Fires_CodForestry]
");

			// ALTER TRIGGER requires Dinamika_AutoFireKPO to exist already, and the statement
			// replaces its whole body.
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
			if exists( select id from MeteoKPO where id_ter = (select top 1 ter from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date1) = 1 )
			begin
				update Fires 
				set nKPOob = ( select top 1 nKPO from MeteoKPO where id_ter = (select top 1 ter from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date1) = 1 and id_ter is not null  )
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
			if exists( select id from MeteoKPO where id_ter = (select top 1 ter from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date2) = 1 )
			begin
				update Fires 
				set nKPOlik = ( select top 1 nKPO from MeteoKPO where id_ter = (select top 1 ter from Leshoz where LeshozId = @LeshozId ) and dbo.IsSameDay(dDate,@Date2) = 1 and id_ter is not null  )
				where id = @id_fires
			end
		end
		FETCH NEXT FROM DinamikaCursor INTO @id_fires
	end -- кусора
	CLOSE DinamikaCursor
	DEALLOCATE DinamikaCursor
end -- 
END


");
		}

		/// <summary>
		/// Nothing is restored, so the dropped trigger stays gone and the new trigger body stays in
		/// place.
		/// </summary>
		public void Revert()
		{
		}
	}
}
