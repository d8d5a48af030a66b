/*
 * Schema migration 1220 gives the ALO table a generated Guid key, AloId, and a Year column, then
 * repoints nine dependent tables at that key. Apply runs as one fixed sequence. It drops every
 * foreign key into ALO and then ALO's primary key, adds AloId and Year, and makes AloId the key.
 * It then adds nullable AloId columns to the dependants, links them with new foreign keys, and
 * fills them from the old code columns. Last, it drops those old columns and rebuilds the indexes
 * that used them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1220)]
	public partial class v1220MakeAloByYears : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Разбиение справочника авиаотделения по годам";
			}
		}

		public void Apply()
		{
			// The timeout is raised before the long data updates below. The MeteoKPO trigger is
			// disabled so that updates to that table do not fire it, and it is re-enabled as the
			// last step.
			Database.CommandTimeOut = 6000;
			Database.ExecuteNonQuery("DISABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");

			checkGuidList();

			#region Удаление ограничений
			// These four are checked with ConstraintExists first, whereas the fixed set after
			// IX_FIRES is removed unconditionally, so Apply stops if any of those keys is missing.
			if (Database.ConstraintExists("_temp_Nalet", "FK_NALET_REFERENCE_ALO_temp"))
				Database.RemoveConstraint("_temp_Nalet", "FK_NALET_REFERENCE_ALO_temp");

			if (Database.ConstraintExists("_temp_Fires", "FK_Fires_alo_bzo_ALO_temp"))
				Database.RemoveConstraint("_temp_Fires", "FK_Fires_alo_bzo_ALO_temp");

			if (Database.ConstraintExists("_temp_NaletOsmotr", "FK_NALETOSM_REFERENCE_ALO_temp"))
				Database.RemoveConstraint("_temp_NaletOsmotr", "FK_NALETOSM_REFERENCE_ALO_temp");

			if (Database.ConstraintExists("_temp_Material", "FK_MATERIAL_REFERENCE_ALO_temp"))
				Database.RemoveConstraint("_temp_Material", "FK_MATERIAL_REFERENCE_ALO_temp");

			if (Database.IndexExists("IX_FIRES", "Fires"))
				Database.RemoveIndex("IX_FIRES", "Fires");

			// SQL Server refuses to drop a primary key while foreign keys still reference it, so
			// all nine keys into ALO are removed before PK_ALO at the end of this region.
			Database.RemoveConstraint("Fires", "FK_Fires_alo_bzo_ALO");
			Database.RemoveConstraint("MeteoScale", "FK_METEOSCA_REFERENCE_ALO");
			Database.RemoveConstraint("Nalet", "FK_NALET_REFERENCE_ALO");
			Database.RemoveConstraint("NaletOsmotr", "FK_NALETOSM_REFERENCE_ALO");
			Database.RemoveConstraint("Material", "FK_MATERIAL_REFERENCE_ALO");
			Database.RemoveConstraint("MeteoStation", "FK_METEOSTA_REFERENCE_ALO");
			Database.RemoveConstraint("DinLS", "FK_DINLS_REFERENCE_ALO");
			Database.RemoveConstraint("MeteoKPO", "FK_METEOKPO_REFERENCE_ALO");
			Database.RemoveConstraint("Leshoz", "FK_Leshoz_ALO");
			Database.RemoveConstraint("ALO", "PK_ALO");
			#endregion

			#region Добавление полей AloId, Year
			// Adding a NOT NULL column with a default fills every existing row, so each ALO row
			// gets its own NewId() value and AloId can become the primary key further down.
			if (!Database.ColumnExists("ALO", "AloId"))
				Database.AddColumn("ALO", new Column("AloId", ColumnType.Guid(), ColumnProperty.NotNull, "NewId()"));

			if (!Database.ColumnExists("dbo.ALO", "Year"))
				Database.AddColumn("ALO", new Column("Year", ColumnType.Int16(), ColumnProperty.NotNull, "Year(GetDate())"));
			else
			{
				// An existing Year is rebuilt as Int16 NOT NULL with a current-year default. Its
				// values are copied into YearTemp, the old column is dropped and YearTemp is
				// renamed, so the data survives; dropping before copying would lose it.
				Database.AddColumn("ALO", new Column("YearTemp", ColumnType.Int16(), ColumnProperty.NotNull, "Year(GetDate())"));
				Database.ExecuteNonQuery("update ALO set YearTemp = Year");
				Database.RemoveColumn("ALO", "Year");
				Database.RenameColumn("ALO", "YearTemp", "Year");
			}
			#endregion

			Database.AddPrimaryKey("PK_ALO_AloId", "ALO", "AloId");

			#region Добавление поля AloId
			// These columns are nullable because existing rows have no value yet; the conversions
			// below fill them.
			Database.AddColumn("Fires", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("MeteoScale", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("Nalet", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("NaletOsmotr", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("Material", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("MeteoStation", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("DinLS", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("MeteoKPO", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			Database.AddColumn("Leshoz", new Column("AloId", ColumnType.Guid(), ColumnProperty.Null));
			#endregion

			List<string> aloList = new List<string>();
			// Codes are read in ascending order. The reader is disposed before any further command
			// runs, because a connection without multiple active result sets cannot execute
			// another command while a reader is open.
			using (IDataReader reader = Database.ExecuteReader("select alo_bzo from ALO order by alo_bzo"))
			{
				while (reader.Read())
				{
					aloList.Add(reader["alo_bzo"].ToString());
				}
			}

			aloList.ForEach(x =>
			{
				// Each code is passed with the current calendar year, read from the machine clock
				// at the moment of the call.
				Guid id = getAloGuidInternal(x, DateTime.Now.Year, Database);
			});

			// The keys are created while every new AloId is still null, so existing rows cannot
			// violate them, and the conversions afterwards may write only AloId values present in
			// ALO. Leshoz alone passes NoAction for both options.
			Database.AddForeignKey("FK_Fires_AloId_ALO_AloId", "Fires", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_MeteoScale_AloId_ALO_AloId", "MeteoScale", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_Nalet_AloId_ALO_AloId", "Nalet", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_NaletOsmotr_AloId_ALO_AloId", "NaletOsmotr", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_Material_AloId_ALO_AloId", "Material", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_MeteoStation_AloId_ALO_AloId", "MeteoStation", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_DinLS_AloId_ALO_AloId", "DinLS", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_MeteoKPO_AloId_ALO_AloId", "MeteoKPO", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_Leshoz_AloId_ALO_AloId", "Leshoz", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

			// The arguments are the table, an SQL expression giving each row's year (null for
			// tables with no date), and the old code column. Material takes the year from dDoc, or
			// from dEdit when dDoc is null; NaletOsmotr takes it from its parent Nalet row.
			convertOldAloToNew("Material", "Year(ISNULL(dDoc, dEdit)) as dDoc", "alo_bzo");
			convertOldAloToNew("Nalet", "Year(dPolet) as dPolet", "alo_bzo");
			convertOldAloToNew("DinLS", "Year(dDate) as dDate", "alo_bzo");
			convertOldAloToNew("MeteoKPO", "Year(dDate) as dDate", "alo_bzo");
			convertOldAloToNew("NaletOsmotr", "(select Year(dPolet) from Nalet N where N.id = id_nalet) as dPolet", "alo_bzo");
			convertOldAloToNew("Fires", "nYear", "alo_bzo");
			convertOldAloToNew("MeteoScale", null, "alo_bzo");
			convertOldAloToNew("MeteoStation", null, "alo_bzo");
			convertOldAloToNew("Leshoz", null, "cod_avia");

			// Only these four tables have their AloId column redefined after the conversion.
			Database.ChangeColumn("Material", "AloId", ColumnType.Guid(), true);
			Database.ChangeColumn("DinLS", "AloId", ColumnType.Guid(), true);
			Database.ChangeColumn("NaletOsmotr", "AloId", ColumnType.Guid(), true);
			Database.ChangeColumn("MeteoScale", "AloId", ColumnType.Guid(), true);

			Database.RemoveColumn("Fires", "alo_bzo");

			Database.RemoveColumn("MeteoScale", "alo_bzo");

			Database.RemoveColumn("Nalet", "alo_bzo");

			// Each old Index_1 is dropped before its table's alo_bzo column, and an AloId-based
			// index is added afterwards. The unique index here fails to build if two rows share
			// id_nalet and AloId after conversion.
			Database.RemoveIndex("Index_1", "NaletOsmotr");
			Database.RemoveColumn("NaletOsmotr", "alo_bzo");
			Database.AddIndex("IX_NaletOsmotr_AloId_Id_nalet", true, "NaletOsmotr", "id_nalet", "AloId");
			
			Database.RemoveIndex("Index_1", "Material");
			Database.RemoveColumn("Material", "alo_bzo");
			Database.AddIndex("IX_Material_AloId_Id_resurs_id_dogovor_cDoc_dDoc_nPrice", true, "Material", "id_resurs", "AloId", "id_dogovor", "cDoc", "dDoc", "nPrice");

			Database.RemoveIndex("Index_1", "MeteoStation");
			Database.RemoveColumn("MeteoStation", "alo_bzo");
			Database.AddIndex("IX_MeteoStation_AloId_nCod", false, "MeteoStation", "AloId", "nCod");

			Database.RemoveColumn("DinLS", "alo_bzo");

			Database.RemoveIndex("Index_1", "MeteoKPO");
			Database.RemoveColumn("MeteoKPO", "alo_bzo");
			Database.AddIndex("IX_MeteoStation_AloId_dDate", false, "MeteoKPO", "AloId", "dDate");

			// In Leshoz the old code column is cod_avia rather than alo_bzo.
			Database.RemoveColumn("Leshoz", "cod_avia");

			Database.ExecuteNonQuery("ENABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");
		}
	}
}
