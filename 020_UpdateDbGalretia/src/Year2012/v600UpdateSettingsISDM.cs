/*
 * Writes two _Settings values by cName, ISDMLogin and ISDMPasswordEncoded. The number returned by
 * Update is checked, and only when it is 0 is a new row inserted with set_id "ИСДМ" and cValueType
 * "System.String". An existing row keeps its set_id and cValueType and only has cValue replaced.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(600)]
    public class v600UpdateSettingsISDM : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление общего логина-пароля для ИСДМ"; }
        }

        public void Apply()
        {
            var returnFromUpadte = 0;
            // The counter is reused for the second setting, so each Insert decision depends only
            // on the Update call just before it.
            returnFromUpadte = Database.Update("_Settings", new[] { "cValue" }, new object[] { "service_account" }, "cName = 'ISDMLogin'");
            if (returnFromUpadte == 0)
                Database.Insert("_Settings", new[] { "set_id", "cName", "cValue", "cValueType" }, new object[] { "ИСДМ", "ISDMLogin", "service_account", "System.String" });
            
            returnFromUpadte = Database.Update("_Settings", new[] { "cValue" }, new object[] { "PASSWORD_PLACEHOLDER" }, "cName = 'ISDMPasswordEncoded'");
            if (returnFromUpadte == 0)
                Database.Insert("_Settings", new[] { "set_id", "cName", "cValue", "cValueType" }, new object[] { "ИСДМ", "ISDMPasswordEncoded", "PASSWORD_PLACEHOLDER", "System.String" });
        }

        public void Revert()
        {
        }
    }
}
