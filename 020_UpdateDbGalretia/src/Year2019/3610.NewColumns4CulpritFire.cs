/*
 * Adds three nullable columns to Yasen.CulpritFire and removes them on Revert. Two are
 * DbType.VarNumeric with arguments 12 and 2, and one is NVarchar(250). Each add and each removal
 * first checks whether the column exists, so a run that stopped partway can be repeated.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    [Migration(3610)]
    public class NewColumns4CulpritFire : IMigration
    {
        /// <summary>
        /// These constants give Apply, Revert and the existence checks the same column names, so
        /// the three stay in step.
        /// </summary>
        private const string c_AdminResponsibilityRecoveryOfDamages = "AdminResponsibilityRecoveryOfDamages";
        private const string c_AdminResponsibilityPaymentOfDamages = "AdminResponsibilityPaymentOfDamages";
        private const string c_AdminResponsibilityAboutCulprit = "AdminResponsibilityAboutCulprit";

        public void Apply()
        {
            // The columns are nullable, so existing rows need no default value.
            if (!Database.ColumnExists(culpritFire, c_AdminResponsibilityRecoveryOfDamages)) Database.AddColumn(culpritFire, new Column(c_AdminResponsibilityRecoveryOfDamages, new ColumnType(DbType.VarNumeric, 12, 2), ColumnProperty.Null));
            if (!Database.ColumnExists(culpritFire, c_AdminResponsibilityPaymentOfDamages)) Database.AddColumn(culpritFire, new Column(c_AdminResponsibilityPaymentOfDamages, new ColumnType(DbType.VarNumeric, 12, 2), ColumnProperty.Null));
            if (!Database.ColumnExists(culpritFire, c_AdminResponsibilityAboutCulprit)) Database.AddColumn(culpritFire, new Column(c_AdminResponsibilityAboutCulprit, ColumnType.NVarchar(250), ColumnProperty.Null));
        }

        public void Revert()
        {
            // Removing a column also discards any data stored in it since Apply.
            if (Database.ColumnExists(culpritFire, c_AdminResponsibilityRecoveryOfDamages)) Database.RemoveColumn(culpritFire, c_AdminResponsibilityRecoveryOfDamages);
            if (Database.ColumnExists(culpritFire, c_AdminResponsibilityPaymentOfDamages)) Database.RemoveColumn(culpritFire, c_AdminResponsibilityPaymentOfDamages);
            if (Database.ColumnExists(culpritFire, c_AdminResponsibilityAboutCulprit)) Database.RemoveColumn(culpritFire, c_AdminResponsibilityAboutCulprit);
        }

        public string Name
        {
            get
            {
                return "Добавление новых колонок в таблицу \"Виновник пожара (CulpritFire)\"";
            }
        }

        readonly SchemaQualifiedObjectName culpritFire = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "CulpritFire" };

        public ITransformationProvider Database { get; set; }
    }
}
