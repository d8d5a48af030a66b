/*
 * Adds a nullable numeric(3,0) MarkaCode column to dbo.Marka and fills it from each row's own
 * id_marka. It then redefines the column through ChangeColumn and moves the row with code 28 to
 * gruppa 6.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using System.Data;

    /// <summary>
    /// Добавление поля Code в таблицу Mark и его заполнение
    /// </summary>
    [Migration(70)]
    public class v70ModifyTableMark : IMigration
    {
        static private SchemaQualifiedObjectName marka = new SchemaQualifiedObjectName { Name = "Marka", Schema = "dbo" };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление поля Code в таблицу Mark и его заполнение"; }
        }

        public void Apply()
        {
            var columnType = new ColumnType(DbType.VarNumeric, 3, 0);
            var column = new Column("MarkaCode", columnType, ColumnProperty.Null);
            Database.AddColumn(marka, column);

            // The subquery matches each row to itself, so MarkaCode simply copies id_marka. A
            // value above 999 would overflow numeric(3,0) and make the update fail.
            string queryString = string.Format("update dbo.Marka set MarkaCode = (select id_marka from dbo.Marka M where M.id_marka = dbo.Marka.id_marka)"); 
            Database.ExecuteNonQuery(queryString);

            Database.ChangeColumn(marka, "MarkaCode", columnType, true);

            Database.ExecuteNonQuery("UPDATE dbo.Marka SET gruppa = '6' where MarkaCode ='28'");
        }

        public void Revert()
        {
            // The gruppa reset must run before the column is dropped, because its where clause
            // uses MarkaCode to find the row.
            Database.ExecuteNonQuery("UPDATE dbo.Marka SET gruppa = '1' where MarkaCode ='28'");
            Database.RemoveColumn(marka, "MarkaCode");
        }

        #endregion
    }
}
