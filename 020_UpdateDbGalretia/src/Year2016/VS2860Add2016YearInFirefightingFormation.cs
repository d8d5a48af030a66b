/*
 * Copies every firefighting formation of 2015 in Yasen.FirefightingFormation into a 2016 row with
 * a new id, keeping Code, Name and ShortName. The new id comes from
 * PriravoDictionaryHelper.GetGuidForYearAndTer, called with the old id and the year 2016. A row is
 * inserted only when no row with that id is present, so a formation whose new id already exists is
 * skipped on a rerun. Revert deletes every row of year 2016, including rows this migration did not
 * create.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Model;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2860)]
    public class VS2860Add2016YearInFirefightingFormation : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление 2016 года, в таблице \"Лесопожарные формирования (Yasen.FirefightingFormation)\"";
            }
        }
        private readonly SchemaQualifiedObjectName fffTbl =
            new SchemaQualifiedObjectName { Schema = "Yasen", Name = "FirefightingFormation" };

        public void Apply()
        {
            if (Database.TableExists(fffTbl))
            {
                var list = Database.ExecuteObjects(typeof(FireFightingFormation), "select * from yasen.FireFightingFormation where year = 2015");

                SchemaQualifiedObjectName fffTbl =
                    new SchemaQualifiedObjectName { Name = "FireFightingFormation", Schema = "Yasen" };

                foreach (FireFightingFormation ffr in list)
                {
                    Guid id =
                        Helpers.PriravoDictionaryHelper.GetGuidForYearAndTer(ffr.FireFightingFormationId,
                                                                             2016, "");

                    // count(*) with no GROUP BY always returns exactly one row, so the cast gets a
                    // value. num is the number of rows that already carry the new id, and any
                    // positive count skips the formation.
                    int num = (int) Database.ExecuteScalar(String.Format(
                        "select top 1 count(*) from Yasen.FireFightingFormation where FireFightingFormationId = '{0}'",
                        id.ToString()));

                    if (num > 0)
                    {
                        continue;
                    }

                    // Code is converted with ToString and Year is written as the literal "2016";
                    // no other column of the table is set here.
                    Database.Insert(fffTbl,
                                    new[]
                                        {
                                            "FireFightingFormationId", "Code", "Name", "ShortName", "Year"
                                        },
                                    new[] { id.ToString(), ffr.Code.ToString(), ffr.Name, ffr.ShortName, "2016" });
                }
            }
        }

        public void Revert()
        {
            if (Database.TableExists(fffTbl))
            {
                Database.Delete(fffTbl,
                                        "year = 2016");
            }
        }

        #endregion
    }
}
