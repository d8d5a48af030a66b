/*
 * Adds default constraints of 0 to FlightTime and Price in Yasen.VSCostByType, then changes those
 * columns to int and currency with the trailing flag false. Revert repeats both column changes
 * with the flag true and leaves the default constraints in place.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1157)]
    public class v1157ModifyVsCostByType : IMigration
    {
        /// <summary>
        /// Every column change in this class uses this schema-qualified name.
        /// </summary>
        private readonly SchemaQualifiedObjectName vscost = new SchemaQualifiedObjectName() { Name = "VSCostByType", Schema = "Yasen" };

        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Модификация справочника стоимости летного часа"; }
        }

        public void Apply()
        {
            // The script holds one ALTER TABLE per column, and each adds a named default of 0.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.VSCostByType ADD CONSTRAINT DF_VSCostByType_FlightTime DEFAULT 0 FOR FlightTime
GO
ALTER TABLE Yasen.VSCostByType ADD CONSTRAINT DF_VSCostByType_Price DEFAULT 0 FOR Price
GO
");

            Database.ChangeColumn(vscost, "FlightTime", ColumnType.Int32(), false);
            Database.ChangeColumn(vscost, "Price", new ColumnType(DbType.Currency), false);
        }

        public void Revert()
        {
            Database.ChangeColumn(vscost, "FlightTime", ColumnType.Int32(), true);
            Database.ChangeColumn(vscost, "Price", new ColumnType(DbType.Currency), true);
        }

        #endregion
    }
}
