/*
 * Reworks the dbo.Prinad lookup in place: it widens two text columns, marks every row inactive,
 * then rewrites and reactivates the rows with pri_kpri 1, 2, 4 and 7, and inserts a new active row
 * with pri_kpri 14.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
	[Migration(2310)]
	public class V2310FillPrinadDictionary : IMigration
	{
		#region Implementation of IMigration

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Заполнение справочника \"Принадлежность\""; }
		}

		public void Apply()
		{
			var table = new SchemaQualifiedObjectName {Name = "Prinad", Schema = "dbo"};
			var updateFields= new[] {"pri_name", "pri_sokr", "pri_namepp", "act"};
			var insertFields = new[] {"pri_kpri", "pri_name", "pri_sokr", "pri_namepp", "act", "pri_sokr7", "name_god"};
			// The columns are widened before any update so the longer texts below fit. For
			// example, the pri_namepp value for pri_kpri 4 is 71 characters, within the new limit
			// of 100.
			Database.ExecuteNonQuery("ALTER TABLE Prinad ALTER COLUMN pri_sokr varchar(50)");
			Database.ExecuteNonQuery("ALTER TABLE Prinad ALTER COLUMN pri_namepp varchar(100)");
			// With no condition, this sets act to 0 on every row. It must run before the targeted
			// updates, or it would undo their act = 1. Afterwards only rows 1, 2, 4, 7 (where
			// present) and 14 are active.
			Database.Update(table, new[] {"act"}, new[] {"0"});
			Database.Update(table, updateFields, new[] {"Лесные участки в составе земель лесного фонда", "Леса субъектов", "Лесных участках в составе земель лесного фонда", "1"}, "pri_kpri = 1");
			Database.Update(table, updateFields, new[] {"Лесные участки в составе земель обороны и безопасности", "Леса Минобороны", "Лесных участках в составе земель обороны и безопасности", "1"}, "pri_kpri = 2");
			Database.Update(table, updateFields, new[] {"Лесные участки в составе земель особо охраняемых территорий и объектов", "Леса ООПТ", "Лесных участках в составе земель особо охраняемых территорий и объектов", "1"}, "pri_kpri = 4");
			Database.Update(table, updateFields, new[] {"Земли иных категорий, на которых расположены леса", "Прочие леса", "Землях иных категорий, на которых расположены леса", "1"}, "pri_kpri = 7");
			Database.Insert(table, insertFields, new[] { "14", "Земли населенных пунктов, на которых расположены леса", "Земли населенных пунктов", "Землях населенных пунктов, на которых расположены леса", "1", "насел.п", "Земли населенных пунктов, на которых расположены леса" });
		}

		public void Revert()
		{
		}
		#endregion
	}
}
