/*
 * Creates three tables in the Yasen schema, links them by foreign keys to each other and to the
 * existing Leshoz, RNK and Dinamika tables, and tags each new table with a Caption extended
 * property through raw SQL. Apply builds LeshozPart first because DinamikaKvartal later points a
 * key at it. Revert undoes the work in reverse, dropping every constraint before any table so that
 * no drop is blocked by a reference.
 */
namespace UpdateDb.Galretia.Year2012
{
	using System;
	using ELNOVIK.Migrator.Framework;

	[Migration(390)]
	public class v390AddLeshozPartTable : IMigration
	{
		#region IMigration Members
		/// <summary>
		/// Every schema call in Apply and Revert goes through this provider, so it must be assigned
		/// before either method runs.
		/// </summary>
		public ITransformationProvider Database { get; set; }
		/// <summary>
		/// Readable description of the migration; it plays no part in the schema changes.
		/// </summary>
		public string Name
		{
			get
			{
				return "Добавление таблиц урочищ";
			}
		}

		public void Apply()
		{
			//Урочища леса
			Database.AddTable(
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" },
				new Column("LeshozPartId", ColumnType.Guid(), ColumnProperty.NotNull | ColumnProperty.PrimaryKey, "NewID()"),
				new Column("LeshozId", new ColumnType(System.Data.DbType.AnsiStringFixedLength, 6), ColumnProperty.NotNull),
				new Column("LesvoId", new ColumnType(System.Data.DbType.AnsiStringFixedLength, 2), ColumnProperty.NotNull),
				new Column("Name", ColumnType.NVarchar(50), ColumnProperty.NotNull)
			);
			// Composite key: the pair (LeshozId, LesvoId) must match an existing (cod_leshoz,
			// cod_lesvo) row in Leshoz, and both referential actions are Cascade, so changes to
			// the parent row carry over to its parts.
			Database.AddForeignKey("FK_Leshoz_cod_leshoz_cod_lesvo",
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" }, new string[] { "LeshozId", "LesvoId" },
				"Leshoz", new string[] { "cod_leshoz", "cod_lesvo" },
				ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// Keeps part names unique within one (LeshozId, LesvoId) pair, while the same name may
			// repeat under a different pair.
			Database.AddUniqueConstraint("IX_LeshozPart_LeshozId_LesvoId_Name",
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" },
				new[] { "LeshozId", "LesvoId", "Name" });

			// уарочища RNK
			Database.AddTable(
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPartRNK" },
				new Column("LeshozPartRnkId", ColumnType.Guid(), ColumnProperty.NotNull | ColumnProperty.PrimaryKey, "NewID()"),
				new Column("RnkId", new ColumnType(System.Data.DbType.AnsiStringFixedLength, 11), ColumnProperty.NotNull),
				new Column("Kvartal", ColumnType.NVarchar(200), ColumnProperty.NotNull)
			);

			// Each mapping row must reference an existing RNK row by rn_kod, with the same
			// cascading actions as LeshozPart.
			Database.AddForeignKey("FK_RNK_rn_kod",
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPartRNK" }, new string[] { "RnkId" },
				"RNK", new string[] { "rn_kod" },
				ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// Created after LeshozPart, because the foreign key added below references
			// LeshozPart.LeshozPartId.
			Database.AddTable(
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" },
				new Column("DinamikaKvartalId", ColumnType.Guid(), ColumnProperty.NotNull | ColumnProperty.PrimaryKey, "NewID()"),
				new Column("DinamikaId", new ColumnType(System.Data.DbType.AnsiStringFixedLength, 10), ColumnProperty.NotNull),
				new Column("LeshozPartId", ColumnType.Guid(), ColumnProperty.Null),
				new Column("Kvartal", ColumnType.NVarchar(100), ColumnProperty.NotNull),
				new Column("Vydel", ColumnType.NVarchar(200), ColumnProperty.Null)
			);
			Database.AddForeignKey("FK_Dinamika_DinamikaId",
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" }, new[] { "DinamikaId" },
				"Dinamika", new[] { "id" },
				ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// LeshozPartId is nullable, so a quarter may have no part. NoAction means a LeshozPart
			// row still referenced here cannot be deleted or rekeyed until these rows are cleared.
			Database.AddForeignKey("FK_LeshozPart_LeshozPartId",
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" }, new[] { "LeshozPartId" },
				new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" }, new[] { "LeshozPartId" },
				ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

			// These calls use SQL Server's sp_addextendedproperty directly, so they need the
			// tables created above to exist already.
			Database.ExecuteNonQuery(@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Урочища' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'LeshozPart'");
			Database.ExecuteNonQuery(@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Квартала пожара' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'DinamikaKvartal'");
			Database.ExecuteNonQuery(@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Сопоставление кварталов и районов' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'LeshozPartRNK'");
		}

		public void Revert()
		{
			// Foreign keys go first, starting with the one into LeshozPart, so that dropping
			// LeshozPart below is not refused while DinamikaKvartal still references it.
			Database.RemoveConstraint(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" }, "FK_LeshozPart_LeshozPartId");
			Database.RemoveConstraint(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" }, "FK_Dinamika_DinamikaId");
			Database.RemoveConstraint(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPartRNK" }, "FK_RNK_rn_kod");
			Database.RemoveConstraint(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" }, "FK_Leshoz_cod_leshoz_cod_lesvo");
			Database.RemoveConstraint(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" }, "IX_LeshozPart_LeshozId_LesvoId_Name");
			// Once all keys are gone the three tables are independent, so their drop order no
			// longer matters.
			Database.RemoveTable(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPart" });
			Database.RemoveTable(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "LeshozPartRNK" });
			Database.RemoveTable(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DinamikaKvartal" });
		}
		#endregion
	}
}
