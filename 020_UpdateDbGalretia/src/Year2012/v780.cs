/*
 * Redefines trigger MeteoKPO_AutoFireKPO as migration 780. When _Settings holds AutoSetFireKPO
 * like 'True', it walks the inserted MeteoKPO rows with non-zero nKPO and copies nKPO into
 * matching Fires. It sets nKPOob on fires whose dbo.GetFireFirstDinamikDate falls on the same day
 * as dDate, and nKPOlik on fires whose dbo.GetFireLikvidDate does. A fire matches by alo_bzo, or
 * when the ter of its Leshoz row equals id_ter. Revert is empty.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Изменение триггера для установки КПО в пожарах
	/// </summary>
	[Migration(780)]
	public class v780 : IMigration
	{

		#region IMigration Members

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Изменение триггера для установки КПО в пожарах"; }
		}

		public void Apply()
		{
			// Rows already holding the value are excluded by the <> test, so repeated updates do
			// not rewrite them.
			Database.ExecuteNonQuery(
@"
ALTER TRIGGER [dbo].[MeteoKPO_AutoFireKPO]
	ON  [dbo].[MeteoKPO]
	AFTER INSERT,UPDATE
AS 
BEGIN
	SET NOCOUNT ON;
if ( select cValue from _Settings where cName = 'AutoSetFireKPO' ) like 'True'
begin
	DECLARE @alo_bzo char(6) , @dDate smalldatetime, @nKPO numeric(1,0), @id_ter char(5)
	DECLARE MetoCursor CURSOR FOR SELECT alo_bzo, dDate, nKPO, id_ter FROM inserted where ISNULL(nKPO,0) != 0
	OPEN MetoCursor
	FETCH NEXT FROM MetoCursor INTO @alo_bzo, @dDate, @nKPO, @id_ter
	WHILE @@FETCH_STATUS = 0
	BEGIN
		-- Установка КПО обнаружения
		update Fires set nKPOob = @nKPO
		where ISNULL(nKPOOb,0) <> @nKpo and (alo_bzo = @alo_bzo or @id_ter = (select top 1 ter from Leshoz where Leshoz.cod_leshoz = Fires.cod_leshoz) ) and dbo.IsSameDay( dbo.GetFireFirstDinamikDate( id ), @dDate ) = 1
		
		-- Установка КПО ликвидации
		update Fires set nKPOlik = @nKPO
		where ISNULL(nKPOlik,0) <> @nKpo and (alo_bzo = @alo_bzo or @id_ter = (select top 1 ter from Leshoz where Leshoz.cod_leshoz = Fires.cod_leshoz) ) and dbo.IsSameDay( dbo.GetFireLikvidDate ( id ) , @dDate) = 1
		
		FETCH NEXT FROM MetoCursor INTO @alo_bzo, @dDate, @nKPO, @id_ter
	end -- кусора
	CLOSE MetoCursor
	DEALLOCATE MetoCursor
end -- if a
END"
);
		}

		public void Revert()
		{
		}

		#endregion
	}
}
