/*
 * For the group "Стационарные. Отчитывающиеся", Apply replaces the _Message send-policy entry
 * 03033 with !03033 and then empties _ServerLoginAbonent. Revert swaps the two entries back.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2017
{
	[Migration(3310)]
	public class v3310_removal_of_FBU_from_the_abonents_list : IMigration
	{
		public void Apply()
		{
			var helper = new DataSendPolicyHelper(Database);
			var g = helper.GetGroup(@"Стационарные. Отчитывающиеся");
			// Revert makes the same two calls with 03033 and !03033 exchanged, so the two methods
			// must change together.
			helper.RemovePolicy(g, "_Message", new []{ "03033" });
			helper.SetSendPolicy(g, "_Message", new[] { "!03033" }, false);
			// Deletes every row of _ServerLoginAbonent, not only this group's rows, and Revert
			// does not restore them.
			Database.ExecuteNonQuery(@"DELETE FROM _ServerLoginAbonent");
		}

		public void Revert()
		{
			var helper = new DataSendPolicyHelper(Database);
			var g = helper.GetGroup(@"Стационарные. Отчитывающиеся");
			helper.RemovePolicy(g, "_Message", new[] { "!03033" });
			helper.SetSendPolicy(g, "_Message", new[] { "03033" }, false);
		}

		public string Name
		{
			get { return "Удаление ФБУ \"Ixroria\" из списков отправителей-получателей для группы \"Стационарные. Отчитывающиеся \" "; }
		}

		public ITransformationProvider Database { get; set; }
	}
}
