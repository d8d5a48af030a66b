/*
 * Deactivates fire causes with pr_kod 7, 8 and 9 in dbo.Prich by setting act to 0, and adds causes
 * 13 and 14. Both helpers take the table name so Apply builds it once.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2740)]
    public class V2740UpdateFireCausesRegional : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление и изменение существующих причин пожаров"; } }

        public void Apply()
        {
            var tablePrich = new SchemaQualifiedObjectName() { Schema = "dbo", Name = "Prich" };
            // Codes 7–9 are switched off rather than deleted, so rows that reference them keep
            // valid codes.
            SetActivity(tablePrich, 7, 0);
            SetActivity(tablePrich, 8, 0);
            SetActivity(tablePrich, 9, 0);
            InsertNew(tablePrich, 13, "От линейных объектов (линии электропередач, железных и автомобильных дорог, трубопроводов и иных линейных объектов", "линейные объекты");
            InsertNew(tablePrich, 14, "От проведения профилактического контролируемого выжигания лесных горючих материалов", "профвыжигание");
        }

        /// <summary>
        /// Inserts pr_kod, pr_name and pr_sokr with no existence check. Each call adds a row,
        /// including on a rerun.
        /// </summary>
        int InsertNew(SchemaQualifiedObjectName table, int id, string name, string sokr)
        {
            return Database.Insert(table, new string[] { "pr_kod", "pr_name", "pr_sokr" }, new string[] { id.ToString(), name, sokr });
        }

        /// <summary>
        /// Updates act only when the value returned by running the select is nonzero. Otherwise it
        /// returns 0 without touching the table. Apply ignores the returned count.
        /// </summary>
        int SetActivity(SchemaQualifiedObjectName table, int id, int activity)
        {
            if (Convert.ToInt32(Database.ExecuteNonQuery("select * from dbo.Prich where pr_kod = " + id.ToString())) != 0)
                return Database.Update(table, new string[] { "act" }, new string[] { activity.ToString() }, "pr_kod =  " + id.ToString());
            else
                return 0;
        }

        /// <summary>
        /// Empty, so deactivations and new causes stay.
        /// </summary>
        public void Revert() { }

    }

}
