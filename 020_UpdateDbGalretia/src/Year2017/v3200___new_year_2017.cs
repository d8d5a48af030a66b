/*
 * Sets the SystemCurrentYear setting of the CoordinateFormatInfo subsystem in Common.Adjustment to
 * 2017. If no such row exists, nothing changes, and Revert leaves the value in place.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Установка 2017 года по умолчанию
    /// </summary>
    [Migration(3200)]
    public class v3200___new_year_2017:IMigration
    {
        public void Apply()
        {
            
            // The value is written as the string '2017', not as a number.
            string query = @" UPDATE Common.Adjustment 
	                    SET Common.Adjustment.Value = '2017'
	                    WHERE Common.Adjustment.SubSystem ='CoordinateFormatInfo' AND 
				                    Common.Adjustment.KeyName = 'SystemCurrentYear'";
            Database.ExecuteNonQuery(query);
        }

        public void Revert()
        {
        }

        public string Name
        {
            get { return "Установка 2017 года по умолчанию"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
