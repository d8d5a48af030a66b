/*
 * Updates the dbo.Leshoz directory. When the table exists, Apply first runs a script that adds a
 * non-null IsActive bit column, defaulting to 1, with a description property. Next it reads the
 * ProjectTer setting from _SystemValues. Only when that value, trimmed, is "05" does it insert two
 * 2019 rows, renumber thirteen 2019 codes and deactivate one group of rows. Revert deletes just
 * the two inserted rows.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Обновление данных в справочнике лесничеств
    /// </summary>
    [Migration(3530)]
    public class InsertLeshozFromFederal : IMigration
    {
        #region Свойства

        private readonly SchemaQualifiedObjectName _leshoz = new SchemaQualifiedObjectName { Name = "Leshoz", Schema = "dbo" };

        #endregion

        #region ITransformationProviderHolder Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление данных в справочнике лесничеств"; }
        }

        public void Apply() 
        {
            if (Database.TableExists(_leshoz))
            {
                // Raised timeout for the schema script that alters the table.
                Database.CommandTimeOut = 6000;

                Database.ExecuteNonQuery(@"
BEGIN TRANSACTION
SET QUOTED_IDENTIFIER ON
SET ARITHABORT ON
SET NUMERIC_ROUNDABORT OFF
SET CONCAT_NULL_YIELDS_NULL ON
SET ANSI_NULLS ON
SET ANSI_PADDING ON
SET ANSI_WARNINGS ON
COMMIT
BEGIN TRANSACTION
GO
ALTER TABLE dbo.Leshoz ADD
	IsActive bit NOT NULL CONSTRAINT DF_Leshoz_IsActive DEFAULT 1
GO
DECLARE @v sql_variant 
SET @v = N'Активность'
EXECUTE sp_addextendedproperty N'MS_Description', @v, N'SCHEMA', N'dbo', N'TABLE', N'Leshoz', N'COLUMN', N'IsActive'
GO
ALTER TABLE dbo.Leshoz SET (LOCK_ESCALATION = TABLE)
GO
COMMIT");
            }

            // A null result becomes an empty string through Convert.ToString, so a database
            // without a ProjectTer row skips the data changes.
            string ter = System.Convert.ToString(Database.ExecuteScalar("SELECT Value FROM .[dbo].[_SystemValues] where Name = 'ProjectTer'"));
            // Trim is applied first so that padded values such as "05 " still match.
            if (ter.Trim() == "05")
            {
                if (Database.TableExists(_leshoz))
                {
                    Database.CommandTimeOut = 6000;

                    // Both inserts take TerId from the first active 2019 Ter row with ter = 05,
                    // and TerId stays null if none exists. Several old codes are merged into one
                    // new code: 06680, 06688 and 06694 all become 06601. The final update runs
                    // after the renumbering, so its 06602 match includes rows renamed from 06689
                    // and 06696. It only touches rows with Prinad 1, which leaves the inserted
                    // 06602 row (Prinad 7) active.
                    Database.ExecuteNonQuery(@"
INSERT INTO dbo.Leshoz ([cod_leshoz],[cod_lesvo],[Prinad],[name_lesh],[zon_kod],[DateModify],[LookRoundArea],[IsBaikal],[LeshozId],[AloId],[Year],[TerId],[RnkId],[cod_leshoz_1lo],[cod_lesvo_1lo],[kod_LV_unikalniy],[ParentId],[ParentPrinad]) VALUES ('06604','00',2,'Владивостокское МО',null,GETDATE(),null,null,NEWID(),null,2019,(SELECT TOP 1 TerId FROM dbo.Ter where YEAR = 2019 and act = 1 and ter = 05),null,'06604','00',null,null,null);
INSERT INTO dbo.Leshoz ([cod_leshoz],[cod_lesvo],[Prinad],[name_lesh],[zon_kod],[DateModify],[LookRoundArea],[IsBaikal],[LeshozId],[AloId],[Year],[TerId],[RnkId],[cod_leshoz_1lo],[cod_lesvo_1lo],[kod_LV_unikalniy],[ParentId],[ParentPrinad]) VALUES ('06602','00',7,'Владивостокское нелесфонд',null,GETDATE(),null,null,NEWID(),null,2019,(SELECT TOP 1 TerId FROM dbo.Ter where YEAR = 2019 and act = 1 and ter = 05),null,'06602','00',null,null,null);
--
Update dbo.Leshoz SET cod_leshoz = '06601', cod_leshoz_1lo = '06601' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06680';
Update dbo.Leshoz SET cod_leshoz = '06601', cod_leshoz_1lo = '06601' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06688';
Update dbo.Leshoz SET cod_leshoz = '06602', cod_leshoz_1lo = '06602' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06689';
Update dbo.Leshoz SET cod_leshoz = '06603', cod_leshoz_1lo = '06603' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06690';
Update dbo.Leshoz SET cod_leshoz = '06606', cod_leshoz_1lo = '06606' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06691';
Update dbo.Leshoz SET cod_leshoz = '06608', cod_leshoz_1lo = '06608' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06692';
Update dbo.Leshoz SET cod_leshoz = '06604', cod_leshoz_1lo = '06604' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06693';
Update dbo.Leshoz SET cod_leshoz = '06601', cod_leshoz_1lo = '06601' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06694';
Update dbo.Leshoz SET cod_leshoz = '06607', cod_leshoz_1lo = '06607' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06695';
Update dbo.Leshoz SET cod_leshoz = '06602', cod_leshoz_1lo = '06602' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06696';
Update dbo.Leshoz SET cod_leshoz = '06605', cod_leshoz_1lo = '06605' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06697';
Update dbo.Leshoz SET cod_leshoz = '06603', cod_leshoz_1lo = '06603' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06698';
Update dbo.Leshoz SET cod_leshoz = '06609', cod_leshoz_1lo = '06609' where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06699';
-- 
Update dbo.Leshoz Set IsActive = 0 where cod_lesvo = '00' and YEAR = 2019 and name_lesh like '%артем%' and cod_leshoz = '06602' and Prinad = 1
");
                }
            }
        }

        public void Revert()
        {
            // Only the two 2019 rows added by Apply (06604 with Prinad 2 and 06602 with Prinad 7)
            // are deleted. The renumbering and the IsActive column stay in
            // place.
            if (Database.TableExists(_leshoz))
            {
                // Matching on Prinad and name_lesh as well as the code keeps the renumbered 06602
                // and 06604 rows from being deleted.
                Database.ExecuteNonQuery(@"
Delete From dbo.Leshoz where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06604' and Prinad = 2 and name_lesh = 'Владивостокское МО';
Delete From dbo.Leshoz where YEAR = 2019 and cod_lesvo = '00' and cod_leshoz = '06602' and Prinad = 7 and name_lesh = 'Владивостокское нелесфонд';
");
            }
        }

        #endregion
    }
}
