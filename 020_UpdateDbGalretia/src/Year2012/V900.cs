/*
 * Replaces the body of the SQL Server function dbo.concat. The function joins the attribute values
 * found on root elements of an XML argument into one string, separated by a delimiter. Apply sends
 * the whole ALTER statement in one call, so the function must already exist. Revert changes
 * nothing.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(900)]
    public class v900 : IMigration
    {
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Модификация функции dbo.concat";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // Each of the four union branches reads one spelling pair, Array or array with Value
            // or value, and skips nulls; union also merges equal values into one. With delim ','
            // and <Array Value="a"/><array value="b"/>, @ret gets each value followed by a comma,
            // e.g. 'a,b,', and left() drops the last character. When nothing matches, @ret stays
            // '' and NULL is returned.
            string sql = @"
ALTER FUNCTION [dbo].[concat]
(
	@delim varchar(20),
	@ArrayXml xml
)
RETURNS varchar(max)
AS
BEGIN
	declare @ret varchar(max)
	set @ret = ''
	select @ret = @ret + a.Value + @delim from 
	(select R.value('@Value', 'varchar(MAX)') as Value from @ArrayXml.nodes('/Array') as X(R) where R.value('@Value', 'varchar(MAX)') is not null
	 union
	 select R.value('@value', 'varchar(MAX)') as Value from @ArrayXml.nodes('/array') as X(R) where R.value('@value', 'varchar(MAX)') is not null
	 union
	 select R.value('@value', 'varchar(MAX)') as Value from @ArrayXml.nodes('/Array') as X(R)where R.value('@value', 'varchar(MAX)') is not null
	 union
	 select R.value('@Value', 'varchar(MAX)') as Value from @ArrayXml.nodes('/array') as X(R) where R.value('@Value', 'varchar(MAX)') is not null
	) a

	if(len(@ret) > 0)
		return left(@ret, len(@ret)-1)
	
	return NULL
END
";
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
        }
    }
}
