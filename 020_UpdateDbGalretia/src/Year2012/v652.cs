/*
 * Re-issues the same four list functions with an unchanged cursor loop and output format. Each
 * function now sorts by the count column as a second key, so several work rows of one type come
 * out in a fixed order. Whichever ALTER runs last defines a function, so these bodies replace any
 * earlier ones. The live and _temp_ pairs still differ only in the tables they read.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(652)]
    public class v652 : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение процедур для получения списка людей и техники"; }
        }

        public void Apply()
        {
            // Example: two work rows of type 'Heli A' with amounts 5 and null now yield '( HeliA -
            // 0 )( HeliA - 5 )'. Ascending order places the null first, and ISNULL then prints it
            // as 0. Without the second key, the order of those two rows was left to the server.
            // The output is still '' when no row matches and is still cut at 300 characters.
            Database.ExecuteNonQuery(
@"
ALTER FUNCTION [dbo].[GetTehnikaList]
(
@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @Amount int, @ShortName varchar(50), @ret varchar(300)
Declare TIPS cursor for
select Yasen.TechnicType.ShortName, Yasen.TechnicWork.Amount
	from Yasen.TechnicType
	left join Yasen.TechnicWork on Yasen.TechnicType.TechnicTypeId = Yasen.TechnicWork.TechnicTypeId
	left join Dinamika on Dinamika.id = Yasen.TechnicWork.DinamikaId where Dinamika.id = @DinamikaID
	order by Yasen.TechnicType.ShortName, Yasen.TechnicWork.Amount
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @ShortName, @Amount;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Amount,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @ShortName, @Amount
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END
");
            // People version of the same change: rows of one people type are now ordered by
            // Working after ShortName. A null Working still sorts first and prints as 0.
            Database.ExecuteNonQuery(
@"
ALTER FUNCTION [dbo].[GetPeopleList]
(
@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @Working int, @ShortName varchar(50), @ret varchar(300)
Declare TIPS cursor for
	select Yasen.PeopleType.ShortName, Yasen.PeopleWork.Working
	from Yasen.PeopleType
	left join Yasen.PeopleWork on Yasen.PeopleType.PeopleTypeId = Yasen.PeopleWork.PeopleTypeId
	left join Dinamika on Dinamika.id = Yasen.PeopleWork.DinamikaId where Dinamika.id = @DinamikaID
	order by Yasen.PeopleType.ShortName, Yasen.PeopleWork.Working
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @ShortName, @Working;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Working,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @ShortName, @Working
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END
"); 
            // Temp technic version with the Amount tiebreak added, still reading
            // Yasen._temp_TechnicWork and _temp_Dinamika.
            Database.ExecuteNonQuery(
@"
ALTER FUNCTION [dbo].[GetTehnikaList_Temp]
(
@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
	DECLARE @Amount int, @ShortName varchar(50), @ret varchar(300)
	Declare TIPS cursor for
		select Yasen.TechnicType.ShortName, Yasen._temp_TechnicWork.Amount
		from Yasen.TechnicType
		left join Yasen._temp_TechnicWork on Yasen.TechnicType.TechnicTypeId = Yasen._temp_TechnicWork.TechnicTypeId
		left join _temp_Dinamika on _temp_Dinamika.id = Yasen._temp_TechnicWork.DinamikaId where _temp_Dinamika.id = @DinamikaID
		order by Yasen.TechnicType.ShortName, Yasen._temp_TechnicWork.Amount
	set @ret = ''
	OPEN TIPS
	FETCH NEXT FROM TIPS into @ShortName, @Amount;
	WHILE @@FETCH_STATUS = 0
	BEGIN
	set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Amount,0) as varchar(10)) +' )';
	FETCH NEXT FROM TIPS into @ShortName, @Amount
	END
	CLOSE TIPS
	DEALLOCATE TIPS
	Return @ret;
END
");
            // Temp people version with the Working tiebreak, reading Yasen._temp_PeopleWork.
            Database.ExecuteNonQuery(
@"
ALTER FUNCTION [dbo].[GetPeopleList_Temp]
(
@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
	DECLARE @Working int, @ShortName varchar(50), @ret varchar(300)
	Declare TIPS cursor for
		select Yasen.PeopleType.ShortName, Yasen._temp_PeopleWork.Working
		from Yasen.PeopleType
		left join Yasen._temp_PeopleWork on Yasen.PeopleType.PeopleTypeId = Yasen._temp_PeopleWork.PeopleTypeId
		left join _temp_Dinamika on _temp_Dinamika.id = Yasen._temp_PeopleWork.DinamikaId where _temp_Dinamika.id = @DinamikaID
		order by Yasen.PeopleType.ShortName, Yasen._temp_PeopleWork.Working
	set @ret = ''
	OPEN TIPS
	FETCH NEXT FROM TIPS into @ShortName, @Working;
	WHILE @@FETCH_STATUS = 0
	BEGIN
	set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Working,0) as varchar(10)) +' )';
	FETCH NEXT FROM TIPS into @ShortName, @Working
	END
	CLOSE TIPS
	DEALLOCATE TIPS
	Return @ret;
END
");
        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
