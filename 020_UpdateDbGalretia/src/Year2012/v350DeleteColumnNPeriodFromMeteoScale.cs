/*
 * Removes the nPeriod column from MeteoScale when it is present. Revert adds it back as an Int32
 * column when it is missing. Both checks let either step run again without failing.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(350)]
    public class v350DeleteColumnNPeriodFromMeteoScale : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление колонки nPeriod из таблицы MeteoScale"; }
        }

        public void Apply()
        {
            if (Database.ColumnExists("MeteoScale", "nPeriod"))
                Database.RemoveColumn("MeteoScale", "nPeriod");
        }

        public void Revert()
        {
            // Only the column definition comes back, so rows get no earlier nPeriod values.
            if (!Database.ColumnExists("MeteoScale", "nPeriod"))
                Database.AddColumn("MeteoScale", new Column("nPeriod", new ColumnType(DbType.Int32)));
        }
    }
}
