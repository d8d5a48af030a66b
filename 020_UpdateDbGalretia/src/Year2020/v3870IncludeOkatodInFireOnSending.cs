/*
 * Apply removes the TableType extended property from the Okatok table, and Revert adds it back
 * with the value 'G'. Each call is guarded so it runs only when needed.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_16 - 19.10.2020
    /// Настройка системы связи для передачи пожара с населенным пунктом
    /// </summary>
    [Migration(3870)]
    public class v3870IncludeOkatodInFireOnSending : IMigration
    {
        #region Implementation of IMigration
        public string Name
        {
            get { return "Настройка системы связи для передачи пожара с населенным пунктом"; }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // Checking minor_id = 0 counts only a property on the table itself, not one on a
            // column. The EXISTS guard keeps sp_dropextendedproperty from running where the
            // property is absent.
            Database.ExecuteNonQuery(@"
            IF EXISTS (SELECT NULL FROM SYS.EXTENDED_PROPERTIES WHERE [major_id] = OBJECT_ID('Okatok') AND [name] = N'TableType' AND [minor_id] = 0)
            BEGIN
                EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Okatok'
            END
            ");
        }

        public void Revert()
        {
            // Always writes 'G', whatever value the property held before Apply removed it.
            Database.ExecuteNonQuery(@"
            IF NOT EXISTS (SELECT NULL FROM SYS.EXTENDED_PROPERTIES WHERE [major_id] = OBJECT_ID('Okatok') AND [name] = N'TableType' AND [minor_id] = 0)
            BEGIN
                EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Okatok'
            END
            ");
        }
        #endregion
    }
}
