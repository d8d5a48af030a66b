/*
 * Recreates two scalar helpers in dbo. GuidToString casts a uniqueidentifier to its text form.
 * VarBinToHexString casts its varchar argument to int and passes it to
 * master.dbo.fn_varbintohexstr. Each Apply step drops an existing object of that name before
 * creating it; Revert drops each one only if it exists as a function.
 */
using ELNOVIK.Migrator.Framework;
using System.Linq;

namespace UpdateDb.Common.y2012
{
    [Migration(17)]
    public class v17AddSomeFunstion : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление функций GuidToString и VarBinToHexString"; } }

        public void Apply()
        {
            // varchar(36) exactly fits a GUID's 32 hex digits plus its 4 hyphens.
            Database.ExecuteNonQuery(@"
if exists(select * from sys.objects where name='GuidToString')
	Drop function dbo.GuidToString
Go

	CREATE FUNCTION dbo.GuidToString 
	(
		@id uniqueidentifier
	)
	RETURNS varchar(36)
	AS
	BEGIN
		return cast(@id as varchar(36))
	END
");

            Database.ExecuteNonQuery(@"
if exists(select * from sys.objects where name='VarBinToHexString')
	Drop function dbo.VarBinToHexString
Go

CREATE FUNCTION dbo.VarBinToHexString
(
	@val varchar(max)
)
RETURNS varchar(max)
AS
BEGIN
	RETURN master.dbo.fn_varbintohexstr(cast(@val as int))
END
GO
			");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[VarBinToHexString]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[VarBinToHexString]
GO
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[GuidToString]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[GuidToString]
GO
");
        }
    }
}
