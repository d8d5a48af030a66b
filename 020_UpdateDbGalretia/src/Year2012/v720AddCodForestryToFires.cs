/*
 * Links each fire to a row of dbo.Leshoz through the pair (cod_leshoz, new column CodForestry) as
 * migration 720. Apply adds CodForestry as a nullable two-character column, sets it to '00' in
 * every existing row, adds a foreign key from the pair to Leshoz (cod_leshoz, cod_lesvo), and
 * creates a trigger that writes '00' into each inserted or updated row. Revert undoes these steps
 * in reverse order, skipping each one whose object is already gone.
 */
using System.Linq;
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Добавление дополнительной связи в Fires c Leshoz и триггера на изменение Fires
	/// </summary>
	[Migration(720)]
	public class v720AddCodForestryToFires : IMigration
	{
		SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName
		{
			Name = "Leshoz",
			Schema = "dbo"
		};
		SchemaQualifiedObjectName Fires = new SchemaQualifiedObjectName
		{
			Name = "Fires",
			Schema = "dbo"
		};

		#region IMigration Members

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Добавление дополнительной связи в Fires с Leshoz и триггера на обновление Fires";
			}
		}

		public void Apply()
		{
			// Raised because the steps that follow update every row of Fires.
			Database.CommandTimeOut = 3600;
			Database.AddColumn(Fires, new Column("CodForestry", new ColumnType(DbType.AnsiStringFixedLength, 2), ColumnProperty.Null));
			Database.Update(Fires, new[] { "CodForestry" }, new[] { "00" });
			Database.AddForeignKey("FK_Fires_CodForestry", Fires, new[] { "cod_leshoz", "CodForestry" }, Leshoz, new[] { "cod_leshoz", "cod_lesvo" });
			Database.ExecuteNonQuery(@"
			CREATE TRIGGER [dbo].[Fires_CodForestry]
				ON  [dbo].[Fires]
				AFTER INSERT, UPDATE
			AS
			BEGIN	
				if(select count(*) from inserted) > 0
				begin					
					update Fires set CodForestry = '00' where id in (select id from inserted)				
				end
			END
			");
		}

		public void Revert()
		{
			Database.ExecuteNonQuery("IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Fires_CodForestry]')) drop trigger dbo.Fires_CodForestry");
			// The constraint goes before the column, since a column used by a foreign key cannot
			// be dropped.
			if (Database.ConstraintExists(Fires, "FK_Fires_CodForestry"))	Database.RemoveConstraint(Fires, "FK_Fires_CodForestry");
			if (Database.ColumnExists(Fires, "CodForestry"))	Database.RemoveColumn(Fires, "CodForestry");
		}

		#endregion
	}
}
