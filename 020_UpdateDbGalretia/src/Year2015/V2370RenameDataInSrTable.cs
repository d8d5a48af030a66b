/*
 * Sets new sr_sokr abbreviations on two dbo.Sr rows, each picked by its exact sr_name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2370)]
    public class V2370RenameDataInSrTable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Переименование новых записей в таблице Sr";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName sr = new SchemaQualifiedObjectName { Name = "Sr", Schema = "dbo" };
            string[] colName = { "sr_sokr" };

            // Update writes the value array into the colName columns where the condition holds. A
            // name that matches no row changes nothing, and a name that matches several rows
            // changes each of them.
            Database.Update(sr, colName, new[] {"НПР"},
                "sr_name = 'Напорно-всасывающие и напорные пожарные рукава'");
            Database.Update(sr, colName, new[] { "ПиТС" },
                "sr_name = 'Пожарные и торфяные стволы'");
        }

        public void Revert()
        {
        }
    }
}
