/*
 * Adds a NotNull DateModify column with a getdate() default to GalnoLin.Okrug, plus a trigger that
 * sets it to the current time for inserted or updated rows. Every step first checks that the table
 * exists, so on a database without Okrug both Apply and Revert do nothing.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{       
    [Migration(2010)]
    public class v2010AddDateModifyToLeshozPart : IMigration
    {               
        public ITransformationProvider Database
        {
            get;
            set;
        }
        
        public string Name
        {
            get
            {
                return "Добавление столбца DateModify и триггера в таблицу Округов";
            }
        }

        private SchemaQualifiedObjectName Okrug = new SchemaQualifiedObjectName { Name = "Okrug", Schema = "GalnoLin" };
        /// <summary>
        /// Apply and Revert share this column object. Revert also uses its Name to build the
        /// trigger name, which matches the {1}_DateModify name that Apply creates.
        /// </summary>
        private readonly Column dateModifyColumn = new Column("DateModify", new ColumnType(System.Data.DbType.DateTime), ColumnProperty.NotNull, "getdate()");

        public void Apply()
        {
            if (Database.TableExists(Okrug) && !Database.ColumnExists(Okrug, dateModifyColumn.Name))
                Database.AddColumn(Okrug, dateModifyColumn);

            // In the format string, {0} is the schema, {1} the table and {2} the key column. Here
            // it produces trigger GalnoLin.Okrug_DateModify, which matches rows on OkrugId.
            if (Database.TableExists(Okrug))
                Database.ExecuteNonQuery(string.Format(@"
CREATE TRIGGER {0}.{1}_DateModify
	ON  {0}.{1}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0}.{1} set DateModify=GETDATE() where {2} in (select {2} from inserted)
END
",Okrug.Schema, Okrug.Name, "OkrugId"));
        }
        
        public void Revert()
        {
            if (Database.TableExists(Okrug))
            {
                Database.ExecuteNonQuery(string.Format("drop trigger {0}.{1}_{2}", Okrug.Schema, Okrug.Name, dateModifyColumn.Name));
                // Column removal is guarded separately, so Revert still drops the trigger when the
                // column is already gone.
                if (Database.ColumnExists(Okrug, dateModifyColumn.Name))
                    Database.RemoveColumn(Okrug, dateModifyColumn.Name);
            }
        }
    }
}
