/*
 * Deletes three rows from dbo.ALO, chosen by AloId through a literal IN list; the table name is
 * held in a readonly field built once per instance. A rerun matches no rows, because those rows
 * are already gone.
 */
#region
using ELNOVIK.Migrator.Framework;

#endregion

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2770)]
    //Удаление лишних а/о - Для свердловсой области
    public class v2770DeleteALOEburg : IMigration
    {
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return ("Удаление лишних а/о для Свердловсой области"); }
        }

        public void Apply()
        {
            //Кузино
            Database.Delete(alo, "AloId in ('0C042BFF-289F-45D3-89BF-A5D0E33B9F5D', '0C042BFF-AAAE-40C7-BF65-94F9827A2FCA', '0C042BFF-E903-4035-B3A5-F35A63F7DDB3')" );
        }

        public void Revert()
        {
        }

        #endregion
    }
}
