/*
 * Replaces the Guid link from DinLS to ALO with the ALO code alo_bzo. Apply adds alo_bzo, fills it
 * from the ALO row with the matching AloId, then drops the foreign key and the AloId column.
 * Revert adds AloId back and looks it up by alo_bzo, taking only ALO rows from the highest Year.
 * It then re-creates the foreign key with ON UPDATE CASCADE and drops alo_bzo.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Динамика личного состава "DinLS" 
    /// Изменение привязки к ALO -> поле AloId [Guid] на alo_bzo [char(6)], (для возможности синхронизации справочников)
    /// </summary>
    [Migration(3560)]
    public class UpdateDinLS : IMigration
    {
        #region Члены IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Динамика личного состава \"DinLS\". Изменение привязки к ALO -> поле AloId [Guid] на alo_bzo [char(6)], (для возможности синхронизации справочников)"; }
        }

        public void Apply() 
        {

            // The constraint has to be dropped before AloId, since a column referenced by a
            // foreign key cannot be dropped. Rows with no matching ALO get a null alo_bzo.
            Database.ExecuteNonQuery(@"
--добавим колонку
ALTER TABLE	dbo.DinLS ADD alo_bzo char(6) null
GO
--перенесем значения
UPDATE dbo.DinLS SET alo_bzo = (SELECT TOP 1 alo_bzo FROM dbo.ALO where ALO.AloId  = DinLS.AloId)
GO
--удалим ограничение для колонки и саму колонку
ALTER TABLE dbo.DinLS DROP constraint FK_DinLS_AloId_ALO_AloId
GO
ALTER TABLE dbo.DinLS DROP COLUMN AloId
GO
");

 

         }

        public void Revert()
        {
            // AloId is nullable, so rows whose alo_bzo has no match in the latest ALO year stay
            // null and still pass the WITH CHECK constraint.
            Database.ExecuteNonQuery(@"
---вернем колонку
ALTER TABLE	dbo.DinLS ADD AloId uniqueidentifier null
GO
--...значения
UPDATE dbo.DinLS SET AloId = (SELECT TOP 1 AloId FROM dbo.ALO where ALO.alo_bzo = DinLS.alo_bzo AND ALO.Year = (Select Max(Year) FROM ALO) )
GO
--...ограничение
ALTER TABLE [dbo].[DinLS] WITH CHECK ADD CONSTRAINT [FK_DinLS_AloId_ALO_AloId] FOREIGN KEY([AloId])
REFERENCES [dbo].[ALO] ([AloId])
ON UPDATE CASCADE
GO
ALTER TABLE [dbo].[DinLS] CHECK CONSTRAINT [FK_DinLS_AloId_ALO_AloId]
GO
--удалим миграционную колонку
ALTER TABLE dbo.DinLS DROP COLUMN alo_bzo
GO

");
        }


        #endregion
    }
}
