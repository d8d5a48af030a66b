/*
 * Adjusts the 2015 ALO and leshoz reference rows. It renames ALO codes 340000–340003 to
 * 230000–230003, renames ALO 340004, and recreates an ALO with code 340000 under a fresh mapped
 * Guid. Finally it changes Prinad from 13 to 1 for leshozes of territories with ter = 01. The
 * renames run first, so the 340000 removed and recreated later is no longer the renamed row.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2720)]
    public class V2720FillALOLeshozForBarnaul : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Корректировка справочников авиаотделений и лесничеств Алтайского края"; } }

        /// <summary>
        /// Target table shared by every Update, Delete and Insert call below.
        /// </summary>
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName
        {
            Name = "ALO",
            Schema = "dbo"
        };
        
        public void Apply()
        {
            // The single column changed by the four code renames.
            string[] aloBzoColumn = new string[] {"alo_bzo"};

            // переименовываем записи авиаотделений с кодом bzo 340000-340003 в 230000-230003
            if (Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '340000' and year = 2015")) != 0 
                && Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '230000' and year = 2015")) == 0)
                Database.Update(alo, aloBzoColumn, new string[] { "230000" }, String.Format("alo_bzo = '340000' and year = 2015"));

            // Each rename runs only if the source code exists and the target code is still free.
            // After a successful run the source code is gone, so a rerun skips it, and if both
            // codes exist nothing is changed.
            if (Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '340001' and year = 2015")) != 0 
                && Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '230001' and year = 2015")) == 0)
                Database.Update(alo, aloBzoColumn, new string[] { "230001" }, String.Format("alo_bzo = '340001' and year = 2015"));

            if (Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '340002' and year = 2015")) != 0 
                && Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '230002' and year = 2015")) == 0)
                Database.Update(alo, aloBzoColumn, new string[] { "230002" }, String.Format("alo_bzo = '340002' and year = 2015"));

            if (Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '340003' and year = 2015")) != 0 
                && Convert.ToInt32(Database.ExecuteScalar("select count(*) from ALO where alo_bzo = '230003' and year = 2015")) == 0)
                Database.Update(alo, aloBzoColumn, new string[] { "230003" }, String.Format("alo_bzo = '340003' and year = 2015"));  
            
            // обновление имени и сокращения авиаотделения c кодом bzo 340004
            string[] aloNameColumns = new string[] {"alo_name", "alo_sokr"};

            // The order must match the value array of the Insert below: alo_bzo, alo_name,
            // alo_sokr, alo_loc, AloId, Year, TerId.
            string[] aloAllNameColumns = new string[] {"alo_bzo", "alo_name", "alo_sokr", "alo_loc", "AloId", "Year", "TerId"};

            // Unconditional. If no 2015 row has code 340004, the update touches nothing.
            Database.Update(alo, aloNameColumns, new string[] {"Павловская авиаточка", "Павловская а/т"}, String.Format("alo_bzo = '340004' and year = 2015"));

            // пересоздание авиаотделения с кодом bzo 340000 для Алтайского края
            if (Convert.ToInt32(Database.ExecuteScalar("SELECT * from Ter where ter = 01 and year = 2015 order by year desc")) != 0)
            {
                //удаление старого БЗО
                if (Convert.ToInt32(Database.ExecuteNonQuery("select * from ALO where alo_bzo = '340000' and year = 2015")) != 0)
                    Database.Delete(alo, String.Format("alo_bzo = '340000' and year = 2015"));

                //добавление нового авиаотделения
                Guid ecmGuidPriravoAloAltayId = PriravoDictionaryHelper.GetGuidForYearAndTer(new Guid("54BFA3CD-D785-4F94-8077-864BDECAE7AD"), 2015, null);
                // Counting by the mapped id means the Insert runs at most once per id across runs.
                int cnt = (int)Database.ExecuteScalar(String.Format("select count(*) from dbo.Alo where AloId = '{0}'", ecmGuidPriravoAloAltayId.ToString()));

                if (!(cnt > 0))
                {
                    // Values are positional strings. Year is passed as "2015", and the name keeps
                    // its embedded quotes escaped.
                    Database.Insert(alo, aloAllNameColumns, new string[] { "340000", "ООО спец. пред.\"Авиалесоохрана \"Алтай\"", "Авиалесоохрана Алтай", "г.Барнаул", ecmGuidPriravoAloAltayId.ToString(), "2015", "0C042BFF-AC92-4DA4-A640-68E9921A9FD9" });
                }
            }

            // обновление открытости для Алтайского края (терId: 0C042BFF-AC92-4DA4-A640-68E9921A9FD9)
            Database.ExecuteNonQuery(@"update Leshoz set Prinad = 1 where TerId in (select TerId from ter where ter = 01) and prinad = 13 and year = 2015");
        }

        /// <summary>
        /// Empty, so reverting keeps the renamed and recreated rows.
        /// </summary>
        public void Revert() { }
    }
}
