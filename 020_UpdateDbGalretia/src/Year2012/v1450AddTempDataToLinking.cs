/*
 * Registers dbo.TempData in _MessageType with lShowInQueue set to 1. It also attaches two extended
 * properties to the table, TableType and Caption. Revert deletes the registration by cTable and
 * drops both properties.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1450)]
    public class v1450AddTempDataToLinking : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Включение временных данных в систему связи"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery("INSERT INTO [_MessageType] ([cName],[cTable],[lShowInQueue]) VALUES ('Временные данные','TempData',1)");

            // sp_addextendedproperty fails if the property already exists on the table, so each
            // property is added once here and dropped in Revert.
            Database.ExecuteNonQuery(
@"EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'TempData'");

            Database.ExecuteNonQuery(
@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Временные данные' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'TempData'");
        }

        public void Revert()
        {
            // The delete matches on cTable, so it removes every TempData row in _MessageType, not
            // just the one Apply inserted.
            Database.ExecuteNonQuery("delete from _MessageType where cTable='TempData' ");
            Database.ExecuteNonQuery(@"EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'TempData'");
            Database.ExecuteNonQuery(@"EXEC sys.sp_dropextendedproperty @name=N'Caption' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'TempData'");
        }
    }
}
