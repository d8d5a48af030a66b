using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
	/// <summary>
	/// приведение в порядок ( нумерация ( Id ) ) таблиц <para />
	/// 
	/// TechnicWork <para />
	/// PeopleWork <para />
	/// и удаление дублирующихся записей в таблицах TechnicType, PeopleType
	/// </summary>
	public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
	{

		/// <summary>
		/// Readable description shown for migration 3110.
		/// </summary>
		public string Name { get { return "Обновление TechnicWork, PeopleWork, удаление дублирующихся записей в таблицах TechnicType, PeopleType"; } }
	}
}
