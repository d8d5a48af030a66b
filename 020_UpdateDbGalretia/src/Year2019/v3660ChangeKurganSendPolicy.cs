/*
 * Reworks the Kurgan send policies. It renames groups called "Базовая группа" to "Курган.Базовая
 * группа", then looks up a group still named "Базовая группа" and throws a TorsalinException when
 * none is found. Next it finds or creates "Курган.РДС" under that group, passes address 38001 with
 * this group to SetGroup, and requires that "Курган.Лесничества" already exists. It then sets
 * Fires policies for both groups, plus eight entity policies sending from the РДС group to 38017
 * and 38018. In migration 3640 those two addresses belong to the fire center and the department.
 * Revert is empty.
 */
using System.Globalization;

using ELNOVIK.Migrator.Framework;

using Torsalin.Exceptions;

using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3660)]
	public class v3660ChangeKurganSendPolicy : IMigration
	{
		#region Implementation of IMigration

		public void Apply()
		{
			DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

			// The rename runs before the lookups, so GetGroup sees the names as they are after the
			// update.
			Database.ExecuteScalar("update dbo._AbonentGroup set cName = 'Курган.Базовая группа' where cName = 'Базовая группа'");
			AbonentGroup01032012 baseGroup = dataSendPolicyHelper.GetGroup("Базовая группа");
			if (baseGroup == null) throw new TorsalinException("Непредвиденная ошибка. Обратитесь к разработчику");

			// The parent id is formatted with the invariant culture, as in migration 3640.
			AbonentGroup01032012 kurganRdsGroup = dataSendPolicyHelper.GetGroup("Курган.РДС") ??
			                                      dataSendPolicyHelper.CreateGroup("Курган.РДС", baseGroup.id.ToString(CultureInfo.InvariantCulture), false);
			dataSendPolicyHelper.SetGroup("38001", kurganRdsGroup);
			AbonentGroup01032012 kurganLesnikiGroup = dataSendPolicyHelper.GetGroup("Курган.Лесничества");
			// The forestry group comes from migration 3640. If it is missing, the method throws
			// before any policy is written, though the rename and SetGroup have already run.
			if (kurganLesnikiGroup == null) throw new TorsalinException("Непредвиденная ошибка. Обратитесь к разработчику");

			// For Fires, the РДС group sends to "$all" and the forestry group sends to "$Parent".
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "Fires", new string[] {"$all"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganLesnikiGroup, "Fires", new string[] {"$Parent"}, true);

			// The same two target addresses are repeated for each of the eight entity names, so
			// changing the recipients means editing every line.
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "IncomingMessageLog", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "EmergencyInfo", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "EmergencyDistrict", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "EmergencyAffect", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "AvailabilityResources", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "AvailabilityPeople", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "AvailabilityTechnic", new[] {"38017", "38018"}, true);
			dataSendPolicyHelper.SetSendPolicy(kurganRdsGroup, "AvailabilityAircraft", new[] {"38017", "38018"}, true);
		}

		/// <summary>
		/// Nothing is undone: the rename, the РДС group, the 38001 assignment and all the policies
		/// stay after a rollback.
		/// </summary>
		public void Revert()
		{
		}

		#endregion

		#region Properties

		/// <summary>Возваращет или задает Database</summary>
		public ITransformationProvider Database { get; set; }
		public string Name
		{
			get { return "Изменение политик отправки данных абонентов Кургана"; }
		}

		#endregion
	}
}
