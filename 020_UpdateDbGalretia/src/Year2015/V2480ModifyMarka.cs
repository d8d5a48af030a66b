/*
 * Rewrites the primary keys of the Marka table and of three Galretia.AircraftKind rows to fixed
 * values, and carries the referencing rows in VS, StavkaNalet and Galretia.VSCostByType along so
 * the foreign keys still match afterwards. Apply sends one SQL Server script through the Database
 * provider in a single call. The script drops the four foreign keys that touch Marka, then remaps
 * Marka.AircraftKindId and the AircraftKind keys, then the id_marka columns of the three child
 * tables, then Marka.id_marka itself, and finally re-creates the four keys with checking. Each
 * child is updated before its parent because the child updates find the old key by looking it up
 * in the parent by code.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// Корректировка справочника Воздушных судов
    /// </summary>
    [Migration(2480)]
    public class V2480ModifyMarka : IMigration
    {
        /// <summary>
        /// Must be assigned before Apply runs, because Apply calls ExecuteNonQuery on it without a
        /// null check. All of the migration's work goes through this one call.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// The order of the script is what keeps the data consistent. The foreign keys are dropped
        /// first so parents and children may disagree for a while. Child rows are rewritten while
        /// Marka and AircraftKind still hold their old keys, since the child updates read the old
        /// key from the parent. The keys are re-created only after the parents are renamed. Updates
        /// in one block run one after another, so the list relies on no old key equalling a new key
        /// that an earlier line of the same block has already written; rows with such a key would
        /// be moved twice.
        /// </summary>
        public void Apply()
        {
            // Each child update compares against a scalar subquery on Marka by MarkaCode. A code
            // that is absent yields NULL, and the update then touches no rows; two Marka rows with
            // the same code make SQL Server raise an error. Worked example: a VS row pointing at
            // the Marka row with code '100' becomes '29        ', and that Marka row later gets
            // the same key, while the row with code '29' receives a different key. Adding a key
            // WITH CHECK validates the existing rows, so a child left on a key that no parent
            // holds makes the ALTER fail. One way this happens is an error on the code '6' rename,
            // which the TRY/CATCH swallows.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Marka_AircraftKindId_AircraftKind]') AND parent_object_id = OBJECT_ID(N'[dbo].[Marka]'))
ALTER TABLE [dbo].[Marka] DROP CONSTRAINT [FK_Marka_AircraftKindId_AircraftKind]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Galretia].[FK_VSCostByType_MarkaId_Marka]') AND parent_object_id = OBJECT_ID(N'[Galretia].[VSCostByType]'))
ALTER TABLE [Galretia].[VSCostByType] DROP CONSTRAINT [FK_VSCostByType_MarkaId_Marka]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_VS_REFERENCE_MARKA]') AND parent_object_id = OBJECT_ID(N'[dbo].[VS]'))
ALTER TABLE [dbo].[VS] DROP CONSTRAINT [FK_VS_REFERENCE_MARKA]
GO

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_STAVKANA_REFERENCE_MARKA]') AND parent_object_id = OBJECT_ID(N'[dbo].[StavkaNalet]'))
ALTER TABLE [dbo].[StavkaNalet] DROP CONSTRAINT [FK_STAVKANA_REFERENCE_MARKA]
GO

update marka set AircraftKindId = '647374EC-74EF-4138-93E0-00BB456C3BFC' where 
AircraftKindId = 
(SELECT AircraftKindId FROM Galretia.AircraftKind WHERE Code = 1)
update marka set AircraftKindId = 'A6C2FBE9-3E0A-41A2-8E45-EA96A00C9CFB' where 
AircraftKindId = 
(SELECT AircraftKindId FROM Galretia.AircraftKind WHERE Code = 2)
update marka set AircraftKindId = '3603D632-DF29-4DA2-8321-7972AC4F49E8' where 
AircraftKindId = 
(SELECT AircraftKindId FROM Galretia.AircraftKind WHERE Code = 3)

update Galretia.AircraftKind set AircraftKindId = '647374EC-74EF-4138-93E0-00BB456C3BFC' where Code = 1
update Galretia.AircraftKind set AircraftKindId = 'A6C2FBE9-3E0A-41A2-8E45-EA96A00C9CFB' where Code = 2
update Galretia.AircraftKind set AircraftKindId = '3603D632-DF29-4DA2-8321-7972AC4F49E8' where Code = 3

UPDATE VS SET id_marka = '1         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '1')
UPDATE VS SET id_marka = '2         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '2')
UPDATE VS SET id_marka = '3         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '3')
UPDATE VS SET id_marka = '4         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '4')
UPDATE VS SET id_marka = '5         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '5')
UPDATE VS SET id_marka = '6         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '6')
UPDATE VS SET id_marka = '7         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '7')
UPDATE VS SET id_marka = '8         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '8')
UPDATE VS SET id_marka = '9         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '9')
UPDATE VS SET id_marka = '10        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '10')
UPDATE VS SET id_marka = '11        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '11')
UPDATE VS SET id_marka = '12        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '12')
UPDATE VS SET id_marka = '13        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '13')
UPDATE VS SET id_marka = '14        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '14')
UPDATE VS SET id_marka = '15        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '15')
UPDATE VS SET id_marka = '16        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '16')
UPDATE VS SET id_marka = '17        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '17')
UPDATE VS SET id_marka = '18        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '18')
UPDATE VS SET id_marka = '19        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '19')
UPDATE VS SET id_marka = '20        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '20')
UPDATE VS SET id_marka = '21        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '21')
UPDATE VS SET id_marka = '22        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '22')
UPDATE VS SET id_marka = '23        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '23')
UPDATE VS SET id_marka = '24        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '24')
UPDATE VS SET id_marka = '25        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '25')
UPDATE VS SET id_marka = '26        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '26')
UPDATE VS SET id_marka = '27        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '27')
UPDATE VS SET id_marka = '28        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '28')
UPDATE VS SET id_marka = 'PиУгxлcgЩХ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '29')
UPDATE VS SET id_marka = '30        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '30')
UPDATE VS SET id_marka = 'PиУгxнcgPQ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '31')
UPDATE VS SET id_marka = 'PиУгxоcgИъ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '32')
UPDATE VS SET id_marka = 'PиУгxпcgHЩ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '33')
UPDATE VS SET id_marka = 'PиУгxрcgКх' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '34')
UPDATE VS SET id_marka = 'PиУгxсcgФL' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '35')
UPDATE VS SET id_marka = 'PиУгxтcgoк' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '36')
UPDATE VS SET id_marka = 'PиУгxуcg5д' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '37')
UPDATE VS SET id_marka = 'PиУгxфcgfц' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '38')
UPDATE VS SET id_marka = 'PиУгxхcgCЖ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '39')
UPDATE VS SET id_marka = 'PиУгxцcgsY' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '40')
UPDATE VS SET id_marka = 'PиУгxчcg6/' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '41')
UPDATE VS SET id_marka = 'PиУгxшcgRУ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '42')
UPDATE VS SET id_marka = 'PиУгxщcgfЪ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '43')
UPDATE VS SET id_marka = 'PиУгxъcgбУ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '44')
UPDATE VS SET id_marka = 'PиУгxыcg|^' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '45')
UPDATE VS SET id_marka = 'PиУгxьcgI>' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '46')
UPDATE VS SET id_marka = 'PиУгxэcge:' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '47')
UPDATE VS SET id_marka = 'PиУгxюcgWx' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '48')
UPDATE VS SET id_marka = 'PиУгxяcgСq' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '49')
UPDATE VS SET id_marka = 'PиУгy#cg)g' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '50')
UPDATE VS SET id_marka = 'PиУгy$cgPY' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '51')
UPDATE VS SET id_marka = 'PиУгy%cg8>' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '52')
UPDATE VS SET id_marka = 'PиУгy(cgею' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '53')
UPDATE VS SET id_marka = 'PиУгy)cgЦK' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '54')
UPDATE VS SET id_marka = 'PиУгy*cgKb' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '55')
UPDATE VS SET id_marka = 'PиУгy+cgЙl' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '56')
UPDATE VS SET id_marka = 'PиУгy,cgR%' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '57')
UPDATE VS SET id_marka = 'PиУгy-cg~C' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '58')
UPDATE VS SET id_marka = 'PиУгy.cgH+' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '59')
UPDATE VS SET id_marka = 'PиУгy/cgq6' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '60')
UPDATE VS SET id_marka = 'PиУгy0cg,ч' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '61')
UPDATE VS SET id_marka = 'PиУгy1cg^0' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '62')
UPDATE VS SET id_marka = 'PиУгy2cgАj' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '63')
UPDATE VS SET id_marka = 'PиУгy3cgеO' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '98')
UPDATE VS SET id_marka = '29        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '100')
UPDATE VS SET id_marka = 'GЛzlUДЯbУп' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '101')

UPDATE StavkaNalet SET id_marka = '1         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '1')
UPDATE StavkaNalet SET id_marka = '2         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '2')
UPDATE StavkaNalet SET id_marka = '3         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '3')
UPDATE StavkaNalet SET id_marka = '4         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '4')
UPDATE StavkaNalet SET id_marka = '5         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '5')
UPDATE StavkaNalet SET id_marka = '6         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '6')
UPDATE StavkaNalet SET id_marka = '7         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '7')
UPDATE StavkaNalet SET id_marka = '8         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '8')
UPDATE StavkaNalet SET id_marka = '9         ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '9')
UPDATE StavkaNalet SET id_marka = '10        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '10')
UPDATE StavkaNalet SET id_marka = '11        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '11')
UPDATE StavkaNalet SET id_marka = '12        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '12')
UPDATE StavkaNalet SET id_marka = '13        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '13')
UPDATE StavkaNalet SET id_marka = '14        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '14')
UPDATE StavkaNalet SET id_marka = '15        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '15')
UPDATE StavkaNalet SET id_marka = '16        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '16')
UPDATE StavkaNalet SET id_marka = '17        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '17')
UPDATE StavkaNalet SET id_marka = '18        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '18')
UPDATE StavkaNalet SET id_marka = '19        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '19')
UPDATE StavkaNalet SET id_marka = '20        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '20')
UPDATE StavkaNalet SET id_marka = '21        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '21')
UPDATE StavkaNalet SET id_marka = '22        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '22')
UPDATE StavkaNalet SET id_marka = '23        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '23')
UPDATE StavkaNalet SET id_marka = '24        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '24')
UPDATE StavkaNalet SET id_marka = '25        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '25')
UPDATE StavkaNalet SET id_marka = '26        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '26')
UPDATE StavkaNalet SET id_marka = '27        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '27')
UPDATE StavkaNalet SET id_marka = '28        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '28')
UPDATE StavkaNalet SET id_marka = 'PиУгxлcgЩХ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '29')
UPDATE StavkaNalet SET id_marka = '30        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '30')
UPDATE StavkaNalet SET id_marka = 'PиУгxнcgPQ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '31')
UPDATE StavkaNalet SET id_marka = 'PиУгxоcgИъ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '32')
UPDATE StavkaNalet SET id_marka = 'PиУгxпcgHЩ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '33')
UPDATE StavkaNalet SET id_marka = 'PиУгxрcgКх' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '34')
UPDATE StavkaNalet SET id_marka = 'PиУгxсcgФL' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '35')
UPDATE StavkaNalet SET id_marka = 'PиУгxтcgoк' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '36')
UPDATE StavkaNalet SET id_marka = 'PиУгxуcg5д' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '37')
UPDATE StavkaNalet SET id_marka = 'PиУгxфcgfц' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '38')
UPDATE StavkaNalet SET id_marka = 'PиУгxхcgCЖ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '39')
UPDATE StavkaNalet SET id_marka = 'PиУгxцcgsY' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '40')
UPDATE StavkaNalet SET id_marka = 'PиУгxчcg6/' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '41')
UPDATE StavkaNalet SET id_marka = 'PиУгxшcgRУ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '42')
UPDATE StavkaNalet SET id_marka = 'PиУгxщcgfЪ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '43')
UPDATE StavkaNalet SET id_marka = 'PиУгxъcgбУ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '44')
UPDATE StavkaNalet SET id_marka = 'PиУгxыcg|^' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '45')
UPDATE StavkaNalet SET id_marka = 'PиУгxьcgI>' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '46')
UPDATE StavkaNalet SET id_marka = 'PиУгxэcge:' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '47')
UPDATE StavkaNalet SET id_marka = 'PиУгxюcgWx' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '48')
UPDATE StavkaNalet SET id_marka = 'PиУгxяcgСq' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '49')
UPDATE StavkaNalet SET id_marka = 'PиУгy#cg)g' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '50')
UPDATE StavkaNalet SET id_marka = 'PиУгy$cgPY' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '51')
UPDATE StavkaNalet SET id_marka = 'PиУгy%cg8>' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '52')
UPDATE StavkaNalet SET id_marka = 'PиУгy(cgею' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '53')
UPDATE StavkaNalet SET id_marka = 'PиУгy)cgЦK' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '54')
UPDATE StavkaNalet SET id_marka = 'PиУгy*cgKb' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '55')
UPDATE StavkaNalet SET id_marka = 'PиУгy+cgЙl' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '56')
UPDATE StavkaNalet SET id_marka = 'PиУгy,cgR%' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '57')
UPDATE StavkaNalet SET id_marka = 'PиУгy-cg~C' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '58')
UPDATE StavkaNalet SET id_marka = 'PиУгy.cgH+' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '59')
UPDATE StavkaNalet SET id_marka = 'PиУгy/cgq6' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '60')
UPDATE StavkaNalet SET id_marka = 'PиУгy0cg,ч' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '61')
UPDATE StavkaNalet SET id_marka = 'PиУгy1cg^0' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '62')
UPDATE StavkaNalet SET id_marka = 'PиУгy2cgАj' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '63')
UPDATE StavkaNalet SET id_marka = 'PиУгy3cgеO' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '98')
UPDATE StavkaNalet SET id_marka = '29        ' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '100')
UPDATE StavkaNalet SET id_marka = 'GЛzlUДЯbУп' WHERE id_marka = (select id_marka FROM Marka WHERE MarkaCode = '101')

UPDATE Galretia.VSCostByType SET MarkaId = '1         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '1')
UPDATE Galretia.VSCostByType SET MarkaId = '2         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '2')
UPDATE Galretia.VSCostByType SET MarkaId = '3         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '3')
UPDATE Galretia.VSCostByType SET MarkaId = '4         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '4')
UPDATE Galretia.VSCostByType SET MarkaId = '5         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '5')
UPDATE Galretia.VSCostByType SET MarkaId = '6         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '6')
UPDATE Galretia.VSCostByType SET MarkaId = '7         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '7')
UPDATE Galretia.VSCostByType SET MarkaId = '8         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '8')
UPDATE Galretia.VSCostByType SET MarkaId = '9         ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '9')
UPDATE Galretia.VSCostByType SET MarkaId = '10        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '10')
UPDATE Galretia.VSCostByType SET MarkaId = '11        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '11')
UPDATE Galretia.VSCostByType SET MarkaId = '12        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '12')
UPDATE Galretia.VSCostByType SET MarkaId = '13        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '13')
UPDATE Galretia.VSCostByType SET MarkaId = '14        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '14')
UPDATE Galretia.VSCostByType SET MarkaId = '15        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '15')
UPDATE Galretia.VSCostByType SET MarkaId = '16        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '16')
UPDATE Galretia.VSCostByType SET MarkaId = '17        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '17')
UPDATE Galretia.VSCostByType SET MarkaId = '18        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '18')
UPDATE Galretia.VSCostByType SET MarkaId = '19        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '19')
UPDATE Galretia.VSCostByType SET MarkaId = '20        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '20')
UPDATE Galretia.VSCostByType SET MarkaId = '21        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '21')
UPDATE Galretia.VSCostByType SET MarkaId = '22        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '22')
UPDATE Galretia.VSCostByType SET MarkaId = '23        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '23')
UPDATE Galretia.VSCostByType SET MarkaId = '24        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '24')
UPDATE Galretia.VSCostByType SET MarkaId = '25        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '25')
UPDATE Galretia.VSCostByType SET MarkaId = '26        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '26')
UPDATE Galretia.VSCostByType SET MarkaId = '27        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '27')
UPDATE Galretia.VSCostByType SET MarkaId = '28        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '28')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxлcgЩХ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '29')
UPDATE Galretia.VSCostByType SET MarkaId = '30        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '30')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxнcgPQ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '31')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxоcgИъ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '32')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxпcgHЩ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '33')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxрcgКх' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '34')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxсcgФL' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '35')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxтcgoк' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '36')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxуcg5д' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '37')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxфcgfц' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '38')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxхcgCЖ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '39')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxцcgsY' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '40')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxчcg6/' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '41')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxшcgRУ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '42')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxщcgfЪ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '43')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxъcgбУ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '44')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxыcg|^' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '45')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxьcgI>' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '46')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxэcge:' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '47')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxюcgWx' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '48')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгxяcgСq' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '49')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy#cg)g' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '50')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy$cgPY' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '51')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy%cg8>' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '52')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy(cgею' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '53')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy)cgЦK' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '54')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy*cgKb' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '55')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy+cgЙl' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '56')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy,cgR%' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '57')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy-cg~C' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '58')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy.cgH+' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '59')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy/cgq6' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '60')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy0cg,ч' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '61')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy1cg^0' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '62')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy2cgАj' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '63')
UPDATE Galretia.VSCostByType SET MarkaId = 'PиУгy3cgеO' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '98')
UPDATE Galretia.VSCostByType SET MarkaId = '29        ' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '100')
UPDATE Galretia.VSCostByType SET MarkaId = 'GЛzlUДЯbУп' WHERE MarkaId = (select id_marka FROM Marka WHERE MarkaCode = '101')

UPDATE Marka set id_marka = '1         ' WHERE MarkaCode = '1'
UPDATE Marka set id_marka = '2         ' WHERE MarkaCode = '2'
UPDATE Marka set id_marka = '3         ' WHERE MarkaCode = '3'
UPDATE Marka set id_marka = '4         ' WHERE MarkaCode = '4'
UPDATE Marka set id_marka = '5         ' WHERE MarkaCode = '5'

BEGIN TRY  
	UPDATE Marka set id_marka = '6         ' WHERE MarkaCode = '6'
END TRY  
BEGIN CATCH  
END CATCH  

UPDATE Marka set id_marka = '7         ' WHERE MarkaCode = '7'
UPDATE Marka set id_marka = '8         ' WHERE MarkaCode = '8'
UPDATE Marka set id_marka = '9         ' WHERE MarkaCode = '9'
UPDATE Marka set id_marka = '10        ' WHERE MarkaCode = '10'
UPDATE Marka set id_marka = '11        ' WHERE MarkaCode = '11'
UPDATE Marka set id_marka = '12        ' WHERE MarkaCode = '12'
UPDATE Marka set id_marka = '13        ' WHERE MarkaCode = '13'
UPDATE Marka set id_marka = '14        ' WHERE MarkaCode = '14'
UPDATE Marka set id_marka = '15        ' WHERE MarkaCode = '15'
UPDATE Marka set id_marka = '16        ' WHERE MarkaCode = '16'
UPDATE Marka set id_marka = '17        ' WHERE MarkaCode = '17'
UPDATE Marka set id_marka = '18        ' WHERE MarkaCode = '18'
UPDATE Marka set id_marka = '19        ' WHERE MarkaCode = '19'
UPDATE Marka set id_marka = '20        ' WHERE MarkaCode = '20'
UPDATE Marka set id_marka = '21        ' WHERE MarkaCode = '21'
UPDATE Marka set id_marka = '22        ' WHERE MarkaCode = '22'
UPDATE Marka set id_marka = '23        ' WHERE MarkaCode = '23'
UPDATE Marka set id_marka = '24        ' WHERE MarkaCode = '24'
UPDATE Marka set id_marka = '25        ' WHERE MarkaCode = '25'
UPDATE Marka set id_marka = '26        ' WHERE MarkaCode = '26'
UPDATE Marka set id_marka = '27        ' WHERE MarkaCode = '27'
UPDATE Marka set id_marka = '28        ' WHERE MarkaCode = '28'
UPDATE Marka set id_marka = 'PиУгxлcgЩХ' WHERE MarkaCode = '29'
UPDATE Marka set id_marka = '30        ' WHERE MarkaCode = '30'
UPDATE Marka set id_marka = 'PиУгxнcgPQ' WHERE MarkaCode = '31'
UPDATE Marka set id_marka = 'PиУгxоcgИъ' WHERE MarkaCode = '32'
UPDATE Marka set id_marka = 'PиУгxпcgHЩ' WHERE MarkaCode = '33'
UPDATE Marka set id_marka = 'PиУгxрcgКх' WHERE MarkaCode = '34'
UPDATE Marka set id_marka = 'PиУгxсcgФL' WHERE MarkaCode = '35'
UPDATE Marka set id_marka = 'PиУгxтcgoк' WHERE MarkaCode = '36'
UPDATE Marka set id_marka = 'PиУгxуcg5д' WHERE MarkaCode = '37'
UPDATE Marka set id_marka = 'PиУгxфcgfц' WHERE MarkaCode = '38'
UPDATE Marka set id_marka = 'PиУгxхcgCЖ' WHERE MarkaCode = '39'
UPDATE Marka set id_marka = 'PиУгxцcgsY' WHERE MarkaCode = '40'
UPDATE Marka set id_marka = 'PиУгxчcg6/' WHERE MarkaCode = '41'
UPDATE Marka set id_marka = 'PиУгxшcgRУ' WHERE MarkaCode = '42'
UPDATE Marka set id_marka = 'PиУгxщcgfЪ' WHERE MarkaCode = '43'
UPDATE Marka set id_marka = 'PиУгxъcgбУ' WHERE MarkaCode = '44'
UPDATE Marka set id_marka = 'PиУгxыcg|^' WHERE MarkaCode = '45'
UPDATE Marka set id_marka = 'PиУгxьcgI>' WHERE MarkaCode = '46'
UPDATE Marka set id_marka = 'PиУгxэcge:' WHERE MarkaCode = '47'
UPDATE Marka set id_marka = 'PиУгxюcgWx' WHERE MarkaCode = '48'
UPDATE Marka set id_marka = 'PиУгxяcgСq' WHERE MarkaCode = '49'
UPDATE Marka set id_marka = 'PиУгy#cg)g' WHERE MarkaCode = '50'
UPDATE Marka set id_marka = 'PиУгy$cgPY' WHERE MarkaCode = '51'
UPDATE Marka set id_marka = 'PиУгy%cg8>' WHERE MarkaCode = '52'
UPDATE Marka set id_marka = 'PиУгy(cgею' WHERE MarkaCode = '53'
UPDATE Marka set id_marka = 'PиУгy)cgЦK' WHERE MarkaCode = '54'
UPDATE Marka set id_marka = 'PиУгy*cgKb' WHERE MarkaCode = '55'
UPDATE Marka set id_marka = 'PиУгy+cgЙl' WHERE MarkaCode = '56'
UPDATE Marka set id_marka = 'PиУгy,cgR%' WHERE MarkaCode = '57'
UPDATE Marka set id_marka = 'PиУгy-cg~C' WHERE MarkaCode = '58'
UPDATE Marka set id_marka = 'PиУгy.cgH+' WHERE MarkaCode = '59'
UPDATE Marka set id_marka = 'PиУгy/cgq6' WHERE MarkaCode = '60'
UPDATE Marka set id_marka = 'PиУгy0cg,ч' WHERE MarkaCode = '61'
UPDATE Marka set id_marka = 'PиУгy1cg^0' WHERE MarkaCode = '62'
UPDATE Marka set id_marka = 'PиУгy2cgАj' WHERE MarkaCode = '63'
UPDATE Marka set id_marka = 'PиУгy3cgеO' WHERE MarkaCode = '98'
UPDATE Marka set id_marka = '29        ' WHERE MarkaCode = '100'
UPDATE Marka set id_marka = 'GЛzlUДЯbУп' WHERE MarkaCode = '101'

ALTER TABLE [Galretia].[VSCostByType]  WITH CHECK ADD  CONSTRAINT [FK_VSCostByType_MarkaId_Marka] FOREIGN KEY([MarkaId])
REFERENCES [dbo].[Marka] ([id_marka])
GO

ALTER TABLE [Galretia].[VSCostByType] CHECK CONSTRAINT [FK_VSCostByType_MarkaId_Marka]
GO

ALTER TABLE [dbo].[VS]  WITH CHECK ADD  CONSTRAINT [FK_VS_REFERENCE_MARKA] FOREIGN KEY([id_marka])
REFERENCES [dbo].[Marka] ([id_marka])
GO

ALTER TABLE [dbo].[VS] CHECK CONSTRAINT [FK_VS_REFERENCE_MARKA]
GO

ALTER TABLE [dbo].[StavkaNalet]  WITH CHECK ADD  CONSTRAINT [FK_STAVKANA_REFERENCE_MARKA] FOREIGN KEY([id_marka])
REFERENCES [dbo].[Marka] ([id_marka])
GO

ALTER TABLE [dbo].[StavkaNalet] CHECK CONSTRAINT [FK_STAVKANA_REFERENCE_MARKA]
GO

ALTER TABLE [dbo].[Marka]  WITH CHECK ADD  CONSTRAINT [FK_Marka_AircraftKindId_AircraftKind] FOREIGN KEY([AircraftKindId])
REFERENCES [Galretia].[AircraftKind] ([AircraftKindId])
GO

ALTER TABLE [dbo].[Marka] CHECK CONSTRAINT [FK_Marka_AircraftKindId_AircraftKind]
GO

");
        }

        /// <summary>
        /// Returns the same text as the class summary.
        /// </summary>
        public string Name
        {
            get { return "Корректировка справочника Воздушных судов" ; }
        }

        /// <summary>
        /// Leaves the database as it is, so the renamed Marka keys and AircraftKind identifiers
        /// remain after a revert. Apply does not save the old key values that restoring them would
        /// need.
        /// </summary>
        public void Revert()
        {
            
        }
    }
}
