/*
 * Reassigns a base code in the ALO table. Apply adds the 320000 row when it is absent. It then
 * renames 170607 to 320001, or, if 320001 already exists, deletes any remaining 170607 row. Revert
 * removes 320000 and renames 320001 back to 170607.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1160)]
    public class v1160UpdateALOForEAO : IMigration
    {
        /// <summary>
        /// Insert, Update and Delete use this schema-qualified name, while the count queries name
        /// the table without a schema.
        /// </summary>
        private SchemaQualifiedObjectName ALO = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Изменение кодов а/о для Еврейского АО"; } }

        public void Apply()
        {
            int x = 1;
            if (Convert.ToInt32(Database.ExecuteScalar(string.Format("select count(*) from ALO where alo_bzo = '{0}'", "320000"))) == 0)
            {
                this.Database.Insert(ALO, new List<ALO29102012>
                {
                    new ALO29102012
                    {
                        alo_bzo = "320000",
                        alo_name = "Еврейская авиабаза",
                        alo_ter = "99",
                        alo_loc = "г.Биробиджан",
                        alo_sokr = "Еврейская авиабаза",
                        act = x,
                        DateModify = DateTime.Now,
                    }
                });
            }

            // When 320001 is absent, the rename runs, and it matches nothing if no 170607 row
            // exists. When 320001 is present, 170607 is deleted rather than renamed, so two rows
            // never end up sharing 320001.
            if (Convert.ToInt32(Database.ExecuteScalar(string.Format("select count(*) from ALO where alo_bzo = '{0}'", "320001"))) == 0)
                this.Database.Update(ALO, new string[] { "alo_bzo" }, new string[] { "320001" }, "alo_bzo = '170607'");
            else
                if (Convert.ToInt32(Database.ExecuteScalar(string.Format("select count(*) from alo where alo_bzo = '{0}'", "170607"))) > 0)
                {
                    this.Database.Delete(ALO, "alo_bzo = 170607");
                }
        }

        public void Revert()
        {
            this.Database.Delete(ALO, "alo_bzo = 320000");
            Database.Update(ALO, new string[] { "alo_bzo" }, new string[] { "170607" }, "alo_bzo = '320001'");
        }
    }
}
