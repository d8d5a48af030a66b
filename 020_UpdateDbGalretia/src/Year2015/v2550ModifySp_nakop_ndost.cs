/*
 * Migration 2550 replaces the stored procedure sp_nakop_ndost with a new definition. Apply drops
 * any existing procedure or CLR procedure of that name, then creates it again. The procedure sets
 * Working in Yasen.PeopleWork for one fire's rows to a running total of people delivered minus
 * people exported.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2550)]
    public class v2550ModifySp_nakop_ndost : IMigration
    {
        /// <summary>
        /// The migrator supplies this provider, and Apply sends the whole script through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Заполнение хранимой процедуры по расчету работающих людей (sp_nakop_ndost)"; }
        }

        public void Apply()
        {
            // For each snapshot, Delivered is summed over all snapshots of the same fire, type and
            // formation up to its time, null counting as 0. Exported is subtracted only for
            // earlier snapshots. Example: delivered 5 and exported 2 at t1, then 3 and 1 at t2,
            // gives 6 at t2.
            Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[sp_nakop_ndost]') AND type in (N'P', N'PC'))
DROP PROCEDURE [dbo].[sp_nakop_ndost]
GO

CREATE PROCEDURE [dbo].[sp_nakop_ndost]
@@fires_id [char](10)
AS
BEGIN
SET NOCOUNT ON;
UPDATE Yasen.PeopleWork
SET Working =tbl2.s
From Yasen.PeopleWork
inner join
(select (sum(tbl1.ndost)-sum(case when tbl1.tdatetime=d.tdatetime then 0 else tbl1.nVyvez end)) as s,
f.id as idf,p.PeopleTypeId,d.id as idd, 
d.tdatetime as a
,tbl1.FireFightingFormationId
from Yasen.PeopleWork as p
inner join Dinamika as d on p.DinamikaId=d.id
inner join fires as f on f.id=d.id_fires
inner join
(select Yasen.PeopleWork.PeopleWorkId as idp, isnull(Yasen.PeopleWork.Delivered,0) as nDost,Yasen.PeopleWork.PeopleTypeId,
isnull(Yasen.PeopleWork.Exported,0) as nVyvez, dinamika.id as idd, 
dinamika.tdatetime,	fires.id as idf, Yasen.PeopleWork.FireFightingFormationId
from Yasen.PeopleWork
inner join dinamika on Yasen.PeopleWork.DinamikaId=dinamika.id
inner join fires on fires.id=dinamika.id_fires) as tbl1
on tbl1.idf=f.id
where tbl1.tdatetime<=d.tdatetime and tbl1.PeopleTypeId=p.PeopleTypeId and tbl1.FireFightingFormationId = p.FireFightingFormationId
group by f.id,d.id,p.PeopleTypeId ,d.tdatetime, tbl1.FireFightingFormationId) as tbl2
on Yasen.PeopleWork.DinamikaId=tbl2.idd and Yasen.PeopleWork.PeopleTypeId=tbl2.PeopleTypeId
and Yasen.PeopleWork.FireFightingFormationId=tbl2.FireFightingFormationId
WHERE tbl2.idf=@@fires_id
END

GO
");
        }

        /// <summary>
        /// Nothing is undone on revert, so the procedure created by Apply stays in place.
        /// </summary>
        public void Revert()
        {
        }
    }
}
