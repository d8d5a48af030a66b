/*
 * Migration 3390 runs one SQL batch through Database.ExecuteNonQuery. The batch adds a nullable
 * kod_LV_unikalniy column to dbo.Leshoz and a nullable LeshozId column to dbo.ISDMFire with a
 * foreign key to Leshoz. It then fills LeshozId for the existing fire rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3390)]
    public class v3390___modification_work_with_lesnichestvo_for_fires_isdm : IMigration
    {
        public void Apply()
        {
            // When no Leshoz row matches the TerId, the '00' cod_lesvo and the cCod_lx code, the
            // subquery returns NULL and LeshozId stays NULL. When several rows match, TOP 1 with
            // no ORDER BY takes any one of them.
            string sql = @" ALTER TABLE dbo.Leshoz
                    ADD kod_LV_unikalniy CHAR(5) NULL
                    GO
                           
                    ALTER TABLE dbo.ISDMFire ADD LeshozId UNIQUEIDENTIFIER NULL 
                    GO
 

                    ALTER TABLE dbo.ISDMFire
                    ADD CONSTRAINT FK_ISDMFire_LeshozId_Leshoz_LeshozId FOREIGN KEY (LeshozId) REFERENCES dbo.Leshoz (LeshozId)
                    GO

                    UPDATE ISDMFire 
                      SET LeshozId =  ( SELECT  TOP 1 l.LeshozId 
                                          FROM  Leshoz l 
                                          WHERE l.TerId = ISDMFire.TerId AND l.cod_lesvo = '00' AND 
                                                l.cod_leshoz = ISDMFire.cCod_lx
                                      ) ";


            int count = Database.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// Revert makes no change, so the columns and the constraint remain after a rollback.
        /// </summary>
        public void Revert()
        {
        }

        public string Name
        {get { return "добавление полей для изменения работы с лесничествами в пожарах ИСДМ"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
