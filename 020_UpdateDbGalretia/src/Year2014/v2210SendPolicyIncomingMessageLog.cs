/*
 * Migration 2210 registers IncomingMessageLog as a message type in dbo._MessageType. It then gives
 * ten abonent groups the same send policy for that table, using "$all" and true. Each group is
 * looked up by name through one DataSendPolicyHelper, and any name the helper does not return is
 * skipped.
 */
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2210)]
    public class v2210SendPolicyIncomingMessageLog : IMigration
    {
        private SchemaQualifiedObjectName incomingMessageLog= new SchemaQualifiedObjectName { Name = "IncomingMessageLog", Schema = "Yasen" };
        
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Настройка правил передачи данных таблицы 'Журнал обращений граждан' (IncomingMessageLog)"; }
        }
        
        public void Apply()
        {
            // This insert has no existence check, so running Apply a second time adds another
            // _MessageType row for IncomingMessageLog unless a constraint rejects it.
            Database.ExecuteNonQuery("INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue) VALUES ('Журнал обращений граждан','IncomingMessageLog',1)");
            // The single variable ag is reassigned for each group name in turn, and each null
            // check applies only to the lookup just above it.
            AbonentGroup01032012 ag;
            DataSendPolicyHelper dsp = new DataSendPolicyHelper(Database);
            ag = dsp.GetGroup("Стационарные");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Тюмень.Авиабаза");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Лесничества");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Управление лесного хозяйства");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Авиабаза");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Тюмень.Авиаотделение");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Тюмень.Лесничество");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Томск.Лесничество");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            ag = dsp.GetGroup("Томск.УЛХ");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            // Each name is passed to GetGroup exactly as written, including the space after
            // "Москва.".
            ag = dsp.GetGroup("Москва. Лесничество");
            if (ag != null)
                dsp.SetSendPolicy(ag, "IncomingMessageLog", new string[] { "$all" }, true);
            
        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
