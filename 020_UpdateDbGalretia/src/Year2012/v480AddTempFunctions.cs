/*
 * Migration 480 creates two scalar SQL functions that turn the work rows linked to one
 * _temp_Dinamika id into a single line of text, one for technic amounts and one for people counts.
 * Each opens a cursor, appends one bracketed entry per row, then closes and deallocates it. Apply
 * uses CREATE, so it fails if either function already exists. Revert drops each one only if
 * present.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(480)]
    public class v480AddTempFunctions: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавить функции GetPeopleList и GetTehnikaList для временных таблиц"; }
        }

        public void Apply()
        {
            // Each entry has the form "( ShortName - Amount )", with spaces stripped from the name
            // and a null Amount shown as 0. For example, "Tractor A" with 3 gives "( TractorA - 3
            // )". The filter on _temp_Dinamika.id keeps only rows tied to @DinamikaID. The result
            // is varchar(300), so a longer list is cut at 300 characters.
            Database.ExecuteNonQuery(
@"
CREATE FUNCTION [dbo].[GetTehnikaList_Temp]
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
            // Same logic over Yasen.PeopleType and Yasen._temp_PeopleWork, with Working taking the
            // place of Amount.
            Database.ExecuteNonQuery(
@"
CREATE FUNCTION [dbo].[GetPeopleList_Temp]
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
            // The type list covers scalar, inline, table-valued and CLR function kinds, so only a
            // function object of that name is dropped.
            Database.ExecuteNonQuery(
@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[GetTehnikaList_Temp]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[GetTehnikaList_Temp]
");
            Database.ExecuteNonQuery(
@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[GetPeopleList_Temp]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[GetPeopleList_Temp]
");
        }
        #endregion
    }
}
