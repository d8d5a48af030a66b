/*
 * Creates three linked tables that record which abonents own which values of a Fires property,
 * then fills them from the _Abonent table. DataOwnerQuery rows name an entity type and up to three
 * property names, DataOwnerQueryValue rows hold values for one query, and DataOwnerQueryAbonent
 * rows tie a value to an abonent. Apply builds the tables and keys, inserts two Fires queries (one
 * on cod_leshoz, one on alo_bzo), then parses each abonent's cInsideCode into value rows and link
 * rows. Revert drops the constraints and the index before the tables, children first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(290)]
	public class v290CreateDataOwnerTable : IMigration
	{
		/// <summary>
		/// Apply and Revert share these three names, so renaming a table here changes both.
		/// </summary>
		private SchemaQualifiedObjectName dataOwnerQueryName = new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DataOwnerQuery" };
		private SchemaQualifiedObjectName dataOwnerQueryValueName = new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DataOwnerQueryValue" };
		private SchemaQualifiedObjectName dataOwnerQueryAbonentName = new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "DataOwnerQueryAbonent" };

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Создание таблиц для тиражирования данных ответственным"; }
		}

		public void Apply()
		{
			Database.AddTable(dataOwnerQueryName,
				new Column("DataOwnerQueryId", DbType.Guid, ColumnProperty.PrimaryKey, "newid()"),
				new Column("EntityType", DbType.String.WithSize(50), ColumnProperty.NotNull),
				new Column("Property1Name", DbType.String.WithSize(200), ColumnProperty.NotNull),
				new Column("Property2Name", DbType.String.WithSize(200), ColumnProperty.Null),
				new Column("Property3Name", DbType.String.WithSize(200), ColumnProperty.Null)
				);
			// The index is unique across all four columns, so a given entity type and property
			// combination can be registered only once.
			Database.AddIndex("IX_DataOwnerQuery_EntityType_Property1Name_Property2Name_Property1Name", true,
				dataOwnerQueryName, "EntityType", "Property1Name", "Property2Name", "Property3Name");

			Database.AddTable(dataOwnerQueryValueName,
				new Column("DataOwnerQueryValueId", DbType.Guid, ColumnProperty.PrimaryKey, "newid()"),
				new Column("DataOwnerQueryId", DbType.Guid, ColumnProperty.NotNull),
				new Column("Property1Value", DbType.String.WithSize(200), ColumnProperty.Null),
				new Column("Property2Value", DbType.String.WithSize(200), ColumnProperty.Null),
				new Column("Property3Value", DbType.String.WithSize(200), ColumnProperty.Null)
				);
			// Both rules are Cascade, so removing a query row also removes its value rows.
			Database.AddForeignKey("FK_DataOwnerQuery_DataOwnerQueryId_DataOwnerQueryId", dataOwnerQueryValueName, "DataOwnerQueryId",
				dataOwnerQueryName, "DataOwnerQueryId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			Database.AddTable(dataOwnerQueryAbonentName,
				new Column("DataOwnerQueryAbonentId", DbType.Guid, ColumnProperty.PrimaryKey, "newid()"),
				new Column("DataOwnerQueryValueId", DbType.Guid, ColumnProperty.NotNull),
				new Column("AbonentId", DbType.AnsiStringFixedLength.WithSize(10), ColumnProperty.NotNull)
				);
			Database.AddForeignKey("FK_DataOwnerQueryValue_DataOwnerQueryValueId_DataOwnerQueryValueId", dataOwnerQueryAbonentName, "DataOwnerQueryValueId",
				dataOwnerQueryValueName, "DataOwnerQueryValueId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			// Ties the abonent column to _Abonent.id; with cascade, deleting an abonent removes
			// its ownership links.
			Database.AddForeignKey("FK__Abonent_Id_AbonentId", dataOwnerQueryAbonentName,
				"AbonentId", "_Abonent", "id", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// The ids are generated here instead of coming from the newid() default, so the value
			// rows inserted below can reference the two query rows.
			var fireDOQId = Guid.NewGuid();
			var leshozDOQId = Guid.NewGuid();

			Database.Insert(dataOwnerQueryName,
				new[] { "DataOwnerQueryId", "EntityType", "Property1Name" },
				new[] { fireDOQId.ToString(), "Fires", "alo_bzo" });

			Database.Insert(dataOwnerQueryName,
				new[] { "DataOwnerQueryId", "EntityType", "Property1Name" },
				new[] { leshozDOQId.ToString(), "Fires", "cod_leshoz" });

			// Only abonents with a non-null cInsideCode are read, so the Split below never sees
			// null.
			var abonents = Database.ExecuteObjects(typeof(Model.Abonent01032012), "select * from _Abonent where cInsideCode is not null");
			// Maps a code key to the value row created for it, so a code shared by several
			// abonents gets one value row and one link row per abonent.
			var dataOwnerQueryValues = new Dictionary<string, Guid>();
			foreach (Model.Abonent01032012 abonent in abonents)
			{
				// Codes are space-separated, and each token may carry extra parts after '|'; only
				// the part before the first '|' is used. For example, "08040|x 123456" yields
				// "08040" and "123456".
				var insideCodes = abonent.cInsideCode.Split(' ');
				foreach (var insideCode in insideCodes)
				{
					var doqValueId = Guid.NewGuid();
					var codes = insideCode.Split('|');
					// A five-character code becomes a cod_leshoz value and a six-character code
					// becomes an alo_bzo value. Any other length is skipped, including the empty
					// token left by doubled spaces.
					if (codes[0].Trim().Length == 5)
					{
						var key = String.Format("{0}-{1}", leshozDOQId, codes[0].Trim());
						if (!dataOwnerQueryValues.ContainsKey(key))
						{
							Database.Insert(dataOwnerQueryValueName,
								new[] { "DataOwnerQueryValueId", "DataOwnerQueryId", "Property1Value" },
								new[] { doqValueId.ToString(), leshozDOQId.ToString(), codes[0].Trim() });
							dataOwnerQueryValues[key] = doqValueId;
						}
						// This insert runs for every occurrence, so an abonent that lists the same
						// code twice gets two link rows.
						Database.Insert(dataOwnerQueryAbonentName,
							new[] { "DataOwnerQueryValueId", "AbonentId" },
							new[] { dataOwnerQueryValues[key].ToString(), abonent.id });
					}
					else if (codes[0].Trim().Length == 6)
					{
						var key = String.Format("{0}-{1}", leshozDOQId, codes[0].Trim());
						if (!dataOwnerQueryValues.ContainsKey(key))
						{
							Database.Insert(dataOwnerQueryValueName,
								new[] { "DataOwnerQueryValueId", "DataOwnerQueryId", "Property1Value" },
								new[] { doqValueId.ToString(), fireDOQId.ToString(), codes[0].Trim() });
							dataOwnerQueryValues[key] = doqValueId;
						}
						Database.Insert(dataOwnerQueryAbonentName,
							new[] { "DataOwnerQueryValueId", "AbonentId" },
							new[] { dataOwnerQueryValues[key].ToString(), abonent.id });
					}
				}
			}
		}

		/// <summary>
		/// The constraints are removed first because each table is still referenced; the tables are
		/// then dropped child first.
		/// </summary>
		public void Revert()
		{
			Database.RemoveConstraint(dataOwnerQueryAbonentName, "FK__Abonent_Id_AbonentId");
			Database.RemoveConstraint(dataOwnerQueryAbonentName, "FK_DataOwnerQueryValue_DataOwnerQueryValueId_DataOwnerQueryValueId");
			Database.RemoveConstraint(dataOwnerQueryValueName, "FK_DataOwnerQuery_DataOwnerQueryId_DataOwnerQueryId");
			Database.RemoveIndex("IX_DataOwnerQuery_EntityType_Property1Name_Property2Name_Property1Name", dataOwnerQueryName);
			Database.RemoveTable(dataOwnerQueryAbonentName);
			Database.RemoveTable(dataOwnerQueryValueName);
			Database.RemoveTable(dataOwnerQueryName);
		}
	}
}
