/*
 * Installs a SQL CLR assembly into the database and registers an aggregate and three functions
 * bound to its classes. Apply enables CLR integration and reads the DLL from the folder of the
 * running migration assembly. It hex-encodes the bytes into a binary literal and embeds it in one
 * script that drops any old copy, creates the assembly with SAFE permissions and creates
 * Concatenate, Split, RegexMatches and RegexReplace. Revert drops the four objects before the
 * assembly, because SQL Server will not drop an assembly that objects still reference.
 */
using System.IO;
using System.Reflection;
using ELNOVIK.Migrator.Framework;
using System.Linq;
using System.Text;

namespace UpdateDb.Common.y2012
{
    [Migration(16)]
    public class v16DeployClrExtAssembly : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Внедрение сборки расширения в БД"; } }

        public void Apply()
        {
            // Commit runs first because SQL Server rejects RECONFIGURE inside a user transaction.
            Database.Commit();

            // The timeout is raised because the script carries the whole DLL as text and can be
            // large.
            Database.CommandTimeOut = 300;

            Database.ExecuteNonQuery("sp_configure 'clr enabled', 1");
            Database.ExecuteNonQuery("RECONFIGURE");

            // The DLL must sit beside the executing assembly; if it is missing, ReadAllBytes
            // throws and no SQL below runs.
            var extFileBytes = File.ReadAllBytes(Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                @"Torsalin.SqlClrExtensions.dll"));

            // Builds a T-SQL binary literal: each byte becomes two uppercase hex digits after 0x,
            // so bytes 10 and 255 give 0x0AFF.
            var sb = new StringBuilder("0x", extFileBytes.Length + 10);

            foreach (var b in extFileBytes)
                sb.Append(b.ToString("X2"));

            // Dropping an existing assembly of that name first lets a rerun replace it. Split
            // returns its strings with a fixed Latin1_General_CI_AS collation.
            var scriptSb = new StringBuilder(string.Format(@"
IF EXISTS (SELECT * FROM sys.assemblies WHERE [name] = 'Torsalin.SqlClrExtensions')
DROP ASSEMBLY [Torsalin.SqlClrExtensions];

CREATE ASSEMBLY [Torsalin.SqlClrExtensions]
FROM {0}
WITH permission_set = Safe;


CREATE AGGREGATE [dbo].[Concatenate](@input nvarchar(4000), @delim nvarchar(15))
RETURNS nvarchar(4000)
EXTERNAL NAME [Torsalin.SqlClrExtensions].[Concatenate];
GO

CREATE FUNCTION [dbo].[Split](@input nvarchar(4000)) 
RETURNS  TABLE(StringElement nvarchar(128) COLLATE Latin1_General_CI_AS)
AS EXTERNAL NAME [Torsalin.SqlClrExtensions].[StringSplitter].[Split];
GO

CREATE FUNCTION [RegexMatches] (@input nvarchar(max), @pattern nvarchar(max))
RETURNS TABLE(
MatchID int,
	 MatchIndex int,
	 MatchValue nvarchar(4000),
GroupID int,
GroupIndex int,
GroupValue nvarchar(4000),
CaptureIndex int,
CaptureValue nvarchar(4000))
AS EXTERNAL NAME [Torsalin.SqlClrExtensions].[RegularExpression].[Matches];
GO

CREATE FUNCTION [RegexReplace] (@input nvarchar(max), @pattern nvarchar(max), @replacement nvarchar(max))
RETURNS nvarchar(max)
AS EXTERNAL NAME [Torsalin.SqlClrExtensions].[RegularExpression].[Replace]
GO
			", sb));

            Database.ExecuteNonQuery(scriptSb.ToString());
        }

        public void Revert()
        {
            // Functions and the aggregate are dropped only when present with the matching object
            // type, so a partial install can still be reverted.
            Database.ExecuteNonQuery(@"
IF OBJECT_ID(N'RegexMatches', N'FT') is not null
DROP Function RegexMatches;
GO

IF OBJECT_ID(N'Split', N'FT') is not null
DROP Function Split;
GO

IF OBJECT_ID(N'RegexReplace', N'FS') is not null
DROP Function RegexReplace;
GO

IF OBJECT_ID(N'Concatenate', N'AF') is not null
DROP Aggregate Concatenate;
GO

IF EXISTS (SELECT * FROM sys.assemblies WHERE [name] = 'Torsalin.SqlClrExtensions')
DROP ASSEMBLY [Torsalin.SqlClrExtensions];

GO");
        }

    }
}
