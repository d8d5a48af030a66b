/*
 * Migration 410 looks up the group "Стационарные. Отчитывающиеся" and the group "Чита.Авиабаза".
 * If the second is missing, it creates it under the first with the last flag false. It then sets
 * PeopleType and TechnicType send policies on it, each for "15087" with flag false. Revert does
 * nothing.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(410)]
	public class v410AddDataOwnerForEburg: IMigration
	{
		#region Implementation of IMigration

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Разрешение передачи справочников в РПДУ"; }
		}

		public void Apply()
		{
			var dataSendPolicyHelper = new DataSendPolicyHelper(Database);
            var mobile = dataSendPolicyHelper.GetGroup("Стационарные. Отчитывающиеся");
			var eburgGroup = dataSendPolicyHelper.GetGroup("Чита.Авиабаза");
		    // The null check makes a rerun reuse the group found by name instead of creating
		    // another one.
		    if (eburgGroup == null)
               eburgGroup = dataSendPolicyHelper.CreateGroup("Чита.Авиабаза", mobile.id.ToString(), false);
			dataSendPolicyHelper.SetSendPolicy(eburgGroup, "PeopleType", new[] { "15087" }, false);
			dataSendPolicyHelper.SetSendPolicy(eburgGroup, "TechnicType", new[] { "15087" }, false);
		}

		public void Revert()
		{
		}
		#endregion
	}
}
