/*
 * Reshapes the Common.Adjustment table and routes inserts on dbo._Settings into it. Apply first
 * widens SubSystem, KeyName and TypeName to ANSI strings of length 300. It then adds three
 * single-column indexes and finally replaces an INSTEAD OF INSERT trigger on _Settings. Every step
 * runs only when Adjustment exists, and each index is skipped when one with that name is already
 * there.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Common.y2012
{
    [Migration(14)]
    public class v14ChangeTypeColumnInAdjustmenAddIndexes : IMigration
    {
		/// <summary>
		/// Интерфейс для работы с БД
		/// </summary>
		public ITransformationProvider Database { get; set; }


		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
			get { return "Изменение типов полей в таблице Adjustment и добавление индексов."; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлении
		/// </summary>
		public void Apply()
		{
            SchemaQualifiedObjectName adjustment = new SchemaQualifiedObjectName
            {
                Name = "Adjustment",
                Schema = "Common"
            };
            
            // A missing Adjustment table ends Apply here, so the columns, indexes and trigger are
            // all left untouched.
            if (!Database.TableExists(adjustment)) return;
                
            // The 300-character width matches the varchar(300) cast the trigger below applies to
            // set_id before it writes SubSystem.
            Database.ChangeColumn(adjustment, "SubSystem", new ColumnType(DbType.AnsiString, 300), true);
            Database.ChangeColumn(adjustment, "KeyName", new ColumnType(DbType.AnsiString, 300), true);
            Database.ChangeColumn(adjustment, "TypeName", new ColumnType(DbType.AnsiString, 300), false);

            // Each index is looked up by name, so a rerun of Apply adds only the ones still
            // missing.
            if (!Database.IndexExists("UX_SubSystem", adjustment))
            {
                Database.AddIndex(
                    "UX_SubSystem",
                    false,
                    adjustment,
                    "SubSystem");
            }
                
            if (!Database.IndexExists("UX_KeyName", adjustment))
            {
                Database.AddIndex(
                   "UX_KeyName",
                   false,
                   adjustment,
                   "KeyName");
            }
                
            if (!Database.IndexExists("UX_User_Id", adjustment))
            {
                Database.AddIndex(
                 "UX_User_Id",
                 false,
                 adjustment,
                 "UserID");
            }
                


            // Dropping any existing trigger first lets the next statement's not-exists check pass,
            // so the trigger body is always rewritten to the version below.
            Database.ExecuteNonQuery(
@"
IF OBJECT_ID ('InsteadOfInsertAdjustment', 'TR') IS NOT NULL
   DROP TRIGGER InsteadOfInsertAdjustment
");

            // The trigger is created only when dbo._Settings exists as a user table (type U). It
            // is wrapped in exec because CREATE TRIGGER must start its own batch. Each row
            // inserted into _Settings then goes to Adjustment instead, with a fresh NewId() key.
            Database.ExecuteNonQuery(
@"
if not exists (select * from dbo.sysobjects where id = object_id('InsteadOfInsertAdjustment') and OBJECTPROPERTY(id, 'IsTrigger') = 1)
   and EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[_Settings]') AND type in (N'U'))
  exec (
	'create trigger InsteadOfInsertAdjustment on [dbo].[_Settings]
	instead of insert
	as
	begin
	  insert into [Common].[Adjustment] (AdjustmentId, SubSystem, KeyName, Value, TypeName)
	  select NewId() as d, cast(set_id as varchar(300)), cName, cValue, cValueType from inserted
	end')");
		}


		/// <summary>
		/// Откат изменений, внесённых выполнением данной миграции
		/// </summary>
        public void Revert()
		{			
		}
    }
}
