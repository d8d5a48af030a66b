/*
 * Reworks the Ter table so that a code can have one row per year, keyed by a Guid TerId, and
 * repoints ten dependent tables plus AnalyticRate at that key. Apply runs strictly in sequence: it
 * disables one trigger and drops another, removes the old keys, adds the TerId/Year columns and
 * the new primary key, stamps the 2012 Guids onto existing Ter rows, adds the new foreign keys,
 * then fills each dependent table through convertOldTerToNew before dropping the old code columns.
 * convertOldTerToNew reads distinct code/year pairs and asks getTerGuidbyYear for each one, which
 * creates any missing Ter row for that year before returning its Guid. The static guids map,
 * filled by getGuidList, gates every update: dependent rows whose code is absent from it keep a
 * null TerId.
 */
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using System.Data;
using System.Linq;
using System;
using System.Collections.Generic;
using UpdateDb.Galretia.Helpers;
using System.Data.SqlClient;

namespace UpdateDb.Galretia.Year2012
{

    [Migration(1310)]
    public class v1310MakeTerByYears : IMigration
    {
        /// <summary>
        /// Every schema and data step below goes through this provider, so it must be set before
        /// Apply is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Разбиение справочника субъектов по годам"; } }

        /// <summary>
        /// Schema-qualified handles for the framework calls. convertOldTerToNew takes plain table
        /// strings instead, which is why the Yasen tables are written there as "Yasen.PeopleType"
        /// and so on.
        /// </summary>
        SchemaQualifiedObjectName PeopleType = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "PeopleType" };
        SchemaQualifiedObjectName TechnicType = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicType" };
        SchemaQualifiedObjectName TklProject = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TklProject" };
        SchemaQualifiedObjectName ISDMFire = new SchemaQualifiedObjectName { Schema = "dbo", Name = "ISDMFire" };
        SchemaQualifiedObjectName AnalyticRate = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "AnalyticRate" };

        SchemaQualifiedObjectName ALO = new SchemaQualifiedObjectName { Schema = "dbo", Name = "ALO" };
        SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leshoz" };
        SchemaQualifiedObjectName MeteoKPO = new SchemaQualifiedObjectName { Schema = "dbo", Name = "MeteoKPO" };
        SchemaQualifiedObjectName MeteoStation = new SchemaQualifiedObjectName { Schema = "dbo", Name = "MeteoStation" };
        SchemaQualifiedObjectName Okatok = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" };
        SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Ter" };
        SchemaQualifiedObjectName RNK = new SchemaQualifiedObjectName { Schema = "dbo", Name = "RNK" };
        SchemaQualifiedObjectName TerritoryCharacteristic = new SchemaQualifiedObjectName { Schema = "dbo", Name = "TerritoryCharacteristic" };

        /// <summary>
        /// Static and shared by all instances. getGuidList must fill it before any
        /// convertOldTerToNew call, or every ContainsKey check fails and no dependent row gets a
        /// TerId. Indexer assignment overwrites, so a second fill does not throw on duplicate keys.
        /// </summary>
        static Dictionary<string, Guid> guids = new Dictionary<string, Guid>();


        public void Apply()
        {
            Database.CommandTimeOut = 120;

            // Disabled for the duration of the MeteoKPO rewrites and re-enabled as the last step
            // of Apply, so the mass updates do not fire it.
            Database.ExecuteNonQuery("DISABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");
            // This trigger is dropped, not disabled, and Apply does not recreate it.
            Database.ExecuteNonQuery("IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Okatok_set_terId]')) DROP TRIGGER [dbo].[Okatok_set_terId]");

            // Every foreign key that points at Ter has to go before PK_TER can be dropped and
            // replaced by a key on the new TerId column.
            Database.RemoveConstraint(ALO, "FK_ALO_REFERENCE_TER");
            Database.RemoveConstraint(Leshoz, "FK_Leshoz_ter_Ter");
            Database.RemoveConstraint(MeteoKPO, "FK_MeteoKPO_Ter");
            Database.RemoveConstraint(MeteoStation, "FK_MeteoStation_Ter");
            Database.RemoveConstraint(Okatok, "FK_Okatok_Ter_TerId");
            Database.RemoveConstraint(PeopleType, "FK_PeopleType_Ter");
            Database.RemoveConstraint(TechnicType, "FK_TechnicType_Ter");
            Database.RemoveConstraint(Ter, "FK_Ter_OkrugId_Okrug");
            Database.RemoveConstraint(RNK, "FK_Ter_Ter_TerId");
            Database.RemoveConstraint(TerritoryCharacteristic, "FK_TerritoryCharacteristic_Ter");
            Database.RemoveConstraint(TklProject, "FK_TklProject_Ter");
            // This is the only constraint checked for existence first; the others are removed
            // without a check.
            if (Database.ConstraintExists(ISDMFire, "FK_ISDMFire_Ter"))
                Database.RemoveConstraint(ISDMFire, "FK_ISDMFire_Ter");
            Database.RemoveConstraint(Ter, "PK_TER");
            Database.RemoveConstraint(AnalyticRate, "FK_AnalyticRate_Ter");


            // If TerId already exists, its current values are kept. Otherwise the NewId() default
            // gives every existing row its own Guid, so the primary key below can be created on a
            // non-null, unique column.
            if (!Database.ColumnExists("Ter", "TerId"))
                Database.AddColumn("Ter", new Column("TerId", ColumnType.Guid, ColumnProperty.NotNull, "NewId()"));
            // Existing rows start with the current calendar year. Only codes found in guids are
            // reset to 2012 further down.
            Database.AddColumn("Ter", new Column("Year", ColumnType.Int16, ColumnProperty.NotNull, "Year(GetDate())"));
            Database.AddPrimaryKey("PK_Ter_TerId", "Ter", new string[] { "TerId" });

            // These four tables keep their code in a differently named column (alo_ter, ter,
            // id_ter, id_ter), so a fresh nullable TerId is simply added alongside it.
            Database.AddColumn(ALO, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(Leshoz, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(MeteoKPO, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(MeteoStation, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));

            // These six tables already use the name TerId for the old code. It is renamed to
            // TerIdOld so the new Guid column can take the name, and the old value stays readable
            // as the source for convertOldTerToNew.
            Database.RenameColumn(Okatok, "TerId", "TerIdOld");
            Database.RenameColumn(PeopleType, "TerId", "TerIdOld");
            Database.RenameColumn(TechnicType, "TerId", "TerIdOld");
            Database.RenameColumn(RNK, "TerId", "TerIdOld");
            Database.RenameColumn(TerritoryCharacteristic, "TerId", "TerIdOld");
            Database.RenameColumn(TklProject, "TerId", "TerIdOld");

            Database.AddColumn(Okatok, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(PeopleType, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(TechnicType, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(RNK, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(TerritoryCharacteristic, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));
            Database.AddColumn(TklProject, new Column("TerId", ColumnType.Guid, ColumnProperty.Null, null));

            // AnalyticRate is emptied rather than converted, so none of its rows survive. The
            // index is dropped around the type change because SQL Server will not alter a column
            // that an index depends on.
            Database.Delete(AnalyticRate);
            Database.RemoveIndex("IX_AnalyticRate_TerId_Date", AnalyticRate);
            Database.ChangeColumn(AnalyticRate, "TerId", ColumnType.Guid, true);
            Database.AddIndex("IX_AnalyticRate_TerId_Date", false, AnalyticRate, "TerId", "Date");

            getGuidList();
            // Maps each code to its 2012 Guid. For example, "05" maps to
            // GetGuidForYearAndTer(guids["05"], 2012), the same value getTerGuidbyYear later
            // computes for ("05", 2012).
            Dictionary<string, Guid> guidsByYear = new Dictionary<string, Guid>();
            foreach (var x in guids)
                guidsByYear[x.Key] = PriravoDictionaryHelper.GetGuidForYearAndTer(x.Value, 2012);
            var allTers = new List<string>();
            // Codes are trimmed so that padded values in the ter column still match the dictionary
            // keys.
            using (var reader = Database.ExecuteReader("select ter from dbo.Ter"))
                while (reader.Read())
                    allTers.Add(reader["ter"].ToString().Trim());

            // Only Ter rows whose code is in guidsByYear get the deterministic Guid and Year 2012.
            // Any other row keeps its NewId() Guid and the current year, and getTerGuidbyYear
            // never looks it up.
            allTers.ForEach(x => { if (guidsByYear.ContainsKey(x)) Database.ExecuteNonQuery(string.Format("update dbo.Ter set TerId='{0}', Year='{1}' where ter='{2}'", guidsByYear[x], 2012, x)); });

            // The foreign keys are in place before the data fill, so every TerId written
            // afterwards must already exist in Ter. getTerGuidbyYear inserts the row first to keep
            // that true. ALO, RNK, TerritoryCharacteristic and TklProject pass Cascade as the last
            // rule; the rest pass NoAction.
            Database.AddForeignKey("FK_ALO_TerId_Ter_TerId", ALO, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Leshoz_TerId_Ter_TerId", Leshoz, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_MeteoKPO_TerId_Ter_TerId", MeteoKPO, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_MeteoStation_TerId_Ter_TerId", MeteoStation, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Okatok_TerId_Ter_TerId", Okatok, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_PeopleType_TerId_Ter_TerId", PeopleType, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_TechnicType_TerId_Ter_TerId", TechnicType, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_RNK_TerId_Ter_TerId", RNK, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_TerritoryCharacteristic_TerId_Ter_TerId", TerritoryCharacteristic, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_TklProject_TerId_Ter_TerId", TklProject, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_AnalyticRate_TerId_Ter_TerId", AnalyticRate, "TerId", Ter, "TerId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

            // The second argument is a SQL expression for the row's year: a plain column, a Year()
            // over a date column, or null. With null, every row is mapped to its 2012 Ter row.
            convertOldTerToNew("ALO", "Year", "alo_ter");
            convertOldTerToNew("Leshoz", "Year", "ter");
            convertOldTerToNew("MeteoKPO", "Year(dDate)", "id_ter");
            convertOldTerToNew("MeteoStation", null, "id_ter");
            convertOldTerToNew("Okatok", null, "TerIdOld");
            convertOldTerToNew("Yasen.PeopleType", "Year", "TerIdOld");
            convertOldTerToNew("Yasen.TechnicType", "Year", "TerIdOld");
            convertOldTerToNew("RNK", null, "TerIdOld");
            convertOldTerToNew("TerritoryCharacteristic", "Year", "TerIdOld");
            convertOldTerToNew("Yasen.TklProject", "Year(ModifyDate)", "TerIdOld");

            // Applied to five of the ten converted tables, only after their TerId values have been
            // filled.
            Database.ChangeColumn("Leshoz", "TerId", ColumnType.Guid, true);
            Database.ChangeColumn("MeteoStation", "TerId", ColumnType.Guid, true);
            Database.ChangeColumn("Okatok", "TerId", ColumnType.Guid, true);
            Database.ChangeColumn("RNK", "TerId", ColumnType.Guid, true);
            Database.ChangeColumn("TerritoryCharacteristic", "TerId", ColumnType.Guid, true);

            // The old code columns are dropped last, because convertOldTerToNew reads them. Where
            // an index covers the old column, the index is removed first and then rebuilt under
            // the same name with the new TerId in its place.
            Database.RemoveColumn(ALO, "alo_ter");
            Database.RemoveColumn(Leshoz, "ter");
            Database.RemoveColumn(MeteoKPO, "id_ter");
            Database.RemoveColumn(MeteoStation, "id_ter");
            // Unlike the other index drops, this one is guarded by an existence check.
            if(Database.IndexExists("IX_Okatok_TerId", Okatok))
                Database.RemoveIndex("IX_Okatok_TerId", Okatok);
            Database.RemoveColumn(Okatok, "TerIdOld");
            Database.RemoveIndex("IX_PeopleType_TipCode_Name_TerId_Year", PeopleType);
            Database.RemoveColumn(PeopleType, "TerIdOld");
            Database.AddIndex("IX_PeopleType_TipCode_Name_TerId_Year", false, PeopleType, "TipCode", "Name", "TerId", "Year");
            Database.RemoveIndex("IX_TechnicType_SrCode_Name_TerId_Year", TechnicType);
            Database.RemoveColumn(TechnicType, "TerIdOld");
            Database.AddIndex("IX_TechnicType_SrCode_Name_TerId_Year", false, TechnicType, "SrCode", "Name", "TerId", "Year");
            Database.RemoveColumn(RNK, "TerIdOld");
            Database.RemoveIndex("IX_TerritoryCharacteristic_TerId_Year", TerritoryCharacteristic);
            Database.RemoveColumn(TerritoryCharacteristic, "TerIdOld");
            Database.AddIndex("IX_TerritoryCharacteristic_TerId_Year", false, TerritoryCharacteristic, "TerId", "Year");
            Database.RemoveColumn(TklProject, "TerIdOld");

            Database.ExecuteNonQuery("ENABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");
            
        }

        /// <summary>
        /// Fills tableName.TerId from the old code in terColumnName. Each distinct code (and year,
        /// when yearOrDateColumnName is given) leads to one getTerGuidbyYear call, which may insert
        /// a Ter row, followed by one UPDATE over all rows with that code and year. Rows with a
        /// null code are never selected and keep TerId null.
        /// </summary>
        private void convertOldTerToNew(string tableName, string yearOrDateColumnName, string terColumnName)
        {
            // A non-empty year expression splits rows by year; otherwise every row is treated as
            // 2012.
            if (!string.IsNullOrEmpty(yearOrDateColumnName))
            {
                var allTersYears = new List<dynamic>();
                // The year expression is aliased to "year", so a computed form such as Year(dDate)
                // can be read back by that name. Example: a MeteoKPO row with id_ter '05' and a
                // dDate in 2013 gives the pair ('05', 2013).
                using (var reader = Database.ExecuteReader(string.Format("select distinct {0}, {2} as year from {1} where {0} is not null",
                    terColumnName, tableName, yearOrDateColumnName)))
                    while (reader.Read())
                        allTersYears.Add(new { ter = reader[terColumnName].ToString().Trim(), year = reader["year"] });
                
                // Continuing that example: getTerGuidbyYear('05', 2013) makes sure Ter has a
                // ('05', 2013) row, and then MeteoKPO gets that Guid where id_ter='05' and
                // Year(dDate)='2013'. The WHERE clause repeats the same year expression, so only
                // rows from that year are touched.
                allTersYears.ForEach(x => 
                {
                    // x is dynamic, so the year read from the reader is converted to short at run
                    // time.
                    var year = (short)x.year;
                    // Codes missing from guids are skipped entirely, which also spares
                    // getTerGuidbyYear from looking up a key it does not have.
                    if (guids.ContainsKey(x.ter))
                        Database.ExecuteNonQuery(string.Format("update {3} set TerId='{0}' where {4}='{2}' and {5}='{1}'", 
                            this.getTerGuidbyYear(x.ter, year), year, x.ter, tableName, terColumnName, yearOrDateColumnName));
                });
            }
            else
            {
                var allTersYears = new List<dynamic>();
                // Without a year, only distinct codes are read, and one UPDATE per code covers all
                // of that code's rows.
                using (var reader = Database.ExecuteReader(string.Format("select distinct {0} from {1} where {0} is not null",
                    terColumnName, tableName)))
                    while (reader.Read())
                        allTersYears.Add(new { ter = reader[terColumnName].ToString().Trim() });

                allTersYears.ForEach(x => 
                {
                    // Every row in these tables maps to the 2012 Ter row, which Apply has already
                    // tagged. getTerGuidbyYear therefore finds the row and inserts nothing for
                    // codes present in Ter.
                    var year = (short)2012;
                    if (guids.ContainsKey(x.ter))
                        Database.ExecuteNonQuery(string.Format("update {2} set TerId='{0}' where {3}='{1}'", 
                            this.getTerGuidbyYear(x.ter, year), x.ter, tableName, terColumnName));
                });
            }
        }

        /// <summary>
        /// Fixed base identifiers by region code. Together with a year, each gives that year's
        /// TerId through PriravoDictionaryHelper.GetGuidForYearAndTer, so the same pair always
        /// maps to the same identifier.
        /// </summary>
        private void getGuidList()
        {
            guids["01"] = new Guid("7579aff0-ac92-4da4-a640-68e9921a9fd9");
            guids["03"] = new Guid("a2ec849c-52c0-45ef-9daa-8e4d9fe6c227");
            guids["04"] = new Guid("160f84e1-d62d-45df-96b9-a2e0aa644838");
            guids["05"] = new Guid("3a469084-3e66-4d61-9871-7c62998e1e2a");
            guids["07"] = new Guid("1e128023-a964-48b4-9956-21cfff9cd615");
            guids["08"] = new Guid("c5c7959a-0e53-4eb3-a3b4-0dcd37f2d299");
            guids["10"] = new Guid("1a5e410b-e750-48eb-809c-967ea7da4d46");
            guids["11"] = new Guid("3bfb2b48-479c-4b23-a880-e29dfe729bb9");
            guids["11100"] = new Guid("538da08b-0b3b-4732-9acd-16be94f7f88d");
            guids["12"] = new Guid("59f9c130-12aa-4131-98a5-3adf98d0a71a");
            guids["14"] = new Guid("c6f45514-fe75-41c4-835b-7b893fc44055");
            guids["15"] = new Guid("735422ee-e132-4403-9819-8a810d347c7b");
            guids["17"] = new Guid("b1967fde-fead-4403-b64b-421711f87476");
            guids["18"] = new Guid("68e8f570-8e8f-40fc-9b91-a50f78059cba");
            guids["19"] = new Guid("4df8aff5-a1df-43af-b7a3-d677059b14ae");
            guids["20"] = new Guid("84428f31-35e1-4506-aeca-8e189862c903");
            guids["22"] = new Guid("9d1eadc6-8694-4d5d-b555-0d574d045f35");
            guids["24"] = new Guid("9e72d1b3-7a78-40c3-aa74-d02f02abb24c");
            guids["25"] = new Guid("831f713c-2139-4fc6-8aaa-813f07e5666a");
            guids["25100"] = new Guid("6d71dd07-b7d9-490b-a7f2-918996b048d8");
            guids["26"] = new Guid("c2996945-55f2-46c3-befa-10ee0b0fe37a");
            guids["27"] = new Guid("8bf24fd8-16df-4a93-baa5-5b5ff283665a");
            guids["28"] = new Guid("98579532-505c-453b-8560-949d61a072b5");
            guids["29"] = new Guid("e2e66784-a1d4-4941-aa0e-33d183d63455");
            guids["30"] = new Guid("d34e0fb5-ad1d-4336-b53f-1851a657918d");
            guids["32"] = new Guid("309ffb71-823d-4516-a274-c7d467e43e84");
            guids["33"] = new Guid("7379d9b9-959c-4e81-a627-a3a1b1b99987");
            guids["34"] = new Guid("bc3a4541-92eb-47f7-b137-997169ec8317");
            guids["36"] = new Guid("cbb669e1-fc37-4411-b260-e9568da6f062");
            guids["37"] = new Guid("6a60a3b4-7ac6-4751-8979-f39987f714f6");
            guids["38"] = new Guid("2d8de9d5-714a-4b39-bc38-e6cdbf0e2db2");
            guids["40"] = new Guid("aba35a3f-5add-4ff2-a5ae-017f31486ba8");
            guids["41"] = new Guid("3458b0e1-8301-4c55-9a0b-c87824e3b745");
            guids["42"] = new Guid("fd908231-8285-4334-b623-54eecf01b55f");
            guids["44"] = new Guid("9107a093-a22b-498c-b856-736cbfb07799");
            guids["45"] = new Guid("68a7599e-2b69-4b05-80fd-f25930a098e7");
            guids["46"] = new Guid("d996178c-343c-4480-b3c6-01b690ae936f");
            guids["47"] = new Guid("91395a27-6629-4aa2-86fb-80856d7a1f38");
            guids["49"] = new Guid("3019953c-1570-4e69-95d4-75862d7d19e0");
            guids["50"] = new Guid("226f96e7-0c46-4daa-b687-5b8c4ef0ac15");
            guids["52"] = new Guid("d031c671-8529-42cc-b0e3-b267e6fded9f");
            guids["53"] = new Guid("48698391-b11b-47ab-b9fc-58666c71f7ed");
            guids["54"] = new Guid("8fd5f8cf-70b2-4643-b9e3-e20f265a4c05");
            guids["56"] = new Guid("06311432-4ffb-43be-8393-b562331fef51");
            guids["57"] = new Guid("885595f9-0124-420c-98c1-afd4b2efc77c");
            guids["58"] = new Guid("482c2156-e1fd-4c17-ab76-c9992ad1cf56");
            guids["60"] = new Guid("6cd74bf5-fa17-4354-aec9-839049204a5d");
            guids["61"] = new Guid("b26b81a1-1fcf-4590-a7de-0e17df49bd35");
            guids["63"] = new Guid("6bdc3946-7933-42bb-937c-c0e2a1beaf06");
            guids["64"] = new Guid("cc554f17-818e-4a20-9ddd-6e90ad980afa");
            guids["65"] = new Guid("fea16338-001a-4c4d-a738-7d2b0785e966");
            guids["66"] = new Guid("401a12d9-5d07-4737-a3dd-8a5f7ddf3fdd");
            guids["68"] = new Guid("bc686b07-006a-4277-912e-e9586abf9368");
            guids["69"] = new Guid("e4492519-538b-4d86-84d6-35a7ca7d22c4");
            guids["70"] = new Guid("267e7cba-c2d1-4c2f-8cae-91b7600db4c4");
            guids["71"] = new Guid("3168e455-90f3-465d-b091-50d3fdf959eb");
            guids["71100"] = new Guid("7e4e31d3-242f-4f5d-a9b4-62933030784e");
            guids["71140"] = new Guid("eaaf9ae1-e280-4890-bdeb-a68c8c4c1f42");
            guids["73"] = new Guid("b65d20d7-55c5-4362-be63-5b1bcf6dc044");
            guids["75"] = new Guid("cc14f7a5-33c6-47c7-8773-bbbaea391c97");
            guids["76"] = new Guid("dbc3adba-449e-42fa-9149-2e441c1c6550");
            guids["76100"] = new Guid("a5f12c43-1a94-4af9-8470-0c1739546766");
            guids["77"] = new Guid("37cf6121-7be0-4753-a76d-32c332fbec9c");
            guids["78"] = new Guid("ec2a1f9e-bba1-4236-9ecf-4a603f3f77ff");
            guids["79"] = new Guid("700324e2-8ca2-4f68-8e62-0b435f660d8c");
            guids["80"] = new Guid("319ad592-ebc4-431a-b6ee-a7ddf3414c30");
            guids["81"] = new Guid("309b8412-ca22-4b77-b908-ec7380d080b9");
            guids["82"] = new Guid("c764ee80-4745-426e-ace1-e98d377aaea8");
            guids["83"] = new Guid("25d53b3f-93d0-4db1-b2a0-6cb341d8dcca");
            guids["84"] = new Guid("04be750b-2643-4a42-94d5-e6a665355b41");
            guids["85"] = new Guid("11c3779d-f86f-4faa-8558-b63c099b2961");
            guids["86"] = new Guid("d37b0e97-d01c-41cb-9b9f-00bdb1ed050b");
            guids["87"] = new Guid("59d56cad-0a21-49d9-97ba-af6625858cf7");
            guids["88"] = new Guid("ceba92bc-9248-4795-a258-945712fe2571");
            guids["89"] = new Guid("8b140521-596e-4ed2-a352-0745b4a34a9b");
            guids["90"] = new Guid("eb5dfa5c-8360-4662-9bd1-927901c6cb85");
            guids["91"] = new Guid("d422f513-1787-46f7-8db1-273712db959a");
            guids["92"] = new Guid("e28d8bc9-e67c-4245-b2ad-244720bb73a4");
            guids["93"] = new Guid("4476b71b-4acd-4262-9020-b993c45a3a5b");
            guids["94"] = new Guid("253e43b0-460f-49c7-9a5b-e21ff957052e");
            guids["95"] = new Guid("49a3ad98-413a-41f7-a986-8100785a7dde");
            guids["96"] = new Guid("e90e5a3c-2d73-441c-8d1c-0099735e07c7");
            guids["97"] = new Guid("d21ea47d-2d9b-42aa-b023-d14a374c6e13");
            guids["98"] = new Guid("a1fd7d74-d61c-464f-8a43-5b859e77be26");
            guids["99"] = new Guid("ec6eda4b-d8fa-4ca2-8489-db565cc4947e");
        }

        /// <summary>
        /// Returns the Guid for a code and year, derived from the code's base Guid, so repeated
        /// calls for the same pair give the same value. As a side effect it makes sure a matching
        /// Ter row exists, which the foreign keys need before any dependent row can reference that
        /// Guid. Throws KeyNotFoundException if terCode is not in guids; callers check ContainsKey
        /// first.
        /// </summary>
        private Guid getTerGuidbyYear(string terCode, short year)
        {
            // Only Value is used; the key half of the pair is never read.
            var guidsByYear = new KeyValuePair<string, Guid>(terCode, PriravoDictionaryHelper.GetGuidForYearAndTer(guids[terCode], year));
            // If Ter has no row for this code and year, the 2012 row is copied under the new Guid
            // and year. Its OkrugId is remapped to the GalnoLin.Okrug row of the target year that
            // has the same cod as the 2012 row's Okrug. With no 2012 row, a placeholder is
            // inserted that uses the code as its name, with act 0 and a null OkrugId.
            Database.ExecuteNonQuery(string.Format(@"
if not exists(select * from Ter where ter='{0}' and Year='{1}')
begin
	if exists(select * from Ter where ter='{0}' and Year = '2012')	
		insert into Ter ([ter],[name_ter],[act],[OkrugId],[TerId],[Year]) 
				select ter, name_ter, act, 
				(select top(1)id 
				from GalnoLin.Okrug 
				where year = '{1}'
				and cod = (select top(1)cod from GalnoLin.Okrug as o where id = ter.OkrugId)
				) as OkrugId, 
				'{2}', {1}
				from ter
				where ter = '{0}' and year = '2012'
	else
		insert into Ter([ter],[name_ter],[act],[OkrugId],[TerId],[Year])  values ('{0}','{0}', 0, NULL, '{2}', '{1}')
end", terCode, year, guidsByYear.Value));

            // Returned whether a row was inserted or already existed. The caller writes it into
            // the dependent table.
            return guidsByYear.Value;
        }

        public void Revert()
        {
        }
    }
}
