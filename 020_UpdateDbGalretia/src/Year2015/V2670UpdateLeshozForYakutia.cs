/*
 * Only when the Yakutia territory row exists, adds six 2015 leshoz rows with codes 07220–07225 and
 * moves fifteen district code pairs from older codes (07207, 07209, 07215, 07219) onto the new
 * ones. Each seed LeshozId is first passed through PriravoDictionaryHelper.GetGuidForYearAndTer.
 * Seeds that match an existing id or code are dropped before the insert, so a second run adds no
 * leshoz rows. A second run also finds no rows under the old 2015 codes, so the remap changes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// 2670V_UpdateLeshozForYakutia
    /// </summary>
    [Migration(2670)]
    public class V2670UpdateLeshozForYakutia : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Обновление лесничеств Якутии"; } }
        public void Apply()
        {
            // The rest of Apply runs only when this lookup returns a non-null value, that is, when
            // the fixed TerId is present in dbo.Ter.
            object findIdTerYakutia = Database.ExecuteScalar("select TerId from dbo.Ter where TerId = '0C042BFF-D61C-464F-8A43-5B859E77BE26'");
            if (findIdTerYakutia != null)
            {
                // Seed rows. Their LeshozId values are replaced in the loop below before any
                // comparison or insert.
                List<Leshoz26052015> leshozes = new List<Leshoz26052015>()
                {
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07220", cod_lesvo = "00", name_lesh = "Колымское", LeshozId = "C042153C-A3E9-4BDA-AE78-736763A0143C", DateModify=DateTime.Now},
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07221", cod_lesvo = "00", name_lesh = "Чурапчинское", LeshozId = "DE336FB1-E61B-4B57-9C81-313E49700DA7", DateModify=DateTime.Now},
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07222", cod_lesvo = "00", name_lesh = "Таттинское", LeshozId = "74B4E15A-5513-4912-862F-FAB19E17EC94", DateModify=DateTime.Now},
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07223", cod_lesvo = "00", name_lesh = "Верхоянское", LeshozId = "52459E21-8AB6-48A0-8F73-9DCFC1A67DED", DateModify=DateTime.Now},
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07224", cod_lesvo = "00", name_lesh = "Сангарское", LeshozId = "8FD88B4E-B82C-492F-8D5A-9C995F69A6E6", DateModify=DateTime.Now},
                    new Leshoz26052015() { Year = 2015, TerId = "0C042BFF-D61C-464F-8A43-5B859E77BE26", Prinad="1", cod_leshoz = "07225", cod_lesvo = "00", name_lesh = "Намское", LeshozId = "D66BA4A4-5D0B-40AC-B4F4-583105FD409C", DateModify=DateTime.Now}
                };

                // Matches are collected here and removed after the loop, because removing from
                // leshozes while indexing with q would skip the next item.
                List<Leshoz26052015> leshozRemove = new List<Leshoz26052015>();

                for (int q = 0; q < leshozes.Count; q++)
                {
                    Leshoz26052015 item = leshozes[q];
                    Guid s = new Guid(item.LeshozId);
                    // The mapped Guid replaces the literal id, so both the existence check and the
                    // insert use the mapped value.
                    item.LeshozId = PriravoDictionaryHelper.GetGuidForYearAndTer(s, 2015, null).ToString();
                    // The row counts as existing if its mapped id is present in any year, or if
                    // any 2015 row with cod_lesvo '00' has a cod_leshoz containing the code. LIKE
                    // '%07220%' matches the code anywhere in the string. The (int) cast relies on
                    // count(*) returning int.
                    int cnt = (int)Database.ExecuteScalar(String.Format("select top 1 count(*) from dbo.Leshoz where LeshozId = '{0}'or (cod_leshoz like '%{1}%' and cod_lesvo = '{2}' and year = {3})", item.LeshozId.ToString(), item.cod_leshoz, item.cod_lesvo, item.Year));
                    if (cnt > 0)
                        leshozRemove.Add(item);
                }

                leshozRemove.ForEach(o => leshozes.Remove(o));

                // Inserts only the seeds that survived the check.
                Database.Insert("Leshoz", leshozes);

                string[] columnCode = new string[] { "cod_leshoz", "cod_lesvo" };

                // Parallel to codeFinishIdLeshoz: entry i gives the old pair and entry i of the
                // other list gives its replacement. For example, rows with 07207/05 become
                // 07220/02.
                List<string[]> codeStartIdLeshoz = new List<string[]>()
                {
                    new string[] {"07207", "05"}, 
                    new string[] {"07207", "06"}, 
                    new string[] {"07207", "04"}, 
                    new string[] {"07209", "07"}, 
                    new string[] {"07209", "03"}, 
                    new string[] {"07209", "05"}, 
                    new string[] {"07209", "01"}, 
                    new string[] {"07215", "01"}, 
                    new string[] {"07215", "02"}, 
                    new string[] {"07215", "03"}, 
                    new string[] {"07215", "07"}, 
                    new string[] {"07215", "05"}, 
                    new string[] {"07215", "04"}, 
                    new string[] {"07219", "04"}, 
                    new string[] {"07219", "05"}
                };
                List<string[]> codeFinishIdLeshoz = new List<string[]>()
                {
                    new string[] {"07220", "02"}, 
                    new string[] {"07220", "03"}, 
                    new string[] {"07220", "01"}, 
                    new string[] {"07221", "02"}, 
                    new string[] {"07221", "01"}, 
                    new string[] {"07222", "02"}, 
                    new string[] {"07222", "01"}, 
                    new string[] {"07223", "01"}, 
                    new string[] {"07223", "02"}, 
                    new string[] {"07223", "03"}, 
                    new string[] {"07223", "04"}, 
                    new string[] {"07224", "02"}, 
                    new string[] {"07224", "01"}, 
                    new string[] {"07225", "01"}, 
                    new string[] {"07225", "02"}
                };

                // The bound 15 is fixed. Both lists must keep at least 15 entries, and entries
                // past index 14 are ignored.
                for (int i = 0; i < 15; i++)
                {
                    // Both columns are rewritten together, and only in 2015 rows, so rows of other
                    // years keep their old codes.
                    Database.Update("Leshoz", columnCode, new string[] { codeFinishIdLeshoz[i][0], codeFinishIdLeshoz[i][1] }, String.Format("cod_leshoz = '{0}' and cod_lesvo = '{1}' and year = 2015", codeStartIdLeshoz [i][0], codeStartIdLeshoz [i][1]));
                }
            }
        }

        /// <summary>
        /// Empty, so inserted rows and remapped codes stay after a revert.
        /// </summary>
        public void Revert() { }
    }
}
