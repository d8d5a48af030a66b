/*
 * Brings the territory-93 reference data into a new layout: oktmo codes on RNK rows and alo_bzo
 * codes on ALO rows are rewritten, and new RNK, Ter, ALO and Okatok rows are added. Apply works
 * through the injected Database provider in a fixed order: RNK updates and one conditional RNK
 * insert, then ALO updates, then a guarded block that adds a 2015 Ter row and an ALO row, and
 * finally one unconditional multi-row INSERT batch into Okatok. New identifiers come from
 * PriravoDictionaryHelper, seeded by fixed GUIDs plus a code or the year 2015. Revert has an empty
 * body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// The attribute gives this migration the number 2520, which the ELNOVIK migrator uses to
    /// identify it among the other IMigration classes.
    /// </summary>
    [Migration(2520)]
    public class V2520ModifyDictionariesForTuva : IMigration
    {
        /// <summary>
        /// Every statement in Apply goes through this provider. It must be assigned before Apply
        /// runs, because the first line of Apply dereferences it with no null check.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Returns a fixed Russian description and reads no state, so it can be called before
        /// Database is set.
        /// </summary>
        public string Name
        {
            // The literal is returned unchanged on each call; nothing is built or localised at
            // runtime.
            get { return "Корректировка справочников для Тывы"; }
        }

        /// <summary>
        /// Schema-qualified handle for dbo.RNK, used by both the oktmo updates and the conditional
        /// insert. The Ter insert and the raw Okatok batch use unqualified names, so the server's
        /// normal name lookup resolves those tables.
        /// </summary>
        private readonly SchemaQualifiedObjectName rnk = new SchemaQualifiedObjectName { Name = "RNK", Schema = "dbo" };
        /// <summary>
        /// Schema-qualified handle for dbo.ALO, used by the alo_bzo updates and by the aviabase
        /// insert inside the 2015 block.
        /// </summary>
        private readonly SchemaQualifiedObjectName alo = new SchemaQualifiedObjectName { Name = "ALO", Schema = "dbo" };

        /// <summary>
        /// Runs the whole change in one pass with no branching except two guards: the RNK insert
        /// depends on the helper's GUID, and the Ter and ALO inserts depend on the 2015 check. The
        /// ALO updates rewrite keys that are matched against their old values, so the order of
        /// steps matters. The Okatok batch at the end runs whatever the guards decide.
        /// </summary>
        public void Apply()
        {
            // Set first, ahead of every statement below, so the limit is already in place when the
            // long single-command Okatok batch at the end is issued.
            Database.CommandTimeOut = 6000;
            // A one-element column list shared by all sixteen RNK updates. Each call pairs it with
            // a one-element value array, so column and value counts always match.
            var columns = new[] { "oktmo" };
            // Column order for the RNK insert. The value array passed with it must follow the same
            // six positions: code, name, act flag, TerCode, RnkId, oktmo. Reordering one side
            // without the other would put values into the wrong columns.
            var columns_all = new[] { "rn_kod", "rn_name", "act", "TerCode", "RnkId", "oktmo" };
            // Each RNK update keeps rn_kod as the match key and writes a new 8-digit oktmo made
            // from it. The third digit changes from 2 to 6 and only the first eight digits are
            // kept, so 93205000000 becomes 93 + 6 + 05000 = 93605000. Because rn_kod itself is not
            // changed, running this again writes the same value. A code with no matching row
            // updates nothing and raises no error.
            Database.Update(rnk, columns, new[] { "93605000" }, "rn_kod = '93205000000'");
            Database.Update(rnk, columns, new[] { "93610000" }, "rn_kod = '93210000000'");
            Database.Update(rnk, columns, new[] { "93615000" }, "rn_kod = '93215000000'");
            Database.Update(rnk, columns, new[] { "93620000" }, "rn_kod = '93220000000'");
            // The same rule applies to codes that fall between the steps of five. 93222000000
            // gives 93622000, which keeps the 22 district digits unchanged.
            Database.Update(rnk, columns, new[] { "93622000" }, "rn_kod = '93222000000'");
            Database.Update(rnk, columns, new[] { "93625000" }, "rn_kod = '93225000000'");
            Database.Update(rnk, columns, new[] { "93630000" }, "rn_kod = '93230000000'");
            Database.Update(rnk, columns, new[] { "93635000" }, "rn_kod = '93235000000'");
            // 93238000000 becomes 93638000. Only the third digit differs between the match key and
            // the written value, which makes a mistyped pair easy to spot when comparing the two
            // strings.
            Database.Update(rnk, columns, new[] { "93638000" }, "rn_kod = '93238000000'");
            Database.Update(rnk, columns, new[] { "93640000" }, "rn_kod = '93240000000'");
            Database.Update(rnk, columns, new[] { "93645000" }, "rn_kod = '93245000000'");
            Database.Update(rnk, columns, new[] { "93650000" }, "rn_kod = '93250000000'");
            // 93254000000 becomes 93654000. The Okatok batch below also holds a row whose code is
            // 93254000000, but it is written to a different table and is not linked to this RNK
            // row by RnkId, which the batch leaves NULL.
            Database.Update(rnk, columns, new[] { "93654000" }, "rn_kod = '93254000000'");
            Database.Update(rnk, columns, new[] { "93656000" }, "rn_kod = '93256000000'");
            Database.Update(rnk, columns, new[] { "93657000" }, "rn_kod = '93257000000'");
            // This is the last of the sixteen updates, 93258000000 becoming 93658000. The insert
            // that follows adds 93243000000, a code none of these updates match, so the new row
            // gets its oktmo directly from the insert values.
            Database.Update(rnk, columns, new[] { "93658000" }, "rn_kod = '93258000000'");
            // Fixed seed GUID passed to the helper together with the new code. The same seed and
            // code always give the same input, so any rerun hands the helper identical arguments.
            var arbanONTer = new Guid("953058D4-F4A9-4EC5-B4CA-89993C77BF8F");
            // Asks the helper for an RnkId derived from the seed and the code 93243000000. The
            // result is checked against Guid.Empty before use, because the insert depends on a
            // real identifier.
            var rnkNewId = PriravoDictionaryHelper.GetGuidForCodeOkatoAndTer(arbanONTer, "93243000000");
            // static object.Equals boxes both Guids and compares their values, so the insert runs
            // only when the helper returns a non-empty id. When it returns Guid.Empty, no RNK row
            // is added for 93243000000, but the Okatok batch still inserts its own row with that
            // code. The inserted oktmo 93643000 follows the same digit rule as the updates above.
            if (!Equals(Guid.Empty, rnkNewId))
                Database.Insert(rnk, columns_all, new[] { "93243000000", "Тере-Хольский", "1", "93", rnkNewId.ToString(), "93643000" });

            // Reassigns the shared column list to ALO's key column. The RNK insert above has
            // already used the earlier array, so the reassignment has to stay after it.
            columns = new[] { "alo_bzo" };
            // Seven-column order for the aviabase insert inside the 2015 block. The value array
            // there lists code, full name, short name, location, AloId, Year and TerId in exactly
            // this order.
            columns_all = new[] { "alo_bzo", "alo_name", "alo_sokr", "alo_loc", "AloId", "Year", "TerId" };
            // Each ALO update rewrites the key itself: rows whose alo_bzo is 110600 get 350600,
            // with the leading 11 replaced by 35 and the last four digits kept. Because the match
            // uses the old value, a second run finds no row still holding it and changes nothing.
            Database.Update(alo, columns, new[] { "350600" }, "alo_bzo = '110600'");
            // 110601 becomes 350601, following the same prefix swap. Each call touches only rows
            // with that exact old code.
            Database.Update(alo, columns, new[] { "350601" }, "alo_bzo = '110601'");
            Database.Update(alo, columns, new[] { "350602" }, "alo_bzo = '110602'");
            Database.Update(alo, columns, new[] { "350603" }, "alo_bzo = '110603'");
            // The last of five consecutive codes, 110600 through 110604. The aviabase row added
            // later uses 350000, which does not collide with any of the renamed 3506xx codes.
            Database.Update(alo, columns, new[] { "350604" }, "alo_bzo = '110604'");

            // ExecuteScalar with SELECT * returns the first column of the first matching row.
            // Convert.ToInt32 turns a null result into 0, and that opens the block. Only the Ter
            // and ALO inserts sit inside this block; the Okatok batch after it runs either way.
            if (Convert.ToInt32(Database.ExecuteScalar("SELECT * from Ter where ter = 93 and year = 2015 order by year desc")) == 0)
            {
                // Holds anonymous objects typed as dynamic, so their properties are resolved at
                // runtime by name inside the ForEach below. The names used there must match terid
                // and year exactly.
                var list = new List<dynamic>();
                // TOP 1 together with ORDER BY year DESC selects the single ter 93 row with the
                // latest year, so the list ends up with at most one element. If ter 93 has no row
                // at all, the list stays empty, the loop body never runs and no Ter row is added,
                // while the ALO insert below still runs.
                using (var reader = Database.ExecuteReader(string.Format(@"SELECT top 1 TerId, Year from Ter where ter = 93 order by year desc")))
                {
                    // Each row is read through the IDataRecord indexer by column name. TerId is
                    // trimmed before it later reaches new Guid, and Year is converted to text and
                    // upper-cased; both are stored as strings.
                    while (reader.Read())
                        list.Add(new { terid = ((IDataRecord)reader)["TerId"].ToString().Trim(), year = ((IDataRecord)reader)["Year"].ToString().ToUpper() });
                }
                // Runs once for the latest ter 93 row, or not at all. It builds one 2015 Ter row
                // whose id is derived from that row's TerId.
                list.ForEach(x =>
                {
                    // The explicit cast turns the dynamic property back into a string. If the
                    // property name did not match the anonymous type, the runtime binder would
                    // throw here rather than at compile time.
                    var terId = (string)x.terid;
                    var year = (string)x.year;

                    // Derives the 2015 TerId from the previous year's TerId. new Guid throws
                    // FormatException if the stored text is not valid GUID syntax, so this step
                    // relies on the trimmed column value being a well-formed GUID.
                    var newId = PriravoDictionaryHelper.GetGuidForYearAndTer(new Guid(terId), 2015);
                    // A one-element list of the model type, because the framework's Insert
                    // overload used below takes a list of Ter objects and a table name.
                    var ter = new List<Ter>
                                      {
                                          new Ter
                                              {
                                                  // Year 2015 matches the value the guard at the top
                                                  // of the block checks, so after a successful run the
                                                  // guard query finds this row instead of returning
                                                  // null.
                                                  Year = 2015,
                                                  TerId = newId.ToString(),
                                                  act = 1,
                                                  name_ter = "Республика Тыва",
                                                  ter = "93"
                                              }
                                      };
                    // Inserts by table name, not through a SchemaQualifiedObjectName, so the Ter
                    // table is located by the connection's default name lookup rather than being
                    // pinned to dbo.
                    Database.Insert("Ter", ter);
                });

                // Fixed seed for the aviabase id. Together with the year it feeds the same
                // year-based helper used for Ter above.
                var aloId = new Guid("59E6068F-E80A-4651-AA1D-33584E997F78");
                // Combining the seed with 2015 gives a year-specific AloId. The Year column
                // written in the next line carries the same 2015, as a string.
                var aloNewId = PriravoDictionaryHelper.GetGuidForYearAndTer(aloId, 2015);

                Database.Insert(alo, columns_all, new[] { "350000", "Тувинская авиабаза", "Тувинская а/б", "г.Кызыл", aloNewId.ToString(), "2015", "0C042BFF-4ACD-4262-9020-B993C45A3A5B" });
            }

            //Populate new okatoks
            Database.ExecuteNonQuery(@"
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93243830001,N'с',N'Оттук-Даш',NULL,NULL,1,N'20150416 12:42:59',93,N'93643440101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5c3eef1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220820003,N'с',N'Мерген',N'95.570671000',N'51.519180000',1,N'20150416 12:42:59',93,N'93620420106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464d423');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210813001,N'м',N'Полевой Стан',N'90.542595000',N'51.134861000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2249');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245844001,N'м',N'Сарыг-Сиген',N'94.977539000',N'50.581676000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e2aa21');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245835001,N'м',N'Сарыг-Тал',N'94.420441000',N'50.745026000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e286f9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230813000,N'м',N'Сарыг-Хол',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fd4f48');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220815000,N'п',N'Тардам',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464c098');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245822001,N'м',N'Улуг-Кузег',N'94.614899000',N'50.520741000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e25431');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254000000,N'м',N'Хайыракан-Эдээ',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b65f1d80');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258000000,N'м',N'Хутун-Цохээ',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b69c2680');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230813001,N'м',N'Чалаа',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fd4f49');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257000000,N'м',N'Шанган',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b68ce440');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205850001,N'м',N'Шат',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3806791');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210814001,N'м',N'Шыраа-Булак',N'90.628784000',N'51.102566000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2631');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205857001,N'м',N'Эдер-Куй',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b38082e9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245844000,N'м',N'Агар',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e2aa20');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215855001,N'м',N'Адыр-Тей',N'91.285225000',N'51.156643000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4191199');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205800000,N'м',N'Ажыг Кара Суг',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b37fa440');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215830001,N'м',N'Айлыг-Ой',N'91.442307000',N'51.363174000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418aff1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93256825001,N'м',N'Аймыырлыг',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b68a38a9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215838001,N'м',N'Ак-Баалыг',N'91.612671000',N'51.122349000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418cf31');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215835001,N'м',N'Аккожагар',N'91.547142000',N'51.300865000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418c379');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215840001,N'м',N'Акхая',N'91.050484000',N'51.279655000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418d701');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205855001,N'м',N'Ак-Хем',N'90.339981000',N'50.883427000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3807b19');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215805001,N'м',N'Ак-Шат',N'91.438675000',N'51.457428000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4184e49');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210805001,N'м',N'Алаш',N'90.705147000',N'51.211105000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc0309');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205822001,N'м',N'Алаш-Ишти',N'89.766670000',N'51.278210000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b37ffa31');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210810005,N'м',N'Алдырык',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc1695');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258811001,N'м',N'Алдыы Суг',N'95.106750000',N'50.306602000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6a88679');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254825001,N'м',N'Алдыы-Кок-Хаак',N'93.063095000',N'51.438812000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66bb429');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238817001,N'м',N'Алдыы-Кургол',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b57770e9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210815000,N'м',N'Алдыы-Сайыр',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2a18');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238817000,N'м',N'Алдыы-Соор',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b57770e8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235000000,N'м',N'Арачкова',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b53d32c0');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210815001,N'м',N'Арга-Адаа',N'90.298080000',N'51.254948000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2a19');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230811001,N'м',N'Арзайты',N'91.329872000',N'50.496868000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fd4779');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254814001,N'м',N'Артыы-Хем',N'92.461304000',N'51.319931000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66b8931');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258822001,N'м',N'Ар-Чарык',N'95.381607000',N'50.323101000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6a8b171');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215845001,N'м',N'Арыг Бажы',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418ea89');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230850001,N'м',N'Байза',N'92.763252000',N'50.833397000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fddfd1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250822000,N'м',N'Бедий',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62e9f70');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220800000,N'м',N'Бельбей',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-800015b46486');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210812001,N'м',N'Биче-Аянгаты',N'90.841515000',N'50.989536000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc1e61');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254835001,N'м',N'Биче-Кара-Суг',N'92.826889000',N'51.323910000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66bdb39');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205811001,N'м',N'Биче-Шуй',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b37fcf39');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230822001,N'м',N'Бора-Шай',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fd7271');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215848001,N'м',N'Борбак-Тал',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418f641');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258833001,N'м',N'Будуу Овюр',N'95.574112000',N'50.202076000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6a8dc69');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235500000,N'м',N'Вавилинский затон',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b544d3e0');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222830002,N'п',N'Геологов',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4837fb2');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205822003,N'м',N'Дажы',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b37ffa33');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205822000,N'м',N'Даштыг Хол',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b37ffa30');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205850000,N'м',N'Дон-Терек',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3806790');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238807001,N'м',N'Доргун',N'91.148392000',N'51.401257000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b57749d9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254855001,N'м',N'Достаек',N'92.715355000',N'51.621403000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66c2959');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210814000,N'м',N'Дыттыг-Ой',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2630');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93256845001,N'м',N'Идик-Хончу',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b68a86c9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93256000000,N'м',N'Канмыылдыг',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-800015b67da2');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230833001,N'м',N'Кара-Тал',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fd9d69');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210810001,N'м',N'Кара-Хая',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc1691');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210813000,N'м',N'Картон',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc2248');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215850001,N'м',N'Кожагар',N'91.055397000',N'51.172203000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b418fe11');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245811001,N'м',N'Кожээ-Одээ',N'94.803505000',N'50.632927000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e22939');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250000000,N'м',N'Кок-Чар',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6221480');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215810001,N'м',N'Комбужак',N'91.588943000',N'51.569378000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b41861d1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254810001,N'м',N'Кошара N 1',N'92.588654000',N'51.426102000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66b7991');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93225822001,N'м',N'Кужурлуг-Хову',N'89.878159000',N'50.050449000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4b12731');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258844001,N'м',N'Кун-Сайыр',N'95.225639000',N'50.265816000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6a90761');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238819000,N'м',N'Курттуг-Даш',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b57778b8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205833000,N'м',N'Кызыл Даг Дору',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3802528');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235833000,N'п',N'Могай',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549e8a8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245811000,N'м',N'Ортен',NULL,NULL,1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e22938');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205833001,N'м',N'Мажалык',N'90.098648000',N'51.040646000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3802529');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254820001,N'м',N'Бел',N'93.134796000',N'51.561161000',1,N'20150416 12:42:59',93,NULL,NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66ba0a1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235501004,N'арбан',N'Билелиг',N'93.881340000',N'52.278118000',1,N'20150416 12:42:59',93,N'93635101106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b544d7cc');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215501002,N'п',N'Кирсарай',NULL,NULL,1,N'20150416 12:42:59',93,N'93615101106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b413aaca');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240833003,N'арбан',N'Краснояровка',NULL,NULL,1,N'20150416 12:42:59',93,N'93640433111',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59633eb');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245855002,N'арбан',N'Куран',NULL,NULL,1,N'20150416 12:42:59',93,N'93645455106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e2d51a');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235833003,N'арбан',N'Ленинка',N'93.888199000',N'51.986073000',1,N'20150416 12:42:59',93,N'93635433106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549e8ab');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240833004,N'арбан',N'Марачевка',N'95.007851000',N'50.938072000',1,N'20150416 12:42:59',93,N'93640433116',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59633ec');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235501003,N'арбан',N'Найырал',N'93.936539000',N'52.152771000',1,N'20150416 12:42:59',93,N'93635101116',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b544d7cb');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222805002,N'арбан',N'Оттук-Даш',N'97.853119000',N'50.593880000',1,N'20150416 12:42:59',93,N'93622405106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4831e0a');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235822002,N'арбан',N'Севи',N'94.913750000',N'52.496613000',1,N'20150416 12:42:59',93,N'93635422106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549bdb2');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240833002,N'арбан',N'Сой',N'95.230545000',N'51.008659000',1,N'20150416 12:42:59',93,N'93640433106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59633ea');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220825003,N'арбан',N'Усть-Ужеп',N'96.258636000',N'51.335587000',1,N'20150416 12:42:59',93,N'93620425111',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464e7ab');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240844002,N'арбан',N'Усть-Хадын',NULL,NULL,1,N'20150416 12:42:59',93,N'93640444111',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5965ee2');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222551002,N'арбан',N'Уш-Белдир',NULL,NULL,1,N'20150416 12:42:59',93,N'93622151106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b47f3dda');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235811002,N'арбан',N'Чкаловка',N'93.506393000',N'52.028755000',1,N'20150416 12:42:59',93,N'93635411106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b54992ba');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235501002,N'арбан',N'Шивилиг',N'93.707863000',N'52.242508000',1,N'20150416 12:42:59',93,N'93635101111',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b544d7ca');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220825002,N'арбан',N'Эржей',N'95.934395000',N'51.339401000',1,N'20150416 12:42:59',93,N'93620425106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464e7aa');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205857005,N'м',N'Ээр-Хавак',N'90.293434000',N'50.955750000',1,N'20150416 12:42:59',93,N'93605457106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b38082ed');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93403000000,N'г',N'Ак-Довурак',N'90.600510000',N'51.166290000',1,N'20150416 12:42:59',93,N'93703000001',NULL,N'953058d4-f4a9-4ec5-b4ca-8015bf40acc0');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93401000000,N'г',N'Кызыл',N'94.417397000',N'51.721909000',1,N'20150416 12:42:59',93,N'93701000001',NULL,N'953058d4-f4a9-4ec5-b4ca-8015bf222840');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235501000,N'г',N'Туран',N'93.916122000',N'52.145489000',1,N'20150416 12:42:59',93,N'93635101001',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b544d7c8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215501000,N'г',N'Чадан',N'91.569031000',N'51.290646000',1,N'20150416 12:42:59',93,N'93615101001',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b413aac8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254501000,N'г',N'Шагонар',N'92.883522000',N'51.531925000',1,N'20150416 12:42:59',93,N'93654101001',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b666c288');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222551000,N'пгт',N'Каа-Хем',N'94.574509000',N'51.697170000',1,N'20150416 12:42:59',93,N'93622151051',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b47f3dd8');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220805002,N'с',N'Авыйган',N'95.585320000',N'51.322681000',1,N'20150416 12:42:59',93,N'93620405106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464998a');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250811001,N'с',N'Адыр-Кежиг',N'96.242752000',N'52.453701000',1,N'20150416 12:42:59',93,N'93650411101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62e7479');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238821001,N'м',N'Ак-Тал',N'91.377373000',N'51.475708000',1,N'20150416 12:42:59',93,N'93657420101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5778089');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245828001,N'м',N'Ак-Чыраа',NULL,NULL,1,N'20150416 12:42:59',93,N'93630413101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e26ba1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235811001,N'с',N'Аржаан',N'93.600464000',N'52.063671000',1,N'20150416 12:42:59',93,N'93635411101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b54992b9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254812001,N'с',N'Арыскан',N'92.698349000',N'51.401520000',1,N'20150416 12:42:59',93,N'93654412101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66b8161');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238802001,N'м',N'Алаак',N'91.127029000',N'51.337360000',1,N'20150416 12:42:59',93,N'93615445101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5773651');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240822001,N'с',N'Бай-Хаак',N'94.466972000',N'51.164242000',1,N'20150416 12:42:59',93,N'93640422101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59608f1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240833001,N'с',N'Балгазын',N'95.175453000',N'51.000217000',1,N'20150416 12:42:59',93,N'93640433101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59633e9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222805001,N'с',N'Баян-Кол',N'93.547981000',N'51.576424000',1,N'20150416 12:42:59',93,N'93622405101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4831e09');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93243000000,N'м',N'Белдир-Чазы',NULL,NULL,1,N'20150416 12:42:59',93,N'93643430101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5b744c0');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210830000,N'м',N'Берт-Даг',NULL,NULL,1,N'20150416 12:42:59',93,N'93645411101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc64b0');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220803001,N'с',N'Бояровка',N'95.351204000',N'51.540588000',1,N'20150416 12:42:59',93,N'93620403101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b46491b9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220805001,N'с',N'Бурен-Бай-Хаак',N'95.554909000',N'51.247555000',1,N'20150416 12:42:59',93,N'93620405101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4649989');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220807001,N'с',N'Бурен-Хем',N'95.011505000',N'51.655346000',1,N'20150416 12:42:59',93,N'93620407101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464a159');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240811001,N'с',N'Владимировка',N'95.304153000',N'50.994061000',1,N'20150416 12:42:59',93,N'93640411101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b595ddf9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220809001,N'с',N'Дерзиг-Аксы',NULL,NULL,1,N'20150416 12:42:59',93,N'93620409101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464a929');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240844001,N'с',N'Дурген',NULL,NULL,1,N'20150416 12:42:59',93,N'93640444101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5965ee1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250822001,N'с',N'Ий',N'96.032883000',N'52.574055000',1,N'20150416 12:42:59',93,N'93650422101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62e9f71');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254816001,N'с',N'Ийи-Тал',N'93.335091000',N'51.559231000',1,N'20150416 12:42:59',93,N'93654416101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66b9101');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220810001,N'с',N'Ильинка',N'95.482628000',N'51.124847000',1,N'20150416 12:42:59',93,N'93620410101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464ad11');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222818001,N'с',N'Кара-Хаак',N'94.459648000',N'51.883583000',1,N'20150416 12:42:59',93,N'93622418101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b48350d1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220813001,N'с',N'Кок-Хаак',N'95.486038000',N'51.509029000',1,N'20150416 12:42:59',93,N'93620413101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464b8c9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240855001,N'с',N'Кочетово',N'94.063263000',N'51.343967000',1,N'20150416 12:42:59',93,N'93640455101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b59689d9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222852001,N'с',N'Кунгуртуг',N'97.522339000',N'50.596146000',1,N'20150416 12:42:59',93,N'93643425101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b483d5a1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240856001,N'с',N'Кызыл-Арыг',NULL,NULL,1,N'20150416 12:42:59',93,N'93640460101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5968dc1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93254845001,N'м',N'Кызыл-Даг (Чалбаа-Даа)',N'92.873550000',N'51.374260000',1,N'20150416 12:42:59',93,N'93605433101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b66c0249');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93210830001,N'с',N'Кызыл-Мажалык',N'90.576027000',N'51.139069000',1,N'20150416 12:42:59',93,N'93610430101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3cc64b1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240866001,N'с',N'Межегей',N'94.322151000',N'51.252193000',1,N'20150416 12:42:59',93,N'93640466101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b596b4d1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93225811001,N'с',N'Мугур-Аксы',N'90.447166000',N'50.378510000',1,N'20150416 12:42:59',93,N'93625411101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4b0fc39');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257810001,N'с',N'Сайлыг',NULL,NULL,1,N'20150416 12:42:59',93,N'93657410101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6994051');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250844002,N'с',N'Салдам',N'96.104080000',N'52.481449000',1,N'20150416 12:42:59',93,N'93650444106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62ef562');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245833001,N'с',N'Самагалтай',N'95.011551000',N'50.610474000',1,N'20150416 12:42:59',93,N'93645433101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e27f29');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220820001,N'с',N'Сарыг-Сеп',N'95.559807000',N'51.493500000',1,N'20150416 12:42:59',93,N'93620420101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464d421');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235825001,N'с',N'Сесерлиг',N'94.263916000',N'51.871990000',1,N'20150416 12:42:59',93,N'93635425101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549c969');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220825001,N'с',N'Сизим',N'95.954765000',N'51.313572000',1,N'20150416 12:42:59',93,N'93620425101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464e7a9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240844003,N'с',N'Сосновка',N'94.513969000',N'51.147385000',1,N'20150416 12:42:59',93,N'93640444106',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5965ee3');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93238827001,N'с',N'Суг-Аксы',N'91.301010000',N'51.404057000',1,N'20150416 12:42:59',93,N'93638427101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b57797f9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220827001,N'с',N'Суг-Бажы',N'94.855431000',N'51.658741000',1,N'20150416 12:42:59',93,N'93620427101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464ef79');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222830001,N'с',N'Сукпак',N'94.282715000',N'51.656105000',1,N'20150416 12:42:59',93,N'93622430101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4837fb1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235826001,N'с',N'Суш',N'94.172401000',N'52.061344000',1,N'20150416 12:42:59',93,N'93635426101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549cd51');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250833001,N'с',N'Сыстыг-Хем',N'95.502464000',N'52.667065000',1,N'20150416 12:42:59',93,N'93650433101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62eca69');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235828001,N'с',N'Тарлаг',N'93.413414000',N'52.073948000',1,N'20150416 12:42:59',93,N'93635428101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549d521');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222834001,N'с',N'Терлиг-Хая',NULL,NULL,1,N'20150416 12:42:59',93,N'93622434101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4838f51');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250844001,N'с',N'Тоора-Хем',N'96.124222000',N'52.470100000',1,N'20150416 12:42:59',93,N'93650444101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62ef561');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93205844001,N'с',N'Тээли',N'90.213440000',N'51.009819000',1,N'20150416 12:42:59',93,N'93605444101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b3805021');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93240870001,N'с',N'Успенка',N'94.249496000',N'51.236973000',1,N'20150416 12:42:59',93,N'93640470101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b596c471');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93220830001,N'с',N'Усть-Бурен',N'95.660103000',N'51.419151000',1,N'20150416 12:42:59',93,N'93620430101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b464fb31');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222837001,N'с',N'Усть-Элегест',N'94.090179000',N'51.562057000',1,N'20150416 12:42:59',93,N'93622437101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4839b09');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235833001,N'с',N'Уюк',N'94.024773000',N'52.080215000',1,N'20150416 12:42:59',93,N'93635433101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549e8a9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235837001,N'с',N'Хадын',N'93.625252000',N'51.953686000',1,N'20150416 12:42:59',93,N'93635437101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549f849');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93230844001,N'с',N'Хандагайты',N'92.070465000',N'50.730946000',1,N'20150416 12:42:59',93,N'93630444101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4fdc861');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257551000,N'рп',N'Хову-Аксы',N'93.678986000',N'51.123383000',1,N'20150416 12:42:59',93,N'93657405101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6954c98');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257821001,N'с',N'Холчук',NULL,NULL,1,N'20150416 12:42:59',93,N'93657421101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6996b49');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93235822001,N'с',N'Хут',N'94.549004000',N'52.613960000',1,N'20150416 12:42:59',93,N'93635422101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b549bdb1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222842001,N'с',N'Целинное',N'94.809914000',N'51.327370000',1,N'20150416 12:42:59',93,N'93622442101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b483ae91');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93256840001,N'с',N'Чаа-Холь',N'92.396645000',N'51.528282000',1,N'20150416 12:42:59',93,N'93656440101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b68a7341');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250852001,N'с',N'Чазылары',NULL,NULL,1,N'20150416 12:42:59',93,N'93650452101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62f14a1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257822001,N'с',N'Чал-Кежиг',NULL,NULL,1,N'20150416 12:42:59',93,N'93657422101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6996f31');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222845001,N'с',N'Черби',N'94.594284000',N'51.894505000',1,N'20150416 12:42:59',93,N'93622445101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b483ba49');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222848001,N'с',N'Шамбалыг',N'95.090591000',N'51.183872000',1,N'20150416 12:42:59',93,N'93622448101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b483c601');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93245855001,N'с',N'Шуурмак',N'95.323517000',N'50.654911000',1,N'20150416 12:42:59',93,N'93645455101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b5e2d519');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93250860001,N'с',N'Ырбан',N'95.717125000',N'52.715527000',1,N'20150416 12:42:59',93,N'93650460101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b62f33e1');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93215860001,N'с',N'Элдиг-Хем',NULL,NULL,1,N'20150416 12:42:59',93,N'93615452101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b4192521');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93257825001,N'с',N'Элегест',NULL,NULL,1,N'20150416 12:42:59',93,N'93657425101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6997ae9');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93258855001,N'с',N'Эрзин',N'95.164383000',N'50.260124000',1,N'20150416 12:42:59',93,N'93658455101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b6a93259');
INSERT INTO [Okatok] ([code],[prefix],[name],[lon],[lat],[act],[DateModify],[TerCode],[Oktmo],[RnkId],[OkatokId]) VALUES (93222856001,N'с',N'Ээрбек',N'94.206398000',N'51.654163000',1,N'20150416 12:42:59',93,N'93622456101',NULL,N'953058d4-f4a9-4ec5-b4ca-8015b483e541');
");
        }

        /// <summary>
        /// The body is empty. When the framework calls it, no data changes, so the RNK and ALO key
        /// updates and every inserted Ter, ALO and Okatok row stay in place.
        /// </summary>
        public void Revert()
        {
        }
    }
}
