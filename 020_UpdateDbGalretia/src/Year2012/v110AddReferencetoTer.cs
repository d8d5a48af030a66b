/// <summary>
/// Миграция создана 2012/07/24 03:43:53
/// </summary>
/// <remarks>
/// Изменяет БД YaSender. Добавляет связь с fdrl.Okrug справочнику Ter.
/// </remarks>

namespace UpdateDb.Galretia.Year2012
{
    using Torsalin.Common;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция создана 2012/07/24 03:43:53
    /// </summary>
    /// <remarks>
    /// Изменяет БД YaSender. Добавляет связь с fdrl.Okrug справочнику Ter.
    /// </remarks>
    [ELNOVIK.Migrator.Framework.Migration(110)]
    public class v110AddReferencetoTer : IMigration
    {
        /// <summary>
        /// Провайдер БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Описание миграции
        /// </summary>
        public string Name
        {
            get
            {
                // The text returned by Name. Apply and Revert do not read it.
                return @"Добавление связи справочника dbo.Ter с fdrl.Okrug.";
            }
        }

        /// <summary>
        /// Names the table fdrl.Okrug for three uses in this class: the eight inserts, the target
        /// of the foreign key from Ter, and the delete in Revert. The schema is fixed to fdrl, so
        /// Revert finds the table only while it is still in that schema. Migration 130 transfers
        /// the table to GalnoLin.
        /// </summary>
        private SchemaQualifiedObjectName Okrug = new SchemaQualifiedObjectName { Name = "Okrug", Schema = "fdrl" };

        /// <summary>
        /// Выполнение миграции
        /// </summary>
        public void Apply()
        {
            //создание новых записей в fdrl.Okrug
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "1", "Центральный федеральный округ",
                                    "Центральный", "true",
                                    "D7нR:{1%zu", "2012", "2"
                                });

            // Each insert lists the same seven columns, and every value is passed as a string,
            // including act, year and nSort. The Update calls below write each row's id literal
            // into Ter.OkrugId, and the foreign key checks it. A literal here and its copy below
            // must therefore match character for character.
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "2", "Северо-Западный федеральный округ",
                                    "Северо-Западный",
                                    "true",
                                    "D7нR;E1%мt", "2012", "1"
                                });

            // Rows are inserted in cod order 1, 2, 4, 5, 8, 3, 7, 6, and nSort is set per row
            // rather than following cod. This row, cod 4, gets nSort 5, while cod 2 got nSort 1
            // and cod 1 got nSort 2.
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "4", "Приволжский федеральный округ",
                                    "Приволжский",
                                    "true",
                                    "D7нR;G1%2У", "2012", "5"
                                });
                
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "5", "Уральский федеральный округ",
                                    "Уральский",
                                    "true",
                                    "D7нR<{1%Cт", "2012", "6"
                                });

            // cod 8 gets nSort 4. Taken together, the eight rows use each nSort from 1 to 8
            // exactly once.
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "8", "Северо-Кавказский федеральный округ",
                                    "Северо-Кавказский",
                                    "true",
                                    "D7нR<}1%3Н", "2012", "4"
                                });

            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "3", "Южный федеральный округ",
                                    "Южный",
                                    "true",
                                    "D7нR<w1%xФ", "2012", "3"
                                });
                
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "7", "Дальневосточный федеральный округ",
                                    "Дальневосточный",
                                    "true",
                                    "D7нR<y1%HО", "2012", "8"
                                });

            // This is the last of the eight rows. Every one carries year 2012, which is the only
            // filter Revert uses to delete them, so any other 2012 row in fdrl.Okrug would be
            // deleted with them.
            Database.Insert(Okrug,
                            new[] { "cod", "name", "sokr", "act", "id", "year", "nSort" },
                            new[]
                                {
                                    "6", "Сибирский федеральный округ",
                                    "Сибирский",
                                    "true",
                                    "D7нR=A1%2И", "2012", "7"
                                });

            //добавление поля в ТЕР
            Database.ExecuteNonQuery(@"ALTER TABLE dbo.Ter ADD OkrugId char(10) NULL");

            //заполнение вновь созданного поля в соответствие с данными из tblOkrug
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR:{1%zu" }, @"ter in ('20', '24', '14', '15', '28', '17', '29', '66', '68', '70', '34', '42', '38', '54', '61', '78', '46')");
            // Each Update sets OkrugId for the Ter rows whose ter code is in its list, and this
            // list gets the id of the row inserted with cod 2. Rows whose code is in no list keep
            // the NULL the new column starts with. The nullable column and the foreign key added
            // afterwards both allow that NULL.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR;E1%мt" }, @"ter in ('27', '11', '19', '41', '58', '86', '87', '49', '47')");
            // This list gets the id of the row with cod 4.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR;G1%2У" }, @"ter in ('22', '33', '63', '36', '73', '56', '57', '89', '80', '88', '97', '92', '94', '53')");
            // This list gets the same id as the first list, the row with cod 1. It includes the
            // five-character codes 71100 and 71140, which fit the char(10) column.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR:{1%zu" }, @"ter in ('65', '71', '37', '75', '71100', '71140')");
            // This list gets the id of the row with cod 8.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<}1%3Н" }, @"ter in ('07', '26', '83', '82', '90', '91', '96')");
            // This list also gets the id of the row with cod 1. No list here writes the id of the
            // row with cod 3 or cod 5.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR:{1%zu" }, @"ter in ('12', '03', '18', '60', '85', '79')");
            // This list gets the id of the row with cod 7.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<y1%HО" }, @"ter in ('05', '10', '08', '64', '30', '77', '44', '99', '98')");
            // This list gets the id of the row with cod 6. The fill finishes before the foreign
            // key is added, and every id written here exists in fdrl.Okrug, so the key can be
            // created over the filled column.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR=A1%2И" }, @"ter in ('04', '25', '01', '84', '32', '69', '50', '52', '76', '81', '95', '93')");

            //добавдение внешнего ключа, связывающего ТЕР и ОКРУГ
            Database.AddForeignKey("FK_Ter_OkrugId_Okrug", new SchemaQualifiedObjectName { Name = "Ter" },
                                    new[] { "OkrugId" }, Okrug, new[] { "id" }
                                    );
        }

        /// <summary>
        /// Откат миграции
        /// </summary>
        public void Revert()
        {
            //удаление внешнего ключа
            Database.RemoveConstraint("Ter", "FK_Ter_OkrugId_Okrug");
                
            //удаление колонки в ТЕР
            Database.RemoveColumn("Ter", "OkrugId");

            //удаление записей в fdrl.Okrug
            Database.Delete(Okrug, @"year = 2012");
        }
    }
}
