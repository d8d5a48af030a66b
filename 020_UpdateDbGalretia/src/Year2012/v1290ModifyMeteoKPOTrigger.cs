/*
 * Redefines the MeteoKPO trigger. After an insert or update, when the AutoSetFireKPO setting is
 * 'True', it walks the inserted rows with a nonzero nKPO. It copies each row's value into the
 * detection and liquidation KPO of same-day fires, matched by AloId or by leshoz territory.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Microsoft.CSharp.RuntimeBinder;
using Torsalin.Common;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1290)]
    public class v1290ModifyMeteoKPOTrigger : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение триггера для установки КПО в пожарах"; }
        }

        public void Apply()
        {
            // ALTER TRIGGER fails unless the trigger already exists. The cursor handles one
            // inserted row at a time, so a multi-row insert updates Fires once per row.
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
	DECLARE @AloId uniqueidentifier , @dDate smalldatetime, @nKPO numeric(1,0), @id_ter char(5)
	DECLARE MetoCursor CURSOR FOR SELECT AloId, dDate, nKPO, id_ter FROM inserted where ISNULL(nKPO,0) != 0
	OPEN MetoCursor
	FETCH NEXT FROM MetoCursor INTO @AloId, @dDate, @nKPO, @id_ter
	WHILE @@FETCH_STATUS = 0
	BEGIN
		-- Установка КПО обнаружения
		update Fires set nKPOob = @nKPO
		where ISNULL(nKPOOb,0) <> @nKpo and (AloId = @AloId or @id_ter = (select top 1 ter from Leshoz where Leshoz.LeshozId = Fires.LeshozId) ) and dbo.IsSameDay( dbo.GetFireFirstDinamikDate( id ), @dDate ) = 1
		
		-- Установка КПО ликвидации
		update Fires set nKPOlik = @nKPO
		where ISNULL(nKPOlik,0) <> @nKpo and (AloId = @AloId or @id_ter = (select top 1 ter from Leshoz where Leshoz.LeshozId = Fires.LeshozId) ) and dbo.IsSameDay( dbo.GetFireLikvidDate ( id ) , @dDate) = 1
		
		FETCH NEXT FROM MetoCursor INTO @AloId, @dDate, @nKPO, @id_ter
	end -- кусора
	CLOSE MetoCursor
	DEALLOCATE MetoCursor
end -- if a
END");
        }

        /// <summary>
        /// Revert is empty, so the altered trigger stays in place.
        /// </summary>
        public void Revert()
        {
            
        }
    }
}
