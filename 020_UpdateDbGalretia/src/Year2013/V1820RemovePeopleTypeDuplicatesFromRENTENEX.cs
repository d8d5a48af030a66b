/*
 * Migration 1820 merges Yasen.PeopleType rows that share TipCode, YEAR and Name. Apply first
 * deletes PeopleWork rows that have no DinamikaId and then runs one T-SQL batch. For each
 * duplicate group, the batch picks a row to keep and a row to drop, moves or merges their
 * PeopleWork and TechnicWork rows onto the kept row, and deletes the dropped type. It repeats the
 * pass while any duplicate group remains.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1820)]
    public class V1820RemovePeopleTypeDuplicatesFromRENTENEX : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление дублирующихся типов людей по ХМАО"; }
        }

        public static string ScriptRemovePeopleTypeDuplicates
        {
            // The kept row, @notNullId, is one with TerId set, and the dropped row, @nullId, is
            // one with TerId null. When a group holds only null TerId, or only non-null TerId, the
            // lowest PeopleTypeId is kept and the highest is dropped.
            get
            {
                // For each DinamikaId that the dropped type has in PeopleWork, every count becomes
                // the larger of the two types' values, with nulls read as 0. If the kept type
                // already has a row, that row is updated and the dropped one deleted; otherwise
                // the dropped row is re-pointed to the kept type. For example, Working 5 on the
                // kept row and 7 on the dropped row leaves 7 on the kept row. TechnicWork is
                // merged the same way per DinamikaId and TechnicTypeId, before the dropped
                // PeopleType is deleted.
                return @"
declare @isExistDouble int;
set @isExistDouble = 1;
WHILE @isExistDouble > 0
BEGIN	

DECLARE @TipCode numeric, @Year smallint, @Name nvarchar(200);
DECLARE contact_cursor CURSOR FOR
select TipCode, YEAR, Name
from Yasen.PeopleType
group by TipCode, Name, YEAR
having COUNT(*)>1
order by 
YEAR desc, TipCode;

OPEN contact_cursor;

FETCH NEXT FROM contact_cursor
INTO @TipCode, @Year, @Name;

WHILE @@FETCH_STATUS = 0
BEGIN
	DECLARE @notNullId uniqueidentifier, @nullId uniqueidentifier;
	SET @notNullId = NULL;
	SET @nullId = NULL;
	select @notNullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is not null;
	select @nullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is null;
	if (@notNullId is NULL)
	BEGIN
		select top 1 @notNullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is null ORDER BY PeopleTypeId;
		select top 1 @nullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is null ORDER BY PeopleTypeId DESC;
	END
	if (@nullId is NULL)
	BEGIN
		select top 1 @notNullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is not null ORDER BY PeopleTypeId;
		select top 1 @nullId = PeopleTypeId from Yasen.PeopleType where TipCode = @TipCode and YEAR = @Year and Name = @Name and TerId is not null ORDER BY PeopleTypeId DESC;
	END
	DECLARE @DinamikaId char(10), @Working smallint, @Delivered smallint, @Required smallint, @Exported smallint, @DeliveredAir smallint, @Planned smallint;
	DECLARE peopleDynamicCursor CURSOR FOR 
select nd.DinamikaId, md.Working, md.Delivered, md.Required, md.Exported, md.DeliveredAir, md.Planned
from
(select DinamikaId 
from Yasen.PeopleWork
where PeopleTypeId =@nullId) as nd
inner join
(select DinamikaId, 
MAX(ISNULL(Working,0)) as Working, 
MAX(ISNULL(Delivered,0)) as Delivered, 
MAX(ISNULL(Required,0)) as Required, 
MAX(ISNULL(Exported,0)) as Exported,
MAX(ISNULL(DeliveredAir,0)) as DeliveredAir,
MAX(ISNULL(Planned,0)) as Planned
from Yasen.PeopleWork
where PeopleTypeId = @notNullId or PeopleTypeId =@nullId
group by DinamikaId) as md
on nd.DinamikaId = md.DinamikaId
order by DinamikaId;

	OPEN peopleDynamicCursor;
		if (@@CURSOR_ROWS > 0)
			begin
				FETCH NEXT FROM peopleDynamicCursor
				INTO @DinamikaId, @Working, @Delivered, @Required, @Exported, @DeliveredAir, @Planned 
				
				WHILE @@FETCH_STATUS = 0
					BEGIN
						update Yasen.PeopleWork set Working = @Working, Delivered = @Delivered, Required = @Required, Exported = @Exported, DeliveredAir = @DeliveredAir, Planned = @Planned 
							where PeopleTypeId = @notNullId and DinamikaId=@DinamikaId

						if @@ROWCOUNT = 0
							update Yasen.PeopleWork set PeopleTypeId = @notNullId, Working = @Working, Delivered = @Delivered, Required = @Required, Exported = @Exported, DeliveredAir = @DeliveredAir, Planned = @Planned
								where PeopleTypeId = @nullId and DinamikaId=@DinamikaId
						else
							delete from Yasen.PeopleWork where PeopleTypeId = @nullId and DinamikaId=@DinamikaId
						
						FETCH NEXT FROM peopleDynamicCursor
						INTO @DinamikaId, @Working, @Delivered, @Required, @Exported, @DeliveredAir, @Planned 
					END
			end
		else
			begin
				update Yasen.PeopleWork set PeopleTypeId = @notNullId where PeopleTypeId=@nullId
			end
				
			CLOSE peopleDynamicCursor;
			DEALLOCATE peopleDynamicCursor;

	DECLARE @DinId char(10), @TechnicTypeId uniqueidentifier, @Amount smallint, @Require smallint,@Plan smallint;
	DECLARE technicDynamicCursor CURSOR FOR
		select nd.DinamikaId, nd.TechnicTypeId, md.Amount, md.Required, md.Planned
from
(select DinamikaId, TechnicTypeId 
from Yasen.TechnicWork
where PeopleTypeId =@nullId) as nd
inner join
(select DinamikaId,TechnicTypeId,
MAX(ISNULL(Amount,0)) as Amount, 
MAX(ISNULL(Required,0)) as Required, 
MAX(ISNULL(Planned,0)) as Planned
from Yasen.TechnicWork
where PeopleTypeId = @notNullId or PeopleTypeId =@nullId
group by DinamikaId, TechnicTypeId) as md
on nd.DinamikaId = md.DinamikaId and nd.TechnicTypeId = md.TechnicTypeId
order by DinamikaId

	OPEN technicDynamicCursor;
		if (@@CURSOR_ROWS > 0)
				begin
			
				FETCH NEXT FROM technicDynamicCursor
				INTO @DinId, @TechnicTypeId, @Amount, @Require, @Plan 
				
				WHILE @@FETCH_STATUS = 0
					BEGIN
						update Yasen.TechnicWork set Amount = @Amount, Required = @Require, Planned = @Plan  
							where PeopleTypeId = @notNullId and DinamikaId=@DinId and TechnicTypeId = @TechnicTypeId

						if @@ROWCOUNT = 0
							update Yasen.TechnicWork set PeopleTypeId = @notNullId, Amount = @Amount, Required = @Require, Planned = @Plan
								where PeopleTypeId = @nullId and DinamikaId=@DinId and TechnicTypeId = @TechnicTypeId
						else
							delete from Yasen.TechnicWork where PeopleTypeId = @nullId and DinamikaId=@DinId and TechnicTypeId = @TechnicTypeId
						FETCH NEXT FROM technicDynamicCursor
						INTO @DinId, @TechnicTypeId, @Amount, @Require, @Plan 

					END
			end
			else
				begin
					update Yasen.TechnicWork set PeopleTypeId = @notNullId where PeopleTypeId=@nullId
				end
				
			CLOSE technicDynamicCursor;
			DEALLOCATE technicDynamicCursor;
				
	delete from Yasen.PeopleType where PeopleTypeId = @nullId		
				
   FETCH NEXT FROM contact_cursor
	INTO @TipCode, @Year, @Name;
END

CLOSE contact_cursor;
DEALLOCATE contact_cursor;

DECLARE countDoubles CURSOR FOR
	select count(*) as CCC
	from
	(
	select TipCode, YEAR, Name
	from Yasen.PeopleType
	group by TipCode, Name, YEAR
	having COUNT(*)>1
	) as fff

	OPEN countDoubles;
	FETCH NEXT FROM countDoubles
	INTO @isExistDouble;

	CLOSE countDoubles;
	DEALLOCATE countDoubles;

END
GO
";
            }
        }

        public void Apply()
        {
            // The merge cursors join on DinamikaId, and an equality join never matches null, so
            // rows without it would stay outside the merge.
            Database.ExecuteNonQuery(@"delete from Yasen.PeopleWork where DinamikaId is null ");
            Database.ExecuteNonQuery(string.Format(ScriptRemovePeopleTypeDuplicates));
        }

        public void Revert()
        {

        }
    }
}
