/*
 * Adds two nullable columns to dbo.VS, FlightTime as a 32-bit integer and Price as a currency
 * type, and removes them on revert. Apply and Revert both check that the table exists first, then
 * test each column on its own. A rerun after a partial run therefore touches only the column still
 * missing or present. If the table is absent, neither method does anything.
 */
using System.Data;

using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2850)]
    public class V2850VSAddColumns : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление колонок \"FlightTime\",\"Price\" в таблицу \"Воздушные судна (dbo.VS)\"";
            }
        }

        private const string fligthTime = "FlightTime";
        private const string price = "Price";
        
        readonly SchemaQualifiedObjectName vs =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "VS" };

        public void Apply()
        {
            if (Database.TableExists(vs))
            {
                if(!Database.ColumnExists(vs, fligthTime))
                    Database.AddColumn(vs, new Column(fligthTime, ColumnType.Int32(), ColumnProperty.Null, null));
                if (!Database.ColumnExists(vs, price))
                    Database.AddColumn(vs, new Column(price, new ColumnType(DbType.Currency), ColumnProperty.Null, null));
            }
        }

        public void Revert()
        {
            if (Database.TableExists(vs))
            {
                if (Database.ColumnExists(vs, fligthTime))
                    Database.RemoveColumn(vs, fligthTime);
                if (Database.ColumnExists(vs, price))
                    Database.RemoveColumn(vs, price);
            }
        }

        #endregion
    }
}
