/*
 * Reworks the Tyumen data-send scheme through DataSendPolicyHelper. It makes sure three Tyumen
 * abonent groups exist, assigns abonents to them by code, and sets per-entity send policies for
 * each group. It then matches abonents whose cVip lies in 8046–8067 to Leshoz rows by name.
 * Through DataOwnerHelpers, it registers each matched abonent as an owner of Fires data for that
 * cod_leshoz.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.y2012.Helpers;
using System.Data;
using System.Collections.Generic;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(320)]
	public class v320ModifyTyumenSendScheme : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Модифицирование схемы передачи в Тюмени"; }
		}

		public void Apply()
		{
			DataSendPolicyHelper tjmnDataSendPolicyHelper = new DataSendPolicyHelper(Database);

			Model.AbonentGroup01032012 stacionarGroup, tjmnABGroup, tjmnLshGroup, tjmnAlOtdGroup;

			stacionarGroup = tjmnDataSendPolicyHelper.GetGroup("Стационарные");
			tjmnDataSendPolicyHelper.SetSendPolicy(stacionarGroup, "Fires", new[] { "!03033" }, false);

			// Each group is created only when missing and then always read back, so the variables
			// hold a group whether it was created now or existed before. Only Авиабаза receives
			// the Стационарные group id as its second argument; the other two receive null.
			if (!tjmnDataSendPolicyHelper.IsExistsGroup("Тюмень.Авиабаза"))
				tjmnDataSendPolicyHelper.CreateGroup("Тюмень.Авиабаза", stacionarGroup.id.ToString(), false);
			tjmnABGroup = tjmnDataSendPolicyHelper.GetGroup("Тюмень.Авиабаза");

			if (!tjmnDataSendPolicyHelper.IsExistsGroup("Тюмень.Авиаотделение"))
				tjmnDataSendPolicyHelper.CreateGroup("Тюмень.Авиаотделение", null, false);
			tjmnAlOtdGroup = tjmnDataSendPolicyHelper.GetGroup("Тюмень.Авиаотделение");

			if (!tjmnDataSendPolicyHelper.IsExistsGroup("Тюмень.Лесничество"))
				tjmnDataSendPolicyHelper.CreateGroup("Тюмень.Лесничество", null, false);
			tjmnLshGroup = tjmnDataSendPolicyHelper.GetGroup("Тюмень.Лесничество");

			//Настройка абонентов
			tjmnDataSendPolicyHelper.SetGroup(new[] { "08040" }, tjmnABGroup);
			tjmnDataSendPolicyHelper.SetGroup(new[] { "08041", "08042", "08043", "08045" }, tjmnAlOtdGroup);
			// This range overload covers the same 8046–8067 span as the query below.
			tjmnDataSendPolicyHelper.SetGroup(8046, 8067, tjmnLshGroup);

			//Настройка отправки данных из текущей точки
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnABGroup, "Fires", new[] { "Fire.lvo", "Fire.alo", "08044", "08070" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnABGroup, "PeopleType", new[] { "$all" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnABGroup, "TechnicType", new[] { "$all" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnAlOtdGroup, "Fires", new[] { "Fire.lvo", "!$Parent" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnAlOtdGroup, "VS", new[] { "$Parent" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnLshGroup, "Fires", new[] { "08040" }, true);

			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnABGroup, "_Message", new[] { "$AllBranch" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnAlOtdGroup, "_Message", new[] { "$AllBranch" }, true);
			tjmnDataSendPolicyHelper.SetSendPolicy(tjmnLshGroup, "_Message", new[] { "$AllBranch" }, true);

			Dictionary<string, string> lhnote = new Dictionary<string, string>();
			string cod, id;
			// The join matches an abonent whose cName starts with name_lesh minus its last two
			// characters; for example, a 10-character name_lesh contributes its first 8. The
			// cod_lesvo filter in WHERE drops abonents with no match, so the left join acts as an
			// inner join.
			using (IDataReader reader = Database.ExecuteReader(
				@"
select A.id, A.cName, l.name_lesh, L.cod_leshoz from _Abonent A
left join Leshoz L on A.cName like left(L.name_lesh, len(L.name_lesh)-2) + '%'
where (cast(A.cVip as int) between 8046 and 8067) and L.cod_lesvo = '00'
"))
			{
				while (reader.Read())
				{
					cod = reader["cod_leshoz"].ToString();
					id = reader["id"].ToString();
					// The dictionary is keyed by cod_leshoz, so when several abonents match one
					// code, the last row read wins.
					lhnote[cod] = id;
				}
			}

			DataOwnerHelpers helper = new DataOwnerHelpers(Database);

			foreach (KeyValuePair<string, string> item in lhnote)
				helper.AddOwner("Fires", "cod_leshoz", item.Key, item.Value);
		}

		/// <summary>
		/// Revert touches only three _MessageTypeAbonent rows, selected by fixed id. The groups,
		/// abonent assignments and owner rows added by Apply stay.
		/// </summary>
		public void Revert()
		{
			Database.ExecuteNonQuery(@"delete from _MessageTypeAbonent where id='anfytr12ov'");
			Database.ExecuteNonQuery(@"delete from _MessageTypeAbonent where id='kgndtrlop9'");
			Database.ExecuteNonQuery(@"update _MessageTypeAbonent set cSendParent='!$Parent' where id='9МЮ|Мs3Э$K'");
		}

		
	}
}
