/*
 * Adds a Leaseholder table and a nullable LeaseholderId column on Fires, joined by a foreign key.
 * Revert removes them in reverse order. No existence checks are made, so Apply expects that
 * neither the table nor the column is present yet.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(80)]
    public class v80CreateTableLeaseholder : IMigration
    {
        /// <summary>
        /// Static names shared by Apply and Revert.
        /// </summary>
        static private SchemaQualifiedObjectName leaseholder = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leaseholder" };
        static private SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Fires" };

        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление справочника арендаторов Leaseholder";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            ColumnType leaseholderIdType = new ColumnType(DbType.Guid);
            ColumnType nameType = new ColumnType(DbType.String, 500);
            ColumnType isActiveType = new ColumnType(DbType.Boolean);


            // Nullable, so the rows already in Fires stay valid with no leaseholder after the
            // column is added.
            Column idLeaseholderCol = new Column("LeaseholderId", leaseholderIdType, ColumnProperty.Null, null);

            Column[] leaseholderCols =  new Column[]
                {
                    new Column("LeaseholderId", leaseholderIdType, ColumnProperty.PrimaryKeyWithIdentity),
                    new Column("Name", nameType, ColumnProperty.NotNull),
                    new Column("IsActive", isActiveType, ColumnProperty.NotNull)
                };

            // Both the table and the column must exist before the key that joins them, so these
            // two calls come before AddForeignKey.
            Database.AddTable(leaseholder, leaseholderCols);
            Database.AddColumn(fires, idLeaseholderCol);

            // fk на leaseholder
            Database.AddForeignKey("FK_Fires_Leaseholder", fires, "LeaseholderId", leaseholder, "LeaseholderId");
                
          
        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {
            // The constraint goes first because the column and the table it ties together cannot
            // be removed while it still references them.
            Database.RemoveConstraint(fires, "FK_Fires_Leaseholder");
            Database.RemoveColumn(fires, "LeaseholderId");
            Database.RemoveTable(leaseholder);
        }
    }
}
