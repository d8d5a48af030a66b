/*
 * Adds a RNK row for Syktyvkar (rn_kod 87401000000) to the Komi Republic, only if no row with that
 * code exists. The RnkId comes from PriravoDictionaryHelper.GetGuidForCodeOkatoAndTer for the Komi
 * TerId and that code.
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
    [Migration(2730)]
    public class V2730AddRnkForKomi : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление района для Республики Коми"; } }
        public void Apply()
        {
            // 87 - код ОКАТО Р.Коми до 2010 включительно, Сыктывкарский район - 401 (до 2010)
            if (Convert.ToInt32(Database.ExecuteScalar("SELECT COUNT(*) from RNK where rn_kod = 87401000000")) == 0)
            {
                // Positional with the value array below: rn_kod, rn_name, act "1", TerCode "87",
                // RnkId and oktmo "87701000".
                string[] RnkColumn = new string[] {"rn_kod", "rn_name", "act", "TerCode", "RnkId", "oktmo" };
                // TerId Республики Коми
                Guid RkomTerId = new Guid("953058D4-F4A9-4EC5-B4CA-89993C77BF8F");
                // получаем RnkId для терИд Коми и кода окато района
                Guid SikRnkId = PriravoDictionaryHelper.GetGuidForCodeOkatoAndTer(RkomTerId, "87401000000");
                // An empty Guid from the helper skips the insert, leaving RNK unchanged.
                if (SikRnkId != Guid.Empty)
                    Database.Insert("RNK", RnkColumn, new string[] { "87401000000", "Сыктывкар", "1", "87", SikRnkId.ToString(), "87701000"});
            }
        }

        /// <summary>
        /// Empty, so the added row stays.
        /// </summary>
        public void Revert() { }
    }
}
