/*
 * Recreates the trigger that sets DateModify to the current time for every inserted or updated row
 * of Yasen.FireFightingFormationToPeopleType, matching rows by FireFightingFormationToPeopleTypeId
 * from the inserted pseudo-table. Apply drops any existing trigger first, so Apply can be rerun;
 * Revert only drops the trigger.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3420)]
    public class v3420_Add_Trigger_FireFightingFormationToPeopleType_DateModify : IMigration
    {
        private const string dropTriggerQuery = "\r\nIF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[FireFightingFormationToPeopleType_DateModify]'))\r\n\tDROP TRIGGER [Yasen].[FireFightingFormationToPeopleType_DateModify]";
        
        public ITransformationProvider Database { get; set; }
        
        public void Apply()
        {
            // CREATE TRIGGER must open its own batch, so the drop and the create are sent as
            // separate calls.
            Database.ExecuteNonQuery(dropTriggerQuery);

            Database.ExecuteNonQuery(@"
CREATE TRIGGER [Yasen].[FireFightingFormationToPeopleType_DateModify] 
	ON [Yasen].[FireFightingFormationToPeopleType]
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update Yasen.FireFightingFormationToPeopleType set DateModify=GETDATE() where FireFightingFormationToPeopleTypeId in (select FireFightingFormationToPeopleTypeId from inserted)
END");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(dropTriggerQuery);
        }

        public string Name
        {
            get { return @"Добавление триггера на поле ""DateModify"" таблицы ""FireFightingFormationToPeopleType"""; }
        }
    }
}
