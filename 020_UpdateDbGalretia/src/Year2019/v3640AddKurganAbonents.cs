/*
 * Sets up the Kurgan subscribers. It finds or creates three groups, writes eighteen subscriber
 * rows with addresses 38001 to 38018, gives the base group a message policy and adds two routing
 * rules. The row at 38001 takes this instance's rdsAbonentId as its id, and the other seventeen
 * rows take that value as idParent, so all of them hang under that one row. The groups are settled
 * before the list is built because the group objects supply every nGroupID value. Revert works in
 * reverse order: routing rows first, then subscribers, then the policy and the groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ELNOVIK.Migrator.Framework;

using Torsalin.Common.Data;

using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3640)]
	public class v3640AddKurganAbonents : IMigration
	{
		#region Implementation of IMigration

		public void Apply()
		{
			// The helper is built on the same Database provider, so its group and policy calls go
			// through the provider that the direct Database calls below use.
			DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

			// When the lookup returns null, a group is created with a null parent. Its id then
			// becomes the parent id of the two groups below.
			AbonentGroup01032012 kurganBaseGroup = dataSendPolicyHelper.GetGroup("Курган.Базовая группа") ??
				dataSendPolicyHelper.CreateGroup("Базовая группа", null, false);
			// The parent id is formatted with the invariant culture, so the string holds plain
			// digits whatever the current culture is.
			AbonentGroup01032012 kurganLesnikiGroup = dataSendPolicyHelper.GetGroup("Курган.Лесничества") ??
				dataSendPolicyHelper.CreateGroup("Курган.Лесничества", kurganBaseGroup.id.ToString(CultureInfo.InvariantCulture), false);
			AbonentGroup01032012 kurganpHxcGroup = dataSendPolicyHelper.GetGroup("Курган.ПХС") ??
				dataSendPolicyHelper.CreateGroup("Курган.ПХС", kurganBaseGroup.id.ToString(CultureInfo.InvariantCulture), false);

			// Layout of the list: 38001 and 38017–38018 are in the base group, the thirteen rows
			// 38002–38013 are in the forestry group, and 38014–38016 are in the ПХС group. Every
			// row except 38001 gets a fresh cGuid.Guid() id.
			List<Abonent01032012> kurganList = new List<Abonent01032012>
			                                   	{
			                                   		new Abonent01032012 {cName = "РДС", cVip = "38001", id = this.rdsAbonentId, nGroupID = kurganBaseGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Белозерское лесничество", cVip = "38002", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Варгашинское лесничество", cVip = "38003", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Глядянское лесничество", cVip = "38004", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Далматовское лесничество", cVip = "38005", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Каргапольское лесничество", cVip = "38006", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Курганское лесничество", cVip = "38007", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Куртамышское лесничество", cVip = "38008", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Петуховское лесничество", cVip = "38009", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Шадринское лесничество", cVip = "38010", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Шатровское лесничество", cVip = "38011", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Шумихинское лесничество", cVip = "38012", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},
			                                   		new Abonent01032012
			                                   			{cName = "Юргамышское лесничество", cVip = "38013", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganLesnikiGroup.id},

			                                   		new Abonent01032012
			                                   			{cName = "ПХС-III Каргаполье", cVip = "38014", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganpHxcGroup.id},
			                                   		new Abonent01032012
			                                   			{
			                                   				cName = "ПХС-III Придорожный",
			                                   				cVip = "38015",
			                                   				id = cGuid.Guid(),
			                                   				idParent = this.rdsAbonentId,
			                                   				nGroupID = kurganpHxcGroup.id
			                                   			},
			                                   		new Abonent01032012 {cName = "ПХС-III Далматово", cVip = "38016", id = cGuid.Guid(), idParent = this.rdsAbonentId, nGroupID = kurganpHxcGroup.id},
			                                   		new Abonent01032012
			                                   			{
			                                   				cName = "Курганский лесопожарный центр",
			                                   				cVip = "38017",
			                                   				id = cGuid.Guid(),
			                                   				idParent = this.rdsAbonentId,
			                                   				nGroupID = kurganBaseGroup.id
			                                   			},
			                                   		new Abonent01032012
			                                   			{
			                                   				cName = "Департамент природных ресурсов и охраны окружающей среды",
			                                   				cVip = "38018",
			                                   				id = cGuid.Guid(),
			                                   				idParent = this.rdsAbonentId,
			                                   				nGroupID = kurganBaseGroup.id
			                                   			},
			                                   	};

			// Rows are matched on the id column. Apart from the 38001 row, every id was generated
			// a few lines above during this call.
			Database.InsertOrUpdate("_Abonent", kurganList, new[] {"id"});

			// Only the base group gets a policy here: entity _Message, target "$AllBranch".
			dataSendPolicyHelper.SetSendPolicy(kurganBaseGroup, "_Message", new[] {"$AllBranch"}, true);

			// The two routing rows are keyed on nOrder (38000 and 38010), so those numbers must
			// not collide with other routing rows. Both rows use channel 14, the _ChannelSub row
			// that migration 3650 renames. The first row pairs own mask 38001 with mask 38??? and
			// does no retranslation. The second pairs own mask 38??? with mask ????? and
			// retranslates through 38001.
			Database.InsertOrUpdate("_AbonentRouting", new List<AbonentRouting01032012>
			                                           	{
			                                           		new AbonentRouting01032012
			                                           			{cMyMaskVip = "38001", cMaskVip = "38???", cRetranslateVip = null, nChannelSub = 14, lRetranslate = false, nOrder = 38000},
			                                           		new AbonentRouting01032012
			                                           			{cMyMaskVip = "38???", cMaskVip = "?????", cRetranslateVip = "38001", nChannelSub = 14, lRetranslate = true, nOrder = 38010}
			                                           	}, new[] {"nOrder"});
		}

		public void Revert()
		{
			DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);

			// The routing rows are deleted by the same nOrder values that Apply used as their key.
			Database.Delete("_AbonentRouting", "nOrder = '38000'");
			Database.Delete("_AbonentRouting", "nOrder = '38010'");
			// Child recipients are deleted by their addresses before the parent row at 38001 is
			// deleted.
			Database.Delete("_Abonent", "cVip IN ('38002', '38003', '38004', '38005', '38006', '38007', '38008', '38009', '38010', '38011', '38012', '38013', '38014', '38015', '38016', '38017', '38018')");
			Database.Delete("_Abonent", "cVip = '38001'");

			// Groups are looked up only under the name "Курган.Базовая группа". If that lookup
			// returns null, the policy and all three groups are left in place.
			AbonentGroup01032012 kurganBaseGroup = dataSendPolicyHelper.GetGroup("Курган.Базовая группа");
			if (kurganBaseGroup != null)
			{
				// The policy is removed with the same entity and target that Apply set.
				dataSendPolicyHelper.RemovePolicy(kurganBaseGroup, "_Message", new[] {"$AllBranch"});
				// Both child groups were created with the base group's id as their parent, so they
				// are removed before the base group.
				AbonentGroup01032012 kurganLesnikiGroup = dataSendPolicyHelper.GetGroup("Курган.Лесничества");
				if (kurganLesnikiGroup != null)
					dataSendPolicyHelper.RemoveGroup(kurganLesnikiGroup);
				AbonentGroup01032012 kurganpHxcGroup = dataSendPolicyHelper.GetGroup("Курган.ПХС");
				if (kurganpHxcGroup != null)
					dataSendPolicyHelper.RemoveGroup(kurganpHxcGroup);

				dataSendPolicyHelper.RemoveGroup(kurganBaseGroup);
			}
		}

		#endregion

		#region Properties

		/// <summary>Возваращет или задает Database</summary>
		public ITransformationProvider Database { get; set; }
		/// <summary>
		/// A fixed display title for this migration.
		/// </summary>
		public string Name
		{
			get { return "Добавление абонентов Кургана"; }
		}

		#endregion

		/// <summary>
		/// A new Guid is made for each instance of this class, so Apply uses whatever value this
		/// instance holds.
		/// </summary>
		private readonly string rdsAbonentId = cGuid.Guid();
	}
}
