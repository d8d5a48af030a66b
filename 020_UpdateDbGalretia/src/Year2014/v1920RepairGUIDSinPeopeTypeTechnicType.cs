/*
 * Rewrites the primary keys of the Yasen.PeopleType and Yasen.TechnicType reference tables to IDs
 * derived from fixed per-code template GUIDs, and keeps the Yasen.PeopleWork and Yasen.TechnicWork
 * rows that point at them in step. Apply first clears PeopleWork rows with no DinamikaId and runs
 * the duplicate-removal scripts of two earlier migrations. It then drops the three foreign keys
 * that tie the work tables to the type tables. Next it loads each type table and its source code
 * list (Tip or Sr) into memory and re-keys every matching row, then restores the foreign keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2013;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Исправление гуидов в Yasen.PeopleType, Yasen.TechnicType по глобальному значению
    /// </summary>
    [Migration(1920L)]
    public class v1920RepairGUIDSinPeopeTypeTechnicType: IMigration
    {
        /// <summary>
        /// Human-readable migration title reported to the migration framework; it states that the
        /// GUIDs in the two reference tables are brought to template values.
        /// </summary>
        public string Name
        {
            get
            {
                return "Приведение GUIDs в справочниках PeopleType, TechnicType в шаблонным значениям";
            }
        }

        /// <summary>
        /// Set by the migration framework before Apply runs; every query and schema change below
        /// goes through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Schema-qualified table names shared by the constraint removal at the start of Apply and
        /// the foreign-key re-creation at its end.
        /// </summary>
        private readonly SchemaQualifiedObjectName technicWork = new SchemaQualifiedObjectName { Name = "TechnicWork", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName peopleType = new SchemaQualifiedObjectName { Name = "PeopleType", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName peopleWork = new SchemaQualifiedObjectName { Name = "PeopleWork", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName technicType = new SchemaQualifiedObjectName { Name = "TechnicType", Schema = "Yasen" };

        /// <summary>
        /// Template GUID per type code, keyed by the numeric Tip/Sr code. They are static and
        /// filled by indexer assignment, so a repeated Apply overwrites the entries instead of
        /// throwing on duplicate keys.
        /// </summary>
        private static readonly Dictionary<decimal, Guid> PeopleGuids = new Dictionary<decimal, Guid>();
        private static readonly Dictionary<decimal, Guid> TechnicGuids = new Dictionary<decimal, Guid>();

        /// <summary>
        /// Template GUIDs for people types, Tip codes 1 through 14. A Tip code outside this set
        /// makes the lookup in Apply throw KeyNotFoundException.
        /// </summary>
        private static void FillPeopleGuids()
        {
            PeopleGuids[1] = new Guid("A2F1B941-3CAD-4DFC-964D-ABF866BEFAD7");
            PeopleGuids[2] = new Guid("330DB151-E434-4AB6-81E6-EF22248D86DC");
            PeopleGuids[3] = new Guid("9C634242-612D-4C05-B183-493D1A5D4742");
            PeopleGuids[4] = new Guid("DC7BA76B-A9BD-431E-953B-E6B79494BE78");
            PeopleGuids[5] = new Guid("32E07026-FBC0-44ED-A687-80E6554DD85C");
            PeopleGuids[6] = new Guid("69288AFB-C6E4-4048-93E7-A4C8877FD6E2");
            PeopleGuids[7] = new Guid("E0852911-F950-420E-BCC4-98D3514C837E");
            PeopleGuids[8] = new Guid("DF2E92C6-3B34-49FB-9047-E168B1DDB284");
            PeopleGuids[9] = new Guid("1BE886F8-4965-46DC-ADFC-B758084C7648");
            PeopleGuids[10] = new Guid("0739A95F-E5A5-4663-AB38-396BF2705159");
            PeopleGuids[11] = new Guid("E2935D14-1876-44FC-8FF6-02D44A5D3E34");
            PeopleGuids[12] = new Guid("40B5B4FF-72C5-4656-993D-FC0C49463E23");
            PeopleGuids[13] = new Guid("CE7416F2-8FCA-4624-BFDD-A5E9F6380235");
            PeopleGuids[14] = new Guid("F0D1D106-5714-46BC-89BB-F795A986697D");
        }

        /// <summary>
        /// Template GUIDs for technic types: Sr codes 1 through 23 and 31 through 38. Codes 24 to
        /// 30 have no entry, so a matching TechnicType row with such a code throws on lookup.
        /// </summary>
        private static void FillTechnicGuids()
        {
            TechnicGuids[1] = new Guid("E618BE87-C88B-4D41-824B-8B8BD329EE34");
            TechnicGuids[2] = new Guid("DF5B9263-826A-4371-BC44-9519ADCABEB0");
            TechnicGuids[3] = new Guid("FC72F3FC-0713-46B7-B1AA-2D5B154D31F6");
            TechnicGuids[4] = new Guid("4E38FCA5-5561-4D9A-8ACC-C9A77F4C0164");
            TechnicGuids[5] = new Guid("AC2CB37A-6660-45C6-B6F9-64F150C633C6");
            TechnicGuids[6] = new Guid("0678D306-0286-4936-A84F-1505DEAF2736");
            TechnicGuids[7] = new Guid("290DB61B-AA96-4BA6-9D52-D55F4871DBCD");
            TechnicGuids[8] = new Guid("9DACAD75-7A23-42FF-A526-94565BC2EC2A");
            TechnicGuids[9] = new Guid("FF6CBCBC-9B52-4946-962D-EA557A9E4CB4");
            TechnicGuids[10] = new Guid("5BBD953D-8BA3-479B-AF61-BE00B386C86E");
            TechnicGuids[11] = new Guid("8BA291B3-88A8-4B8A-A637-6D887BAA679D");
            TechnicGuids[12] = new Guid("8CA69A91-0228-4D55-9185-5EF0ADE885D6");
            TechnicGuids[13] = new Guid("D74F3EDB-BE40-44D7-89CD-60FCFF2388A7");
            TechnicGuids[14] = new Guid("86C2F970-F112-4EBC-AA76-112D88BFD0D9");
            TechnicGuids[15] = new Guid("661384BE-C9E6-42AD-8204-6BA7BA9782E7");
            TechnicGuids[16] = new Guid("66B13B5A-026C-4604-8A9E-B3193FACE1BF");
            TechnicGuids[17] = new Guid("005BDCA0-DA1A-47D6-B850-FAFF95C043AB");
            TechnicGuids[18] = new Guid("29C06214-EF27-490C-B986-48C52A22A26E");
            TechnicGuids[19] = new Guid("1B19B79A-AE1D-46E9-BD38-5AAD7D43DFD1");
            TechnicGuids[20] = new Guid("47DBF827-73A6-45B2-9300-A85539C9760E");
            TechnicGuids[21] = new Guid("AEFFF129-0534-4C57-8DAD-C02DEC96A682");
            TechnicGuids[22] = new Guid("74866F1E-E2D2-4E17-8555-AF27E6409E1B");
            TechnicGuids[23] = new Guid("0BBD601C-DB12-4804-9586-119F620DF9B5");
            TechnicGuids[31] = new Guid("E3FA6A3B-3F23-45BE-9531-A53C17B3DC49");
            TechnicGuids[32] = new Guid("A4E9159E-AFBA-40C4-92C1-7DAB78D1B4FE");
            TechnicGuids[33] = new Guid("075EAE37-CDAB-4348-838A-234E952BCAC4");
            TechnicGuids[34] = new Guid("E2930917-1469-43F6-93FA-83A02F6118BE");
            TechnicGuids[35] = new Guid("D955054B-E248-406C-98D8-6F212BF0AEC3");
            TechnicGuids[36] = new Guid("B3A61565-BBC5-45BD-B9CB-7736F401FE52");
            TechnicGuids[37] = new Guid("8E20B5CF-4BD0-4412-8882-DC549C523FF4");
            TechnicGuids[38] = new Guid("49465808-8EC9-4057-8FE3-CA47EB247110");
        }

		public void Apply()
		{
		    FillPeopleGuids();
		    FillTechnicGuids();

            // Raised because the row-by-row updates below can run long on large work tables.
            Database.CommandTimeOut = 6000;

            // Removes PeopleWork rows with a null DinamikaId before any keys are rewritten, so
            // those rows are neither updated nor checked when the foreign key is re-created.
            Database.ExecuteNonQuery("delete from Yasen.PeopleWork where DinamikaId is null ");

            // Reuses the duplicate-removal SQL of the two earlier migrations, so the matching
            // below deals with rows that are already de-duplicated.
            Database.ExecuteNonQuery(string.Format(V1820RemovePeopleTypeDuplicatesFromRENTENEX.ScriptRemovePeopleTypeDuplicates));

            Database.ExecuteNonQuery(string.Format(V1830RemoveTechnicTypeDuplicates.ScriptRemoveTechnicTypeDuplicates));


            // Dropped so that a key can change in both the referencing and the referenced table
            // one statement at a time. The keys are re-created with NoAction, and that rule would
            // reject changing a PeopleType or TechnicType key that is still referenced.
            Database.RemoveConstraint(peopleWork, "FK_PeopleWork_PeopleType");
            Database.RemoveConstraint(technicWork, "FK_TechnicWork_PeopleType");
            Database.RemoveConstraint(technicWork, "FK_TechnicWork_TechnicType");


            // Snapshot of every PeopleType row taken before any update. The loop below matches
            // against these original IDs, not against re-keyed ones.
            var dataPeopleType = new List<dynamic>();
            using (var item = Database.ExecuteReader(string.Format("select PeopleTypeId, TipCode, Name, Year from Yasen.PeopleType")))
            {
                while (item.Read())
                    dataPeopleType.Add(
                        new
                            {
                                PeopleTypeId = item["PeopleTypeId"],
                                TipCode = item["TipCode"],
                                Name = item["Name"],
                                Year = item["Year"]
                            });
            }

            // Reference list of people type codes and names from the Tip table; it decides which
            // PeopleType rows get re-keyed.
            var pwNames = new List<dynamic>();
            using (var s = Database.ExecuteReader(string.Format("select tip_kod, tip_name from Tip"))) {
                while (s.Read())
                    pwNames.Add(
                        new
                            {
                                Code = s["tip_kod"],
                                Name = s["tip_name"]
                            });
            }


            pwNames.ForEach(x => {
                string name = x.Name; // очень важно Name затянуть наверх явно, иначе вылетит ошибка в Where непонятной природы
                decimal code = x.Code; // очень важно Code затянуть наверх явно, иначе вылетит ошибка в Where непонятной природы

                // A PeopleType row is re-keyed only when both its TipCode and its Name equal a Tip
                // entry; rows with a different name keep their ID. The query is lazy, but it reads
                // the in-memory snapshot, so the updates inside the loop do not affect it.
                IEnumerable<dynamic> duplicats = dataPeopleType.Where(w => w.TipCode == code && w.Name == name);

                foreach (var r in duplicats)
                {
                    var id = r.PeopleTypeId;
                    var changeGuid = PeopleGuids[code];
                    // Derives the row's new key from the code's template GUID and the row's own
                    // Year, with null for the third argument. For example, two PeopleType rows
                    // with code 3 and the same name, in different years, both start from
                    // PeopleGuids[3] but each gets an ID for its own year.
                    var changeId = PriravoDictionaryHelper.GetGuidForYearAndTer(changeGuid, r.Year, null);

                    // Child rows in PeopleWork and TechnicWork are moved to the new ID first, then
                    // the PeopleType key itself, so no reference is left pointing at an ID that no
                    // longer exists.
                    Database.ExecuteNonQuery(string.Format("update Yasen.PeopleWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", changeId, id));
                    Database.ExecuteNonQuery(string.Format("update Yasen.TechnicWork set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", changeId, id));
                    Database.ExecuteNonQuery(string.Format("update Yasen.PeopleType set PeopleTypeId = '{0}' where PeopleTypeId = '{1}'", changeId, id));
                }


            });


            // Same procedure for technic types: snapshot TechnicType, read the Sr code list, then
            // re-key the matching rows.
            var dataTechnicType = new List<dynamic>();
            using (var item = Database.ExecuteReader(string.Format("select TechnicTypeId, SrCode, Name, Year from Yasen.TechnicType")))
            {
                while (item.Read())
                    dataTechnicType.Add(
                        new
                            {
                                TechnicTypeId = item["TechnicTypeId"],
                                SrCode = item["SrCode"],
                                Name = item["Name"],
                                Year = item["Year"]
                            });
            }

            var twNames = new List<dynamic>();
            using (var s = Database.ExecuteReader(string.Format("select sr_kod, sr_name from Sr")))
            {
                while (s.Read())
                    twNames.Add(
                        new
                            {
                                Code = s["sr_kod"],
                                Name = s["sr_name"]
                            });
            }


            // As in the people loop, name and code are read into typed locals before the Where
            // comparison.
            twNames.ForEach(x => {
                string name = x.Name;
                decimal code = x.Code;

                IEnumerable<dynamic> duplicats = dataTechnicType.Where(w => w.SrCode == code && w.Name == name);

                foreach (var r in duplicats)
                {
                    var id = r.TechnicTypeId;
                    // Uses r.SrCode rather than code; the Where filter makes them equal, so the
                    // same template GUID is chosen.
                    var changeGuid = TechnicGuids[r.SrCode];
                    var changeId = PriravoDictionaryHelper.GetGuidForYearAndTer(changeGuid, r.Year, null);

                    // Only TechnicWork references TechnicType, so one child update precedes the
                    // key update.
                    Database.ExecuteNonQuery(string.Format("update Yasen.TechnicWork set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", changeId, id));
                    Database.ExecuteNonQuery(string.Format("update Yasen.TechnicType set TechnicTypeId = '{0}' where TechnicTypeId = '{1}'", changeId, id));
                }

            });




            // Re-created only after every key is rewritten. Creating a key checks the existing
            // rows, so any work row still pointing at an ID absent from the type table makes this
            // step fail.
            Database.AddForeignKey("FK_PeopleWork_PeopleType", peopleWork, "PeopleTypeId", peopleType, "PeopleTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_TechnicWork_PeopleType", technicWork, "PeopleTypeId", peopleType, "PeopleTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_TechnicWork_TechnicType", technicWork, "TechnicTypeId", technicType, "TechnicTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
		}

	    public void Revert()
	    {
	    }

    }
}
