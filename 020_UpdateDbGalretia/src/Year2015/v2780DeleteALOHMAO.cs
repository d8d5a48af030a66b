/*
 * Deletes a single dbo.ALO row identified by AloId, with the table name kept in a readonly field.
 * The filter is a literal IN list, so more ids can be added inside its parentheses.
 */
#region
using ELNOVIK.Migrator.Framework;

#endregion

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2780)]
    //Удаление лишних а/о - Для ХМАО
    public class v2780DeleteALOHMAO : IMigration
    {
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return ("Удаление лишних а/о для ХМАО"); }
        }

        public void Apply()
        {
            //Нижневартовск
            Database.Delete(alo, "AloId in ('0C042BFF-D5BA-4C2E-AD03-E0E012BA74F3')" );
        }

        public void Revert()
        {
        }

        #endregion
    }
}
