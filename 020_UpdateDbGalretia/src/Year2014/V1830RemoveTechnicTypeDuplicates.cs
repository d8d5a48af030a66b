using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1830)]
    public class V1830RemoveTechnicTypeDuplicates : IMigration
    {
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Migration title shown by the migrator; the text does not describe this step's table.
        /// </summary>
        public string Name { get { return "Удаление дублирующихся типов людей"; } }

        public static string ScriptRemoveTechnicTypeDuplicates
        {
            get
            {
                // Loops until no SrCode, Year and Name group has more than one row, since each
                // pass removes only one row per group. Per group, a row with TerId is kept and a
                // row without TerId is merged into it; if all rows share the same TerId state, the
                // lowest id is kept and the highest removed. Work rows present for both ids get
                // the maximum of each figure, with NULL counted as zero, then the merged copies
                // are deleted. The removed type's other work rows are moved to the kept
                // id. Empty PeopleTypeId values are compared as the all-zero GUID, so NULL matches
                // NULL.
                return @"
declare @isExistDouble int;
set @isExistDouble = 1;
WHILE @isExistDouble > 0
BEGIN		


DECLARE @SrCode numeric, @Year smallint, @Name nvarchar(200);
DECLARE techDuplicateCursor CURSOR FOR
select SrCode, YEAR, Name
from Yasen.TechnicType
group by SrCode, Name, YEAR
having COUNT(*)>1
order by 
YEAR desc, SrCode;

OPEN techDuplicateCursor;

FETCH NEXT FROM techDuplicateCursor
INTO @SrCode, @Year, @Name;

WHILE @@FETCH_STATUS = 0
BEGIN
	DECLARE @notNullId uniqueidentifier, @nullId uniqueidentifier;
	SET @notNullId = NULL;
	SET @nullId = NULL;
	select @notNullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is not null;
	select @nullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is null;
	if (@notNullId is NULL)
	BEGIN
		select top 1 @notNullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is null ORDER BY TechnicTypeId;
		select top 1 @nullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is null ORDER BY TechnicTypeId DESC;
	END
	if (@nullId is NULL)
	BEGIN
		select top 1 @notNullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is not null ORDER BY TechnicTypeId;
		select top 1 @nullId = TechnicTypeId from Yasen.TechnicType where SrCode = @SrCode and YEAR = @Year and Name = @Name and TerId is not null ORDER BY TechnicTypeId DESC;
	END
	DECLARE @DinamikaId char(10), @PeopleTypeId uniqueidentifier, @Amount smallint, @Required smallint, @Planned smallint;
	DECLARE technicDynamicCursor CURSOR FOR 
select nd.DinamikaId, nd.PeopleTypeId, md.Amount, md.Required, md.Planned
from
(select DinamikaId, PeopleTypeId 
from Yasen.TechnicWork
where TechnicTypeId =@nullId) as nd
inner join
(select DinamikaId, PeopleTypeId,
MAX(ISNULL(Amount,0)) as Amount, 
MAX(ISNULL(Required,0)) as Required, 
MAX(ISNULL(Planned,0)) as Planned
from Yasen.TechnicWork
where TechnicTypeId = @notNullId or TechnicTypeId =@nullId
group by DinamikaId, PeopleTypeId) as md
on nd.DinamikaId = md.DinamikaId and coalesce(nd.PeopleTypeId,'00000000-0000-0000-0000-000000000000')  = coalesce(md.PeopleTypeId,'00000000-0000-0000-0000-000000000000') 
order by DinamikaId, PeopleTypeId;

	OPEN technicDynamicCursor;
		if (@@CURSOR_ROWS > 0)
			begin
				FETCH NEXT FROM technicDynamicCursor
				INTO @DinamikaId, @PeopleTypeId, @Amount, @Required, @Planned 
				
				WHILE @@FETCH_STATUS = 0
					BEGIN
						update Yasen.TechnicWork set Amount = @Amount, Required = @Required, Planned = @Planned 
							where TechnicTypeId = @notNullId and DinamikaId=@DinamikaId and coalesce(PeopleTypeId,'00000000-0000-0000-0000-000000000000')  = coalesce(@PeopleTypeId,'00000000-0000-0000-0000-000000000000') 

						if (@@ROWCOUNT > 0)
							delete from Yasen.TechnicWork where TechnicTypeId = @nullId and DinamikaId=@DinamikaId and coalesce(PeopleTypeId,'00000000-0000-0000-0000-000000000000')  = coalesce(@PeopleTypeId,'00000000-0000-0000-0000-000000000000') 
						
						FETCH NEXT FROM technicDynamicCursor
						INTO @DinamikaId, @PeopleTypeId, @Amount, @Required, @Planned 
					END
				update Yasen.TechnicWork set TechnicTypeId = @notNullId where TechnicTypeId=@nullId
			end
		else
			begin
				update Yasen.TechnicWork set TechnicTypeId = @notNullId where TechnicTypeId=@nullId  
			end
				
			CLOSE technicDynamicCursor;
			DEALLOCATE technicDynamicCursor;
				
	delete from Yasen.TechnicType where TechnicTypeId = @nullId		
				
   FETCH NEXT FROM techDuplicateCursor
	INTO @SrCode, @Year, @Name;
END

CLOSE techDuplicateCursor;
DEALLOCATE techDuplicateCursor;


DECLARE countDoubles CURSOR FOR
	select count(*) as CCC
	from
	(
	select SrCode, YEAR, Name
	from Yasen.TechnicType
	group by SrCode, Name, YEAR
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
            // string.Format with no arguments returns the script unchanged, so braces in it would
            // throw FormatException.
            Database.ExecuteNonQuery(string.Format(ScriptRemoveTechnicTypeDuplicates));
        }

        /// <summary>
        /// Merged rows are deleted, so this step cannot be undone.
        /// </summary>
        public void Revert()
        {

        }
    }
}
