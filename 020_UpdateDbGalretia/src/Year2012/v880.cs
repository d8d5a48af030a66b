/*
 * Creates the scalar SQL function dbo.concat, and drops it on Revert. The function joins the Value
 * attributes of top-level Array elements in an XML argument into one delimited string.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(880)]
    public class v880 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        #region IMigration

        public string Name
        {
            get { return "Добавление функции concat"; }
        }

        public void Apply()
        {
            // Each /Array node adds its @Value and then the delimiter, and LEFT trims one trailing
            // character at the end. For example, with ',' and <Array Value="a"/><Array
            // Value="b"/>, @ret becomes 'a,b,' (length 4) and 'a,b' is returned. With no nodes,
            // @ret stays empty and NULL is returned.
            Database.ExecuteNonQuery(
@"
CREATE FUNCTION dbo.concat
(
	@delim varchar(20),
	@ArrayXml xml
)
RETURNS varchar(max)
AS
BEGIN
	declare @ret varchar(max)
	set @ret = ''
	select @ret = @ret + a.Value + @delim from (select R.value('@Value', 'varchar(MAX)') as Value from @ArrayXml.nodes('/Array') as X(R)) a

	if(len(@ret) > 0)
		return left(@ret, len(@ret)-1)
	
	return NULL
END
");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(@"drop function dbo.concat");
        }

        #endregion
    }
}
