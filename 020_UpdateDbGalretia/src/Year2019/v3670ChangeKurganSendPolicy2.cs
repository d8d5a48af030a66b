/*
 * Adds a FirePreventionLiability send policy from the "Курган.РДС" group to addresses 38017 and
 * 38018, the same targets migration 3660 uses, and Revert removes exactly that policy. Both
 * methods look the group up by name and do nothing when it is not found.
 */
using ELNOVIK.Migrator.Framework;

using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3670)]
	public class v3670ChangeKurganSendPolicy2 : IMigration
	{
		#region Implementation of IMigration

		public void Apply()
		{
			DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

			AbonentGroup01032012 kurganRdsGroup = dataSendPolicyHelper.GetGroup("Курган.РДС");
			if (kurganRdsGroup != null)
			{
				dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "FirePreventionLiability", new[] {"38017", "38018"}, true);
			}
		}

		public void Revert()
		{
			DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

			AbonentGroup01032012 kurganRdsGroup = dataSendPolicyHelper.GetGroup("Курган.РДС");
			if (kurganRdsGroup != null)
			{
				// The entity name and targets match Apply, so only the policy set there is
				// removed.
				dataSendPolicyHelper.RemovePolicy(kurganRdsGroup, "FirePreventionLiability", new[] {"38017", "38018"});
			}
		}

		#endregion

		#region Properties

		/// <summary>Возваращет или задает Database</summary>
		public ITransformationProvider Database { get; set; }
		public string Name
		{
			get { return "Передача противопож. мер-й наверх для абонентов Кургана"; }
		}

		#endregion
	}
}
