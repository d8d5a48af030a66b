/*
 * Reworks the dbo.Poroda lookup. It widens por_name to an ANSI string of length 100 and rewrites
 * the name and short name of the rows with por_kod 2, 3, 7, 8, 9 and 10. It then inserts rows with
 * codes 11 to 16, each with act set to 1.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2390)]
    public class V2390CorrecRecforPoroda : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Корректировка справочника Порода";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName poroda = new SchemaQualifiedObjectName { Name = "Poroda", Schema = "dbo" };
            // columnNames feeds the Updates as the pair por_name, por_sokr. columnValues holds the
            // four column names for the Inserts, and every Insert array follows that order: code,
            // name, short name, act.
            string[] columnNames = { "por_name", "por_sokr" };
            string[] columnValues = { "por_kod", "por_name", "por_sokr", "act"};

            // The width change runs before any write, so por_name already has length 100 when the
            // new names are stored.
            Database.ChangeColumn(poroda,"por_name", new ColumnType(DbType.AnsiString, 100), true);
            Database.Update(poroda, columnNames, new[] { "Ель", "Ель" }, "por_kod = 2");
            Database.Update(poroda, columnNames, new[] { "Лиственница", "Листв-ца" }, "por_kod = 3");
            Database.Update(poroda, columnNames, new[] { "Прочие твердолиственные", "Пр.тврд." }, "por_kod = 7");
            Database.Update(poroda, columnNames, new[] { "Кедровый стланик", "Кедр.стл-к" }, "por_kod =  8");
            Database.Update(poroda, columnNames, new[] { "Прочие, не определить породу", "Прочие" }, "por_kod =  9");
            Database.Update(poroda, columnNames, new[] { "Отсутствие древесного яруса", "ОДЯ" }, "por_kod =  10");
            // Values are passed as strings, code and act included. These Inserts do not check for
            // existing rows first.
            Database.Insert(poroda, columnValues, new[] { "11", "Дуб", "Дуб", "1" });
            Database.Insert(poroda, columnValues, new[] { "12", "Бук", "Бук", "1" });
            Database.Insert(poroda, columnValues, new[] { "13", "Пихта", "Пихта", "1" });
            Database.Insert(poroda, columnValues, new[] { "14", "Ясень", "Ясень", "1" });
            Database.Insert(poroda, columnValues, new[] { "15", "Липа", "Липа", "1" });
            Database.Insert(poroda, columnValues, new[] { "16", "Клен", "Клен", "1" });
        }

        public void Revert()
        {
        }
    }
}
