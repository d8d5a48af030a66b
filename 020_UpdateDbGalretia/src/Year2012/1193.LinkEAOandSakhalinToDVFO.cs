/*
 * Renames the aviation base with alo_bzo 240000 and ties subscribers 64001 and 32001 to district
 * subscriber 99005. It gets or creates a send-policy group for each under the "Стационарные.
 * Отчитывающиеся" group, moves the subscriber into it and sets a Fires send policy toward 99005.
 * It also adds two routing rows. Revert moves both subscribers back to the parent group, restores
 * the old names and deletes the routing rows by their nOrder values.
 */
using System.Globalization;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Связывание ЕАО и Сахалина с ДВФО
	/// </summary>
	[Migration(1193)]
	public class v1193LinkEAOandSakhalinToDVFO : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name { get { return "Подключение Биробиджана и Сахалина к ДФО"; } }
		public void Apply()
		{
			Database.ExecuteNonQuery("update ALO set alo_name='Сахалинская авиабаза', alo_sokr='Сахалинская а/б' where alo_bzo='240000'");
			DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
			var groupDVFO = helper.GetGroup("Стационарные. Отчитывающиеся");

			// A null lookup result means the group is absent, so it is created with the parent
			// group's id as an invariant-culture string; on a second run the existing group is
			// reused instead of duplicated.
			var groupSakh = helper.GetGroup("Сахалин.Авиабаза") ?? helper.CreateGroup("Сахалин.Авиабаза", groupDVFO.id.ToString(CultureInfo.InvariantCulture), false);
			helper.SetGroup("64001", groupSakh);
			helper.SetSendPolicy(groupSakh, "Fires", new string[] { "99005" }, false);

			var groupBir = helper.GetGroup("Биробиджан.Авиабаза") ?? helper.CreateGroup("Биробиджан.Авиабаза", groupDVFO.id.ToString(CultureInfo.InvariantCulture), false);
			helper.SetGroup("32001", groupBir);
			helper.SetSendPolicy(groupBir, "Fires", new string[] { "99005" }, false);

			// Each row retranslates traffic for the subscriber masks 64??? and 32??? through 64001
			// and 32001.
			AbonentRouting01032012[] ar = new AbonentRouting01032012[]{
															new AbonentRouting01032012{cMyMaskVip="99005", cMaskVip="64???", cRetranslateVip="64001",  lRetranslate=true, nOrder=99530},
															new AbonentRouting01032012{cMyMaskVip="99005", cMaskVip="32???", cRetranslateVip="32001",lRetranslate=true, nOrder=99540}		
														};
			// The nOrder values 99530 and 99540 are the only key Revert uses to find these rows
			// again.
			Database.Insert("_AbonentRouting", ar);
		}

		public void Revert()
		{
			DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
			var groupDVFO = helper.GetGroup("Стационарные. Отчитывающиеся");
			helper.SetGroup("32001", groupDVFO);
			helper.SetGroup("64001", groupDVFO);
			Database.ExecuteNonQuery("update ALO set alo_name='Сахалинское авиазвено', alo_sokr='Сахалинское а/з' where alo_bzo='240000'");

			// Matches exactly the two nOrder values inserted by Apply.
			Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder in (99530, 99540)");
		}

	}
}
