/*
 * Adds Tuva abonents and their routing as migration 2530. Apply fetches the reporting group and
 * creates the "Тыва.Авиабаза" group under it if that group is absent. It then deletes every
 * abonent whose cVip starts with 93 and upserts a region abonent with one child abonent. Next it
 * puts the child in the reporting group, gives the "Тыва.Авиабаза" group a message send policy and
 * adds two routes. Revert deletes the 93-prefixed abonents and both routes by their nOrder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
	using ELNOVIK.Migrator.Framework;

	[Migration(2530)]
	public class V2530AddAbonentsforTuva : IMigration
	{

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Добавление абонентов для Республики Тыва";
			}
		}

		public void Apply()
		{
			DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
			
			var group = helper.GetGroup("Стационарные. Отчитывающиеся");
			var  group1 = helper.GetGroup("Тыва.Авиабаза");
			// A null result means the group does not exist yet; it is then created under the
			// reporting group, whose id is formatted with the invariant culture, so a rerun reuses
			// the group instead of duplicating it.
			if (group1 == null)
			{
				group1 = helper.CreateGroup("Тыва.Авиабаза", group.id.ToString(CultureInfo.InvariantCulture), false);
			}

			AbonentGroup01032012 limitedGroup = group1;

			// Clearing all 93-prefixed abonents first keeps stale rows from an earlier run from
			// surviving beside the two inserted below.
			Database.ExecuteNonQuery("if exists(select top 1 * from _Abonent where left(cvip,2) = '93') delete from _Abonent where left(cvip,2) = '93'");
			
			List<Abonent01032012> abonents = new List<Abonent01032012>()
				{ 
					new Abonent01032012()
						{
							// The region's parent id is looked up by district name at run time,
							// while the child below repeats this region's literal id as its
							// idParent, so the two ids must stay equal.
							cName = "Республика Тыва",
							cVip = "93000",
							id = "PтдЕо{4FЗO",
							idParent = Database.ExecuteScalar("select id from _Abonent where cName ='Сибирский федеральный округ'").ToString()
						},
					new Abonent01032012()
						{
							cName = "Тувинская а/б",
							cNick = "ГАУ \"Тувинская база авиационной охраны лесов от пожаров\"",
							cVip = "93001",
							id = "PтдвКф4F2{",
							nGroupID = group.id,
							idParent = "PтдЕо{4FЗO"
						},
				}.ToList();

			Database.InsertOrUpdate("_Abonent", abonents, "cVip");

			// The abonent joins the reporting group, while the send policy goes to the
			// "Тыва.Авиабаза" group.
			helper.SetGroup("93001", group);
			helper.SetSendPolicy(limitedGroup, "_Message", new[] { "$AllBranch" }, true);

			Database.InsertOrUpdate("_AbonentRouting", new List<AbonentRouting01032012>
			                                           	{
			                                           		new AbonentRouting01032012
			                                           			{
			                                           				// Node 99004 retranslates traffic for any 93???
			                                           				// address through 93001, and 93001 delivers it on
			                                           				// channel sub 14 without retranslating. nOrder is
			                                           				// the upsert key and the key Revert deletes by.
			                                           				cMyMaskVip = "99004",
			                                           				cMaskVip = "93???",
																	cRetranslateVip = "93001",
			                                           				lRetranslate = true,
																	nOrder = 99560,
			                                           			},
			                                           		new AbonentRouting01032012
			                                           			{
			                                           				cMyMaskVip = "93001",
			                                           				cMaskVip = "93???",
			                                           				nChannelSub = 14,
			                                           				lRetranslate = false,
																	nOrder = 30000,
																}
														}, "nOrder");

		}

		public void Revert()
		{
			Database.ExecuteNonQuery("delete from _Abonent where left(cVip,2) = '93'");
			// Removes routes by nOrder 99560 and 30000, as inserted above.
			Database.ExecuteNonQuery("delete from _AbonentRouting where nOrder in (99560, 30000)");
		}
	}
}
