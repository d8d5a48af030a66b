/*
 * Migration 1217 changes column cUserID of table _Message to type NVarchar with length 36 through
 * the provider's ChangeColumn call.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1217)]
    public class v1217UpdateMessageUserID : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Поправили длину поля для _Message.cUserID"; }
        }

        public void Apply()
        {
            Database.ChangeColumn("_Message", "cUserID",ColumnType.NVarchar(36),false);
        }

        public void Revert()
        {

        }



    }
}
