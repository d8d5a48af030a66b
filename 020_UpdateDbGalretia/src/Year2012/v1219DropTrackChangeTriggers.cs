/*
 * Drops eleven TrackChange triggers, nine in the dbo schema and two in the Yasen schema, when
 * Apply is called. Each trigger is removed by its own ExecuteNonQuery call through the Database
 * provider. Because the statements do not depend on each other, their order does not matter.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1219)]
    public class v1219DropTrackChangeTriggers : IMigration
    {
        /// <summary>
        /// Every statement runs through this provider. It must be assigned before Apply is called,
        /// because Apply uses it without a null check.
        /// </summary>
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Удаление триггеров TrackChange из всех таблиц"; }
        }

        public void Apply()
        {
            // Each statement checks sys.triggers first. OBJECT_ID yields NULL for a missing name,
            // so the EXISTS test is false and the DROP is skipped. An absent trigger or a second
            // run therefore raises no error.
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_ALO]')) DROP TRIGGER [dbo].[TrackChange_ALO]");
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Dogovor]')) DROP TRIGGER [dbo].[TrackChange_Dogovor]");
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Leshoz]')) DROP TRIGGER [dbo].[TrackChange_Leshoz]");
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_LS]')) DROP TRIGGER [dbo].[TrackChange_LS]");
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Okatok]')) DROP TRIGGER [dbo].[TrackChange_Okatok]");
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Podr]')) DROP TRIGGER [dbo].[TrackChange_Podr]");
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_RNK]')) DROP TRIGGER [dbo].[TrackChange_RNK]");
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_StavkaNalet]')) DROP TRIGGER [dbo].[TrackChange_StavkaNalet]");
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_VS]')) DROP TRIGGER [dbo].[TrackChange_VS]");
            // The last two triggers belong to the Yasen schema rather than dbo, so both the
            // OBJECT_ID lookup and the DROP must name that schema.
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[TrackChange_PeopleType]')) DROP TRIGGER [Yasen].[TrackChange_PeopleType]");
            Database.ExecuteNonQuery(
                "IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[TrackChange_TechnicType]')) DROP TRIGGER [Yasen].[TrackChange_TechnicType]");
        }

        public void Revert()
        {

        }
    }
}
