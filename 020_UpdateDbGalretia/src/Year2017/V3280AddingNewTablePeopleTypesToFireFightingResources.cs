/*
 * Adds the link table Yasen.FireFightingFormationToPeopleType, which pairs a fire-fighting
 * formation with a people type for a Year, and drops it on Revert.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
	[Migration(3280)]
	public class V3280AddingNewTablePeopleTypesToFireFightingResources : IMigration
	{
		public void Apply()
		{
			// The unique key covers only the formation and the people type, so a pair is stored
			// once whatever its Year. The foreign keys use NO ACTION, so a referenced formation or
			// people type cannot be deleted while rows here point to it.
			const string v3203AddingNewTableMaterialTypesToFireFightingResources = @"CREATE TABLE Yasen.FireFightingFormationToPeopleType (
									FireFightingFormationToPeopleTypeId uniqueidentifier NOT NULL,
									PeopleTypeId uniqueidentifier NOT NULL,
									FireFightingFormationId uniqueidentifier NOT NULL,
									Year numeric(4, 0) NOT NULL,
									DateModify datetime DEFAULT getdate() NOT NULL,
									CONSTRAINT PK_FireFightingFormationToPeopleType PRIMARY KEY CLUSTERED (FireFightingFormationToPeopleTypeId)
										WITH (
											PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
											ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
									CONSTRAINT FK_FireFightingFormationToPeopleType_FireFightingFormationId FOREIGN KEY (FireFightingFormationId) 
									REFERENCES Yasen.FireFightingFormation (FireFightingFormationId) 
									ON UPDATE NO ACTION
									ON DELETE NO ACTION,
									CONSTRAINT FK_FireFightingFormationToPeopleType_PeopleTypeId FOREIGN KEY (PeopleTypeId) 
									REFERENCES Yasen.PeopleType (PeopleTypeId) 
									ON UPDATE NO ACTION
									ON DELETE NO ACTION,
									CONSTRAINT UQ_FireFightingFormationId_PeopleTypeId UNIQUE (FireFightingFormationId, PeopleTypeId) 
								)
								ON [PRIMARY]";

			Database.ExecuteNonQuery(v3203AddingNewTableMaterialTypesToFireFightingResources);
        }

		public void Revert()
		{
			// The check comes first so that Revert does nothing, rather than failing, when the
			// table is absent.
			if (Database.TableExists("Yasen.FireFightingFormationToPeopleType"))
				Database.RemoveTable("Yasen.FireFightingFormationToPeopleType");
		}

		public string Name
		{
			get { return "Создание таблицы PeopleTypesToFireFightingResources для связи PeopleType с FireFightingResources"; }
		}

		public ITransformationProvider Database { get; set; }
	}
}
