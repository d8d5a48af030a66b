/*
 * Creates the Yasen.LeaseholderLeshoz link table. Its GUID key defaults to NewID(), and it has
 * three foreign keys: LeaseholderId to Yasen.Leaseholder, and both LeshozId and LesvoId to
 * dbo.Leshoz.LeshozId. Revert drops the table if it exists. Migration 3700 fills this table.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3690)]
	public class v3690AddLeaseholderLeshozTable : IMigration
	{
		#region Implementation of IMigration

		public string Name
		{
			get { return "Добавляет таблицу связи Арендаторов и Лесничеств/Уч.Лесничеств"; }
		}

		/// <summary>
		/// Возвращает или задает Database
		/// </summary>
		public ITransformationProvider Database { get; set; }

		public void Apply()
		{
			// Unlike Revert, Apply checks for nothing before creating the table and its keys.
			Database.AddTable(this.leaseholderLeshoz,
			                  new Column(leaseholderLeshozId, ColumnType.Guid(), ColumnProperty.NotNull | ColumnProperty.PrimaryKey, "NewID()"),
			                  new Column(leaseholderId, ColumnType.Guid(), ColumnProperty.NotNull),
			                  new Column(leshozId, ColumnType.Guid(), ColumnProperty.NotNull),
			                  new Column(lesvoId, ColumnType.Guid(), ColumnProperty.Null)
				);

			Database.AddForeignKey("FK_LeaseholderLeshoz_Leaseholder", leaseholderLeshoz, leaseholderId, leaseholder, leaseholderId);
			Database.AddForeignKey("FK_LeaseholderLeshoz_Leshoz", leaseholderLeshoz, leshozId, leshoz, leshozId);
			// LesvoId is nullable and refers to the same Leshoz key as LeshozId, so a link row
			// names one Leshoz row and can name a second one.
			Database.AddForeignKey("FK_LeaseholderLeshoz_LesvoId_Leshoz", leaseholderLeshoz, lesvoId, leshoz, leshozId);
		}

		public void Revert()
		{
			if (Database.TableExists(this.leaseholderLeshoz))
				Database.RemoveTable(this.leaseholderLeshoz);
		}

		#endregion

		#region Properties

		/// <summary>
		/// These object and column names must match the ones used in migration 3700.
		/// </summary>
		private readonly SchemaQualifiedObjectName leaseholderLeshoz = new SchemaQualifiedObjectName {Schema = "Yasen", Name = "LeaseholderLeshoz"};
		private readonly SchemaQualifiedObjectName leaseholder = new SchemaQualifiedObjectName {Schema = "Yasen", Name = "Leaseholder"};
		private readonly SchemaQualifiedObjectName leshoz = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Leshoz"};
		private const string leaseholderLeshozId = "LeaseholderLeshozId";
		private const string leaseholderId = "LeaseholderId";
		private const string leshozId = "LeshozId";
		private const string lesvoId = "LesvoId";

		#endregion
	}
}
