/*
 * Migration 1540 prunes inactive 2013 Leshoz and ALO rows, then drops the act column from both
 * tables. One SQL batch recreates the two FlightLog foreign keys to ALO and deletes Leshoz rows
 * that no Fires row references. It then deletes or nulls rows that point at inactive ALO rows, and
 * deletes the ALO rows that no Fires, Nalet or NaletOsmotr row references. The column drops come
 * only after that batch, because the batch filters on act.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1540)]
    public class v1540RemoveActFromALOAndLeshoz : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Удаление поля ""Активность"" из справочника лесничеств и авиаотделения"; }
        }

        public void Apply()
        {
            // FK_FlightLog_ALO1 on AoId is recreated with ON DELETE SET NULL, so deleting an ALO
            // row nulls FlightLog.AoId. FK_FlightLog_ALO on AbId stays NO ACTION, so an ALO row
            // still referenced through AbId makes the final delete fail.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.FlightLog
	DROP CONSTRAINT FK_FlightLog_ALO
GO
ALTER TABLE Yasen.FlightLog
	DROP CONSTRAINT FK_FlightLog_ALO1
GO

ALTER TABLE Yasen.FlightLog ADD CONSTRAINT
	FK_FlightLog_ALO FOREIGN KEY
	(
	AbId
	) REFERENCES dbo.ALO
	(
	AloId
	) ON UPDATE  NO ACTION 
	 ON DELETE  NO ACTION 
	
GO
ALTER TABLE Yasen.FlightLog ADD CONSTRAINT
	FK_FlightLog_ALO1 FOREIGN KEY
	(
	AoId
	) REFERENCES dbo.ALO
	(
	AloId
	) ON UPDATE  NO ACTION 
	 ON DELETE  SET NULL 	
	
GO

delete from Leshoz where LeshozId in
(
select Distinct L.LeshozId from Leshoz L
left join Fires F on F.LeshozId = L.LEshozId
where L.act = 0 and F.LeshozId is NULL and Year=2013
)

delete from MeteoScale where AloId in
(
select A.AloId from MeteoScale M
left join ALO A on A.AloId = M.AloId
where 
A.act = 0 and
A.Year = 2013
)

update Meteostation set AloId = null where AloId in
(
select A.AloId from MeteoStation M
left join ALO A on A.AloId = M.AloId
where 
A.act = 0 and
A.Year = 2013
)

update MeteoKPO set AloId = null where AloId in
(
select A.AloId from MeteoKPO M
left join ALO A on A.AloId = M.AloId
where 
A.act = 0 and
A.Year = 2013
)

update Leshoz set AloId = null where AloId in
(
select A.AloId from Leshoz M
left join ALO A on A.AloId = M.AloId
where 
A.act = 0 and
A.Year = 2013
)

delete from Alo where AloID in
(
select Distinct A.AloId from ALO A
left join Fires F on F.AloId = A.AloId
left join Nalet N on A.AloId = N.AloId
left join NaletOsmotr NOs on A.AloId = NOs.AloId
where 
A.act = 0 and 
F.AloId is NULL and 
N.AloId is NULL and
NOs.AloId is NULL and
Year=2013
and A.AloId in
(select Distinct A.AloId from ALO A
left join Fires F on F.AloId = A.AloId
left join Nalet N on A.AloId = N.AloId
left join NaletOsmotr NOs on A.AloId = NOs.AloId
where 
A.act = 0 and 
F.AloId is NULL and 
N.AloId is NULL 
))

");

            Database.RemoveColumn("Leshoz", "act");

            Database.RemoveColumn("ALO", "act");
        }

        public void Revert()
        {
            // Revert restores act as a NOT NULL VarNumeric(2,0) column with default 1, so every
            // remaining row reads as active; the deleted rows are not brought back.
            Database.AddColumn("Leshoz", new Column("act", new ColumnType(DbType.VarNumeric, 2, 0), ColumnProperty.NotNull, 1));
            Database.AddColumn("ALO", new Column("act", new ColumnType(DbType.VarNumeric, 2, 0), ColumnProperty.NotNull, 1));
        }
        #endregion
    }
}
