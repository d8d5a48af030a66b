/*
 * Apply moves each _Abonent row whose cVip is 52001 into the group "Омск.УЛХ" and empties
 * _ServerLoginAbonent. Revert moves those rows into "Новосибирск.Авиабаза" but does not restore
 * the deleted rows.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2017
{
	[Migration(3320)]
	public class v3320_remove_OmskGulh_from_the_abonents_NovosibDLH : IMigration
	{
		public void Apply()
		{
			var helper = new DataSendPolicyHelper(Database);

			var omskGroup = helper.GetGroup("Омск.УЛХ");
			// Both values are formatted straight into the SQL, and 52001 appears unquoted, so the
			// IN list holds a numeric literal.
			Database.ExecuteNonQuery(String.Format("update [_Abonent] set [nGroupID] = {0} where [cVip] in ( {1} )", omskGroup.id, "52001"));
			Database.ExecuteNonQuery(@"DELETE FROM _ServerLoginAbonent");
		}

		public void Revert()
		{
			var helper = new DataSendPolicyHelper(Database);

			var g = helper.GetGroup("Новосибирск.Авиабаза");
			// The target group is fixed here rather than read from the state before Apply.
			Database.ExecuteNonQuery(String.Format("update [_Abonent] set [nGroupID] = {0} where [cVip] in ( {1} )", g.id, "52001"));
		}

		public string Name
		{
			get { return "Удаление ГУЛХ Омской области из списков отправителей-получателей для Новосибирск ДЛХ"; }
		}

		public ITransformationProvider Database { get; set; }
	}
}
