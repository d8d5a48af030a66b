/*
 * Moves two existing abonents to new cVip codes and names and puts them in the group found by the
 * name "Мобильные". It then inserts two more abonents into that group under the parent whose cVip
 * is 08040. Revert deletes the inserted rows and restores the old codes and names of the two moved
 * abonents.
 */
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using Torsalin.Common;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(840)]
    public class v840 : IMigration
    {
        private SchemaQualifiedObjectName Abonent = new SchemaQualifiedObjectName
            {
                Schema = "dbo",
                Name = "_Abonent"
            };

        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление воздушных судов для Тюмени";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            // The parent row is expected to exist. Its id is read as text and copied into idParent
            // of each new row.
            string idParent = Database.ExecuteScalar("select id from _Abonent where cVip ='08040'").ToString();
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database); 
            var groupGost = helper.GetGroup("Мобильные");
            // The WHERE clause matches the old cvip, so after this update the row is found only by
            // 08151, and a second run matches nothing.
            Database.Update(Abonent, new string[] { "cvip", "cName", "nGroupID" }, new string[] { "08151", "Мобильный объект 1(Т)", groupGost.id.ToString() }, "cvip='08068'");
            Database.Update(Abonent, new string[] { "cvip", "cName", "nGroupID" }, new string[] { "08152", "Мобильный объект 2(Т)", groupGost.id.ToString() }, "cvip='08069'");
            // Both new rows carry fixed id strings and use the idParent and group id read above.
            List<Abonent01032012> InsertList = new List<Abonent01032012>(){
                new Abonent01032012{id = "F3(mЫI3ЬЕФ", cVip = "08153", cName="Мобильный объект 3(Т)", idParent = idParent, nGroupID = groupGost.id},
                new Abonent01032012{id = "F3({юc3ЬlТ", cVip = "08154", cName="Мобильный объект 4(Т)", idParent = idParent, nGroupID = groupGost.id}
            };

            Database.Insert(Abonent, InsertList);
        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {
            // The inserted rows are deleted by cvip before the moved ones get their old codes
            // back. Revert sets only cvip and cName, so nGroupID stays as Apply left it.
            Database.Delete(Abonent, "cvip='08153'");
            Database.Delete(Abonent, "cvip='08154'");
            Database.Update(Abonent, new string[] { "cvip", "cName" }, new string[] { "08068", "Воздушное судно 1(Т)" }, "cvip='08151'");
            Database.Update(Abonent, new string[] { "cvip", "cName" }, new string[] { "08069", "Воздушное судно 2(Т)" }, "cvip='08152'");
        }
    }
}
