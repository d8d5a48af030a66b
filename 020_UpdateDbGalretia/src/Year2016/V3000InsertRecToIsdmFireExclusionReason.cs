/*
 * Inserts one row with Id 9 into the dbo.ISDMFireExclusionReason lookup table. The insert is
 * unconditional, so Id 9 must not be taken already. Revert does nothing, which leaves the row in
 * place after a rollback.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3000)]
    public class V3000InsertRecToIsdmFireExclusionReason : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление записи в справочник Причина исключения пожара ИСДМ";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName isdmFireExclusionReasonTbl = new SchemaQualifiedObjectName { Schema = "dbo", Name = "ISDMFireExclusionReason" };

            // The Id is given explicitly, as the string "9", rather than being generated by the
            // database.
            Database.Insert(isdmFireExclusionReasonTbl,
                new[] { "Id", "Name" },
                new[] { "9", "Закрыт решением КЧС (в зоне контроля)" });
        }

        public void Revert()
        {
        }

        #endregion


    }
}
