/*
 * Drops every view in every schema except those named Tehnika, People, JournalView, QueueUnposted
 * and _Settings; Revert recreates nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012 {
  /// <remarks>Удаляем неиспользуемые View</remarks>
  [Migration(210)]
  public class v210DropUnusedViews : IMigration {

    public ITransformationProvider Database { get; set; }

    public string Name {
      get { return "Удаление неиспользуемых View"; }
    }

    public void Apply() {
      // A cursor walks sys.views and builds each drop statement with the schema and view name in
      // brackets. The name check ignores the schema, so a kept name is kept in every schema.
      Database.ExecuteNonQuery(
        @"
			DECLARE @ViewName varchar(50)
DECLARE @sqlstring nvarchar(100)
DECLARE @SchemaName sysname
DECLARE ViewsCursor CURSOR FOR
select SCHEMA_NAME(schema_id), name from sys.views;
OPEN ViewsCursor
FETCH NEXT FROM ViewsCursor
INTO @SchemaName, @ViewName;
WHILE @@FETCH_STATUS = 0
	BEGIN
	IF  @ViewName<>'Tehnika' AND
		@ViewName<>'People' AND
		@ViewName<>'JournalView' AND
		@ViewName<>'QueueUnposted' AND
		@ViewName<>'_Settings'
		BEGIN
			set @sqlstring = 'drop view [' + @SchemaName + '].[' + @ViewName + ']';		
			exec sp_executesql @sqlstring;			
		END;
		FETCH NEXT FROM ViewsCursor
		INTO @SchemaName, @ViewName;		
	END;
CLOSE ViewsCursor;
DEALLOCATE ViewsCursor;
GO
");
    }

    public void Revert() {
    }
  }
}
