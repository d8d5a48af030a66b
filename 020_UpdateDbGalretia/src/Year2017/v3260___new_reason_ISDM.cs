/*
 * Adds three fire-exclusion reasons with fixed ids 12, 13 and 8 to dbo.ISDMFireExclusionReason as
 * migration 3260, inserting each one only if its id is not yet present.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3260)]
    public class v3260___new_reason_ISDM : IMigration
    {
        public void Apply()
        {
            // All three guarded inserts are sent as one batch. A rerun finds the ids and inserts
            // nothing, and a row that already has one of these ids keeps its current Name.
            var tsql = " IF( NOT EXISTS(select * from dbo.ISDMFireExclusionReason where id = 12 ) )\r\n\t                    INSERT INTO dbo.ISDMFireExclusionReason(  Id,  Name) VALUES (  12,  'Земли ООПТ');\r\n\r\n                    IF( NOT EXISTS(select * from dbo.ISDMFireExclusionReason where id = 13 ) )\r\n\t                    INSERT INTO dbo.ISDMFireExclusionReason(  Id,  Name) VALUES (  13,  'Земли МО');\r\n\r\n\r\n                    IF( NOT EXISTS(select * from dbo.ISDMFireExclusionReason where id = 8 ) )\r\n\t                    INSERT INTO dbo.ISDMFireExclusionReason(  Id,  Name) VALUES (  8,  'Земли лесного фонда'); ";

            Database.ExecuteNonQuery(tsql);
        }

        public void Revert()
        {
        }

        public string Name => "Добавление новых причин пожаров в справочник причин пожаров ИСДМ";
        public ITransformationProvider Database { get; set; }
    }
}
