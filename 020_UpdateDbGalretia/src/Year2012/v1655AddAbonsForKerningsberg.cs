/*
 * Adds a subscriber subtree under the "27" cVip prefix, together with its routing rules. It first
 * finds or creates a mobile group under the existing "Мобильные" group and sets that group's send
 * policy. It then clears every _Abonent row whose cVip starts with "27" and writes three
 * subscribers chained through id and idParent: the region sits under a federal-district row found
 * by name, the station sits under the region, and the mobile object sits under the station. Revert
 * deletes the same prefix and both routing rows by nOrder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;
using System.Runtime.Serialization.Json;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1655)]
	public class v1655AddAbonsForKerningsberg : IMigration
	{
		#region IMigration Members

		public ITransformationProvider Database
		{
			get;
			set;
		}

		public string Name
		{
			get
			{
				return "Добавление абонентов для Калиниградской области";
			}
		}

		public void Apply()
		{
			DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

			var mobileGroup = helper.GetGroup("Мобильные");

			var kliningradMobile = helper.GetGroup("Калининград.БКПО");
			// CreateGroup runs only when the group is missing, so a rerun reuses the existing
			// group. The "Мобильные" group must already exist, or mobileGroup.id fails.
			if (kliningradMobile == null)
			{
				kliningradMobile = helper.CreateGroup("Калининград.БКПО", mobileGroup.id.ToString(CultureInfo.InvariantCulture), true);
			}

			var selfGroupMobile = kliningradMobile;
			var stationaryGroup = helper.GetGroup("Стационарные. Отчитывающиеся");

			// This runs on every Apply, whether the group was just found or just created.
			helper.SetSendPolicy(selfGroupMobile, "_Message", new[] { "$AllBranch" }, true);

			// left(cvip,2) matches any code starting with 27, so rows not in the list below are
			// removed too.
			Database.ExecuteNonQuery(@"if exists(select top 1 * from _Abonent where left(cvip,2) = '27') delete from _Abonent where left(cvip,2) = '27'");

			// The ids are fixed so that children can name their parent's id in the same batch. The
			// federal-district row must exist because its scalar result is converted with
			// ToString.
			var abonents = new List<Abonent01032012>
			{
				new Abonent01032012{ cName = "Калининградская область", cVip = "27000", 
					id = "IюВШhМ4NjТ", 
					idParent = Database.ExecuteScalar("select id from _Abonent where cName ='Северо-западный федеральный округ'").ToString()},
				new Abonent01032012{ cName = "РГДУ", cVip = "27001", 
					id = "IюВШВ#4NЮ}", 
					nGroupID = stationaryGroup.id, idParent = "IюВШhМ4NjТ" },
				new Abonent01032012{ cName = "Мобильный объект 1 (Кл)", cVip = "27101", 
					id = "IюВШЧФ4N=Л",
					nGroupID = selfGroupMobile.id, idParent = "IюВШВ#4NЮ}"
				}
			};

			// cVip is passed as the key column for this upsert.
			Database.InsertOrUpdate("_Abonent", abonents, "cVip");

			// Keyed on nOrder 27000 and 27010, the exact values Revert deletes by. The second rule
			// names 27001 as cRetranslateVip for any 27??? sender.
			Database.InsertOrUpdate("_AbonentRouting", new List<AbonentRouting01032012>
			{
				new AbonentRouting01032012{ cMyMaskVip = "27001", cMaskVip = "27???", cRetranslateVip = null, nChannelSub = 14, lRetranslate = false, nOrder = 27000 },
				new AbonentRouting01032012{ cMyMaskVip = "27???", cMaskVip = "?????", cRetranslateVip = "27001", nChannelSub = 14, lRetranslate = true, nOrder = 27010}
			}, "nOrder");
		}

		/// <summary>
		/// This removes every cVip starting with 27, not only the three rows added. The group and
		/// its send policy are left in place.
		/// </summary>
		public void Revert()
		{
			Database.ExecuteNonQuery(@"delete from _Abonent where left(cVip,2) = '27'");
			Database.ExecuteNonQuery(@"delete from _AbonentRouting where nOrder in (27000, 27010)");
		}

		#endregion
	}
}
