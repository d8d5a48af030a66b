/*
 * Adds two rows to _AbonentRouting, built as model objects through the yasen alias. Revert removes
 * them by the cMyMaskVip value they share.
 */
using ELNOVIK.Migrator.Framework;
using yasen = UpdateDb.Galretia.Year2012.Model;
using System.Xml.Serialization;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(980)]
    public class v980 : IMigration
    {     
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Добавление маршрутизации для ДВФО и изменение типа справчоников Типов людей и техники";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // Both entries have cMyMaskVip 99005 and lRetranslate set. They differ in cMaskVip,
            // cRetranslateVip and nOrder (99510 and 99520).
            yasen.AbonentRouting01032012[] ar = new yasen.AbonentRouting01032012[] {
                new yasen.AbonentRouting01032012(){
                    cMyMaskVip="99005", cMaskVip="13???", cRetranslateVip="13001", lRetranslate=true, nOrder=99510},
                new yasen.AbonentRouting01032012(){
                    cMyMaskVip="99005", cMaskVip="18???", cRetranslateVip="18122", lRetranslate=true, nOrder=99520}
            };

            Database.Insert("_AbonentRouting", ar);
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
           
            // The filter matches every row with cMyMaskVip 99005, so it deletes any such row, not
            // only the two that Apply added.
            Database.Delete("_AbonentRouting", "cMyMaskVip='99005'");
        }
    }
}
