/*
 * Brings Common.Adjustment to varchar(max) for SubSystem, KeyName and TypeName, or creates the
 * table with those types if it is missing. It then drops the InsteadOfInsertAdjustment trigger.
 * The trigger is recreated only when dbo._Settings exists as a table of type U. Where _Settings is
 * already a view, the trigger is left dropped after this step.
 */
using ELNOVIK.Migrator.Framework;
using System.Linq;

namespace UpdateDb.Common.y2012
{
    ///<summary>
    /// Исправление типов полей
    ///</summary>
    [Migration(11)]
    public class v11ChangeTypeColumnAdjustment : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Изменение типа полей SubSystem, KeyName, TypeName в таблице Adjustment"; } }

        public void Apply()
        {
            // TypeName is altered without NOT NULL, so it stays nullable, matching the CREATE
            // TABLE in the else branch.
            if (Database.TableExists(new SchemaQualifiedObjectName { Name = "Adjustment", Schema = "Common" }))
            {
                Database.ExecuteNonQuery(@"
alter table [Common].[Adjustment] alter column SubSystem varchar(max) not null");

                Database.ExecuteNonQuery(@"
alter table [Common].[Adjustment] alter column KeyName varchar(max) not null");

                Database.ExecuteNonQuery(@"
alter table [Common].[Adjustment] alter column TypeName varchar(max)");

            }
            else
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
            }

            // Dropping first means the create step below never meets an older copy of the trigger,
            // so the new body takes effect.
            Database.ExecuteNonQuery(@"
IF OBJECT_ID ('InsteadOfInsertAdjustment', 'TR') IS NOT NULL
   DROP TRIGGER InsteadOfInsertAdjustment
");

            Database.ExecuteNonQuery(@"
if not exists (select * from dbo.sysobjects where id = object_id('InsteadOfInsertAdjustment') and OBJECTPROPERTY(id, 'IsTrigger') = 1)
   and EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[_Settings]') AND type in (N'U'))
  exec (
	'create trigger InsteadOfInsertAdjustment on [dbo].[_Settings]
	instead of insert
	as
	begin
	  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
	  select NewId() as d, cast(set_id as varchar(max)), cName, cValue, cValueType from inserted
	end')");
        }

        /// <summary>
        /// Revert is empty; column types and trigger changes stay after a rollback.
        /// </summary>
        public void Revert()
        {
        }    
    }
}
