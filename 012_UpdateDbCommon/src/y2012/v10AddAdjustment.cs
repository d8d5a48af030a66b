/*
 * Moves settings from the dbo._Settings table into a new Common.Adjustment table, then replaces
 * the old table with a view of the same name. Apply creates Adjustment and copies every _Settings
 * row into it. It then drops the table and creates a view that maps the new columns back to the
 * old names. Last, it adds an INSTEAD OF INSERT trigger so that rows inserted through the view
 * land in Adjustment. The copy must run before the drop, or the old rows are lost.
 */
using ELNOVIK.Migrator.Framework;
using System.Linq;

namespace UpdateDb.Common.y2012
{
    [Migration(10)]
    public class v10AddAdjustment : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Создание таблицы Common.Adjustment, удаление таблицы и создание представления dbo._Settings"; } }

        public void Apply()
        {
            // Creation and copy run only while Adjustment is missing, so a second run does not
            // copy the rows twice. The SQL repeats the existence check on its own side.
            if (!Database.TableExists(new SchemaQualifiedObjectName { Name = "Adjustment", Schema = "Common" }))
            {
                Database.ExecuteNonQuery(@"
IF OBJECT_ID (N'Common.Adjustment', N'U') IS NULL
  CREATE TABLE [Common].[Adjustment]
  (
	AdjustmentId uniqueidentifier not null primary key clustered,
	SubSystem varchar(max) not null,
	KeyName varchar(max) not null,
	Value text null,
	TypeName varchar(max) null,
	UserId uniqueidentifier null
  )
");

                // Each copied row gets a fresh NEWID key, set_id is cast to text for SubSystem,
                // and UserId stays null.
                Database.ExecuteNonQuery(@"
IF OBJECT_ID (N'dbo._Settings', N'U') IS NOT NULL
  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
  select NEWID(), cast(set_id as varchar(max)), cName, cValue, cValueType from [dbo].[_Settings]
");
            }

            // This block runs only while _Settings is still a table; once it is a view,
            // TableExists no longer matches and nothing here repeats.
            if (Database.TableExists(new SchemaQualifiedObjectName { Name = "_Settings", Schema = "dbo" }))
            {
                Database.ExecuteNonQuery(@"
  IF OBJECT_ID (N'dbo._Settings', N'U') IS NOT NULL
	drop table [dbo].[_Settings]
GO
");

                Database.ExecuteNonQuery(@"
				  IF OBJECT_ID (N'dbo._Settings', N'V') IS NULL
				  exec ('create view [dbo].[_Settings]  as
				  select SubSystem as set_id,
						 KeyName as cName,
						 Value as cValue,
						 TypeName as cValueType from [Common].[Adjustment]')
				GO
				");

                // The view exposes no key column, so the trigger generates a new AdjustmentId for
                // every inserted row and maps the old column names onto Adjustment.
                Database.ExecuteNonQuery(@"
  if not exists (select * from dbo.sysobjects where id = object_id('InsteadOfInsertAdjustment') and OBJECTPROPERTY(id, 'IsTrigger') = 1)
  exec (
	'create trigger InsteadOfInsertAdjustment on [dbo].[_Settings]
	instead of insert
	as
	begin
	  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
	  select NewId() as d, cast(set_id as varchar(max)), cName, cValue, cValueType from inserted
	end')
GO
");
            }
        }

        /// <summary>
        /// Revert is empty, so rolling back leaves the table, view and trigger in place.
        /// </summary>
        public void Revert()
        {
        }
    }
}
