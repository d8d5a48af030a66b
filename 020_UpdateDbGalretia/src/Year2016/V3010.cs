/*
 * Moves the two subscribers in [_Abonent] with cVip 15089 and 15088 into the group "Чита.ДЛХ",
 * creating that group first if it is missing. Revert moves them to "Чита.Лесники" and then removes
 * "Чита.ДЛХ", but only when "Чита.ДЛХ" exists. Both directions look groups up by name through
 * DataSendPolicyHelper and write the group id straight into the SQL text.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2016
{
    // Для абонентов Читы убрать Гослеслужбу и Забайкаллесхоз у а/о из списка абонентов 
    [Migration(3010)]
    public class V3010 : IMigration
    {
        public void Apply()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);


            var parentGroup = helper.GetGroup("Чита.ДЛХ");

            if (parentGroup == null)
                parentGroup = helper.CreateGroup("Чита.ДЛХ", null, false);

            // The group id is formatted into the statement, so the group has to be found or
            // created before this runs.
            Database.ExecuteNonQuery(string.Format("update [_Abonent] set [nGroupID] = {0} where [cVip] in ( 15089, 15088 )", parentGroup.id));
        }

        public void Revert()
        {


            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            var parentGroup = helper.GetGroup("Чита.Лесники");
            var group = helper.GetGroup("Чита.ДЛХ");

            if (group != null)
            {
                Database.ExecuteScalar(string.Format("update [_Abonent] set [nGroupID] = {0} where [cVip] in ( 15089, 15088 )",parentGroup.id));
                helper.RemoveGroup(group);
            }
        }

        public string Name
        {
            get { return @"Для абонентов Читы убрать Гослеслужбу и Забайкаллесхоз у а/о из списка абонентов"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
