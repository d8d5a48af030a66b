using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(950)]
    public class v950 : IMigration
    {     
        /// <summary>
        /// Revert is empty, so ChangedFields stays after a rollback.
        /// </summary>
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
                return @"Добавление ChangedFields в таблицу _QueueChannel";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // The check makes Apply safe to repeat. The table is named without a schema, so the
            // provider's default schema is used.
            if(!Database.ColumnExists("_QueueChannel", "ChangedFields"))
                Database.AddColumn("_QueueChannel", new Column("ChangedFields", new ColumnType(DbType.Xml), ColumnProperty.Null));
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {      
        }
    }
}
