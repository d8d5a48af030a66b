/*
 * Changes _Message.cUserID to nvarchar(36) with the trailing flag false.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1760)]
    public class v1760UpdateMessageUserID : IMigration
    {
        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Поправили длину поля для _Message.cUserID"; }
        }

        public void Apply()
        {
            Database.ChangeColumn((SchemaQualifiedObjectName)"_Message", "cUserID", ColumnType.NVarchar(36), false);
        }

        /// <summary>
        /// This method is empty, so a rollback keeps the new column definition.
        /// </summary>
        public void Revert()
        {
        }

        #endregion        
    }
}
