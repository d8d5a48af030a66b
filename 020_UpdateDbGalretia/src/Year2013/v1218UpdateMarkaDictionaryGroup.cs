/*
 * Migration 1218 reassigns aircraft types in dbo.Marka to groups. Apply runs one batch of UPDATE
 * statements, each setting gruppa for a single id_marka.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1218)]
    public class v1218UpdateMarkaDictionaryGroup : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление групп в справочнике воздушных судов"; }
        }

        public void Apply()
        {
            // Statements are grouped by target gruppa, 2 through 8, and each one touches one
            // id_marka, 20 ids in all; for example, id_marka '30' goes to gruppa '6'. Any id not
            // listed keeps its current gruppa. Running the batch again writes the same values, so
            // a repeat leaves the table unchanged.
            Database.ExecuteNonQuery(
@"UPDATE [dbo].[Marka] SET gruppa = '2' WHERE [id_marka]='21'
UPDATE [dbo].[Marka] SET gruppa = '2' WHERE [id_marka]='10'

UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='9'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='7'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='15'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='16'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='24'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='20'
UPDATE [dbo].[Marka] SET gruppa = '3' WHERE [id_marka]='5'

UPDATE [dbo].[Marka] SET gruppa = '4' WHERE [id_marka]='3'

UPDATE [dbo].[Marka] SET gruppa = '5' WHERE [id_marka]='29'

UPDATE [dbo].[Marka] SET gruppa = '6' WHERE [id_marka]='2'
UPDATE [dbo].[Marka] SET gruppa = '6' WHERE [id_marka]='30'
UPDATE [dbo].[Marka] SET gruppa = '6' WHERE [id_marka]='11'
UPDATE [dbo].[Marka] SET gruppa = '6' WHERE [id_marka]='6'

UPDATE [dbo].[Marka] SET gruppa = '7' WHERE [id_marka]='25'
UPDATE [dbo].[Marka] SET gruppa = '7' WHERE [id_marka]='26'


UPDATE [dbo].[Marka] SET gruppa = '8' WHERE [id_marka]='28'
UPDATE [dbo].[Marka] SET gruppa = '8' WHERE [id_marka]='12'
UPDATE [dbo].[Marka] SET gruppa = '8' WHERE [id_marka]='33'");
        }

        public void Revert()
        {

        }



    }
}
