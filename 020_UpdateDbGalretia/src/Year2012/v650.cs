/*
 * Redefines four SQL Server scalar functions in place with ALTER FUNCTION, so each one must
 * already exist. Two functions read the live work tables and two read the _temp_ copies. All four
 * share one cursor loop: for one Dinamika id, they walk the matching type rows in ShortName order
 * and append a "( name - count )" piece for each row. The four statements run one after another
 * and do not depend on each other.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(650)]
    public class v650 : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение процедур для получения списка людей и техники"; }
        }

        public void Apply()
        {
            // Example: a type 'Heli A' with amount 2 and a type 'Plane' with a null amount give '(
            // HeliA - 2 )( Plane - 0 )', because spaces are stripped and ISNULL turns null into 0.
            // The WHERE on Dinamika.id keeps only types that have a work row for that id. When no
            // row matches, the result is ''. Text past 300 characters is cut off when it is
            // assigned to the varchar(300) result.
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
	order by Yasen.TechnicType.ShortName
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
            // Same loop over people types, but it counts the Working column instead of Amount. A
            // type with no work row for the id is left out rather than shown as 0.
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
	order by Yasen.PeopleType.ShortName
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
            // Temp counterpart of GetTehnikaList with the identical output format. It reads
            // Yasen._temp_TechnicWork joined to _temp_Dinamika, so the id must exist in the temp
            // tables.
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
		order by Yasen.TechnicType.ShortName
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
            // Temp counterpart of GetPeopleList, reading Yasen._temp_PeopleWork and _temp_Dinamika
            // with the same format and the same 300-character cap.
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
		order by Yasen.PeopleType.ShortName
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
