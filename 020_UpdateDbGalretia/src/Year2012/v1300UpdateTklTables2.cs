/*
 * Rebuilds the ten foreign keys on five Yasen link tables: TklStageISDMFire,
 * TklStageavia_22_KrupFire, TklStageAvia_23, TklStageFires and TklStageTklFlightArea. Afterwards
 * each link row points to Yasen.TklStage and to one other record with ON DELETE CASCADE. Deleting
 * a stage, or a linked fire, flight or area record, then also removes its link rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1300)]
    public class v1300UpdateTklTables2 : IMigration
    {
        /// <summary>
        /// Must be assigned before Apply runs, because the whole script is sent through it as a
        /// single call.
        /// </summary>
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get
            {
                return "Обновление таблиц для ТКЛ";
            }
        }

        /// <summary>
        /// ON UPDATE NO ACTION is kept on every key, so changing a referenced Id is still rejected
        /// while link rows point to it.
        /// </summary>
        public void Apply()
        {
            // Every table follows the same pattern: both keys are dropped, then recreated under
            // the same names. Each drop must come first, or the add would fail on a duplicate
            // name. The drops have no existence test, so every named constraint must already
            // exist.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.TklStageISDMFire
	DROP CONSTRAINT FK_TklStageISDMFire_ISDMFire
GO

ALTER TABLE Yasen.TklStageISDMFire
	DROP CONSTRAINT FK_TklStageISDMFire_TklStage
GO

ALTER TABLE Yasen.TklStageISDMFire ADD CONSTRAINT
	FK_TklStageISDMFire_TklStage FOREIGN KEY
	(
	TklStage_Id
	) REFERENCES Yasen.TklStage
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
ALTER TABLE Yasen.TklStageISDMFire ADD CONSTRAINT
	FK_TklStageISDMFire_ISDMFire FOREIGN KEY
	(
	ISDMFire_Id
	) REFERENCES dbo.ISDMFire
	(
	id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 	
GO

ALTER TABLE Yasen.TklStageavia_22_KrupFire
	DROP CONSTRAINT FK_TklStageavia_22_KrupFire_avia_22_KrupFire
GO

ALTER TABLE Yasen.TklStageavia_22_KrupFire
	DROP CONSTRAINT FK_TklStageavia_22_KrupFire_TklStage
GO
ALTER TABLE Yasen.TklStageavia_22_KrupFire ADD CONSTRAINT
	FK_TklStageavia_22_KrupFire_TklStage FOREIGN KEY
	(
	TklStage_Id
	) REFERENCES Yasen.TklStage
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
ALTER TABLE Yasen.TklStageavia_22_KrupFire ADD CONSTRAINT
	FK_TklStageavia_22_KrupFire_avia_22_KrupFire FOREIGN KEY
	(
	avia_22_KrupFire_Id
	) REFERENCES fdrl.avia_22_KrupFire
	(
	id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO

ALTER TABLE Yasen.TklStageAvia_23
	DROP CONSTRAINT FK_TklStageAvia_23_Avia_23
GO

ALTER TABLE Yasen.TklStageAvia_23
	DROP CONSTRAINT FK_TklStageAvia_23_TklStage
GO

ALTER TABLE Yasen.TklStageAvia_23 ADD CONSTRAINT
	FK_TklStageAvia_23_TklStage FOREIGN KEY
	(
	TklStage_Id
	) REFERENCES Yasen.TklStage
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
ALTER TABLE Yasen.TklStageAvia_23 ADD CONSTRAINT
	FK_TklStageAvia_23_Avia_23 FOREIGN KEY
	(
	Avia_23_Id
	) REFERENCES fdrl.Avia_23
	(
	id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO

ALTER TABLE Yasen.TklStageFires
	DROP CONSTRAINT FK_TklStageFires_Fires
GO

ALTER TABLE Yasen.TklStageFires
	DROP CONSTRAINT FK_TklStageFires_TklStage
GO

ALTER TABLE Yasen.TklStageFires ADD CONSTRAINT
	FK_TklStageFires_TklStage FOREIGN KEY
	(
	TklStage_Id
	) REFERENCES Yasen.TklStage
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
ALTER TABLE Yasen.TklStageFires ADD CONSTRAINT
	FK_TklStageFires_Fires FOREIGN KEY
	(
	Fires_Id
	) REFERENCES dbo.Fires
	(
	id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO

ALTER TABLE Yasen.TklStageTklFlightArea
	DROP CONSTRAINT FK_TklStageTklFlightArea_TklFlightArea
GO

ALTER TABLE Yasen.TklStageTklFlightArea
	DROP CONSTRAINT FK_TklStageTklFlightArea_TklStage
GO

ALTER TABLE Yasen.TklStageTklFlightArea ADD CONSTRAINT
	FK_TklStageTklFlightArea_TklStage FOREIGN KEY
	(
	TklStage_Id
	) REFERENCES Yasen.TklStage
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
ALTER TABLE Yasen.TklStageTklFlightArea ADD CONSTRAINT
	FK_TklStageTklFlightArea_TklFlightArea FOREIGN KEY
	(
	TklFlightArea_Id
	) REFERENCES Yasen.TklFlightArea
	(
	Id
	) ON UPDATE  NO ACTION 
	 ON DELETE  CASCADE 
	
GO
");
        }

        public void Revert()
        {

        }
    }
}
