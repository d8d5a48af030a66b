/*
 * Adds two rows to Leshoz, both under cod_lesvo '00', and Revert deletes them again by the same
 * key pair.
 */
namespace UpdateDb.Galretia.Year2012
{
	using ELNOVIK.Migrator.Framework;

	[Migration(40)]
	public class v40AddRowsToLeshoz : IMigration
	{
		#region IMigration Members

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Добавление лесничеств для респ.Коми";
			}
		}
		public void Apply()
		{

			// Column and value arrays are matched by position; the null entries leave Rn, cod_avia
			// and zon_kod empty for the new rows.
			Database.Insert("Leshoz",
				 new string[] { "cod_leshoz",  "cod_lesvo", "Prinad" ,"Rn" , "name_lesh",       "cod_avia","ter","act","zon_kod" },
				 new string[] { "00599",                  "00",           "4",       null,    "Печоро-Илычский заповедник", null,      "87",  "1",  null });

			Database.Insert("Leshoz",
				 new string[] { "cod_leshoz",  "cod_lesvo", "Prinad", "Rn", "name_lesh",       "cod_avia", "ter", "act", "zon_kod" },
				 new string[] { "00598",                        "00",           "4",   null,        "ГПНП «Югыд-Ва»", null, "87", "1", null });
		}



		public void Revert()
		{
			// Matches on both key columns, so rows with the same cod_leshoz under another
			// cod_lesvo stay untouched.
			Database.Delete("Leshoz", "cod_leshoz='00599' and cod_lesvo='00'");
			Database.Delete("Leshoz", "cod_leshoz='00598' and cod_lesvo='00'");
		}
		#endregion
	}
}
