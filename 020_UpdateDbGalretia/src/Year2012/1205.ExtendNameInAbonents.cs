/*
 * Widens _Abonent.cName to non-null nvarchar(200), then writes full district names for subscribers
 * 99005 and 99003; Revert does nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Расширение поля О наименовании у ВИПа.
	/// </summary>
	[Migration(1205)]
	public class v1205ExtendNameInAbonents : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name { get { return "Расширение поля cName в таблице абонентов"; } }
		public void Apply()
		{
			// Runs before the updates so that the longer names fit the column.
			Database.ChangeColumn("_Abonent", "cName", ColumnType.NVarchar(200), false);
			Database.ExecuteNonQuery("update _Abonent set cName='Дальневосточный федеральный округ' where cVip='99005'");
			Database.ExecuteNonQuery("update _Abonent set cName='Северо-западный федеральный округ' where cVip='99003'");
		}

		public void Revert() { }
	}
}
