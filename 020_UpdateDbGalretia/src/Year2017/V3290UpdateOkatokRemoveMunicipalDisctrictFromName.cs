/*
 * Strips parenthesised district suffixes ending in "р-он)" from settlement names in dbo.Okatok.
 * Apply loads every row as an Okatok object, removes each regex match from the name and trims
 * trailing whitespace. It then writes back only the rows that had a match, one Update per row
 * keyed by OkatokId. Revert does nothing.
 */
using System.Text.RegularExpressions;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Model;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3290)]
    public class V3290UpdateOkatokRemoveMunicipalDisctrictFromName : IMigration
    {
        private readonly SchemaQualifiedObjectName okatokTable = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление НП удаление названия района из названия НП"; }
        }

        public void Apply()
        {
            if(Database.TableExists(okatokTable))
            {
                var okatoks = Database.ExecuteObjects(typeof(Okatok), "select * from dbo.Okatok o ");
                var tableName = new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };

                // Matches "(", one or more characters other than ")", then "р-он)". For example,
                // "A (B р-он)" becomes "A " after the Replace and "A" after TrimEnd.
                var regex = new Regex(@"(\([^\)]+р-он\))");
                foreach(Okatok okatok in okatoks)
                {
                    var ms = regex.Matches(okatok.Name);
                    if(ms.Count > 0)
                    {
                        foreach(var m in ms)
                        {
                            var removeStr = m.ToString();
                            okatok.Name = okatok.Name.Replace(removeStr, "");
                        }

                        okatok.Name = okatok.Name.TrimEnd();

                        // Only Name is written. The row id is placed into the where-clause as a
                        // quoted literal.
                        Database.Update(tableName, new[] {"Name"}, new[] {okatok.Name}, string.Format(" OkatokId='{0}'", okatok.OkatokId));
                    }
                } 
            }
        }

        public void Revert()
        {
        }
    }
}
