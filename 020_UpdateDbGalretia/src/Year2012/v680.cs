/*
 * Moves settings storage from the dbo._Settings table into a new Common.Adjustment table. A view
 * keeps the old name and column names, and an INSTEAD OF INSERT trigger sends inserts into the
 * view to Common.Adjustment. The order is required: copy the rows before the drop, and drop the
 * table before the view takes its name.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(680)]
    public class v680 : IMigration
    {
        readonly SchemaQualifiedObjectName adjustment = new SchemaQualifiedObjectName { Name = "Adjustment", Schema = "Common" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Создание таблицы Common.Adjustment, удаление таблицы и создание представления dbo._Settings"; }
        }

        public void Apply()
        {
            // Rows are copied only when Adjustment is new, so running Apply again adds no
            // duplicates. Each copied row gets a fresh NEWID key, and set_id is cast to varchar.
            if (!Database.TableExists(adjustment))
            {
                Database.ExecuteNonQuery(
@"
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
                Database.ExecuteNonQuery(
@"
IF OBJECT_ID (N'dbo._Settings', N'U') IS NOT NULL
  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
  select NEWID(), cast(set_id as varchar(max)), cName, cValue, cValueType from [dbo].[_Settings]
");
            }
            Database.ExecuteNonQuery(
@"
  IF OBJECT_ID (N'dbo._Settings', N'U') IS NOT NULL
	drop table [dbo].[_Settings]
");
            // exec wraps CREATE VIEW because that statement must begin its own batch. The view
            // exposes only the old columns, so UserId stays hidden.
            Database.ExecuteNonQuery(
@"
  IF OBJECT_ID (N'dbo._Settings', N'V') IS NULL
  exec ('create view [dbo].[_Settings]  as
  select SubSystem as set_id,
		 KeyName as cName,
		 Value as cValue,
		 TypeName as cValueType from [Common].[Adjustment]')
");
            Database.ExecuteNonQuery(
@"
  if not exists (select * from dbo.sysobjects where id = object_id('InsteadOfInsertAdjustment') and OBJECTPROPERTY(id, 'IsTrigger') = 1)
  exec (
	'create trigger InsteadOfInsertAdjustment on [dbo].[_Settings]
	instead of insert
	as
	begin
	  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
	  select NewId() as d, cast(set_id as varchar(max)), cName, cValue, cValueType from inserted
	end')
");
        }

        public void Revert()
        {
            // Нет необходимости
        }
    }

}
