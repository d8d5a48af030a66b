/*
 * Brings dbo.Marka in line with an aircraft list embedded in the code. Apply first ensures the
 * IsFederal column exists. It then maps AircraftKind codes to ids, parses the embedded list, and
 * reads a snapshot of the existing Marka rows. A first pass inserts each list entry whose code is
 * unused. A second pass handles entries whose code is already taken. If the name matches, those
 * rows are flagged as federal. Otherwise they move to new codes, the entry is inserted, and they
 * are linked to it as children. Revert only drops the IsFederal column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    [Migration(3510)]
    public class UpdateMarkaFromFederal : IMigration
    {
        private readonly SchemaQualifiedObjectName _marka = new SchemaQualifiedObjectName { Name = "Marka", Schema = "dbo" };
        private readonly SchemaQualifiedObjectName _aircraftKind = new SchemaQualifiedObjectName { Name = "AircraftKind", Schema = "Yasen" };
        /// <summary>
        /// Holds one row from either source. IsActive and AircraftKindId are filled only for list
        /// entries. AircraftKindCode is 0 for existing rows that have no kind.
        /// </summary>
        private struct MarkaStruct
        {
            public string MarkaId { get; set; }
            public string Name { get; set; }
            public int Code { get; set; }
            public bool IsActive { get; set; }
            public int AircraftKindCode { get; set; }
            public string AircraftKindId { get; set; }
        }

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Изменение справочника ВС в соответствии с Федеральным справочником ВС";
            }
        }

        public void Apply()
        {
            if (Database.TableExists(_marka))
            {
                if (!Database.ColumnExists(_marka, "IsFederal"))
                {
                    // The default of 0 leaves every row already in the table marked as not
                    // federal.
                    Database.ExecuteNonQuery("ALTER TABLE dbo.Marka Add IsFederal bit not null default 0");
                }
                if (Database.TableExists(_aircraftKind))
                {
                    Dictionary<int, string> aircraftKinds = new Dictionary<int, string>();
                    IDataReader reader = Database.ExecuteReader("SELECT Code, AircraftKindId FROM Yasen.AircraftKind order by Code");
                    while (reader.Read())
                    {
                        // Dictionary.Add throws if two AircraftKind rows share a Code.
                        aircraftKinds.Add(Convert.ToInt32(reader.GetValue(0)), reader.GetValue(1).ToString());
                    }
                    reader.Close();

                    var federalVcs = new List<MarkaStruct>();
                    // Each line holds five tab-separated fields: the id used as id_marka, the
                    // name, MarkaCode, an active flag of 1 or 0, and an AircraftKind code. The
                    // doubled quotes in the verbatim string stand for one literal quote.
                    string federalTableInsert = @"a;6Sз}7E$и	Ан-2	1	1	1
a;6Sиъ7Eбш	Ми-8	2	1	2
a;6Sйq7Enz	Ми-2	3	1	2
a;6Sиш7Eof	Бе-12П	5	1	1
a;6Sзw7EX.	Ми-8П	6	0	2
a;6Sзy7E`Б	Ан-26	7	1	1
a;6Sз{7ESП	Ан-24	9	1	1
a;6Sзm7Eгf	Ми-8МТВ	11	1	2
a;6Sзu7EXL	ИЛ-103	14	1	1
a;6Sй)7EkW	Ан-3	17	1	1
a;6Sиц7E{v	Л-410	23	1	1
a;6Sй-7EЭZ	АН-28	24	1	1
a;6Sй#7ERx	МИ-26	25	1	2
a;6Sив7EЬЬ	Бе-103	27	1	1
a;6Sиф7EЦk	Бе-200ЧС	28	1	1
a;6Sй+7E%w	Як-18	29	1	1
a;6Sию7EУС	МИ-14	30	1	2
a;6Sйu7EСЭ	Р2002 ""Сиерра""	31	1	1
a;6Sй%7EХl	TECNAM	32	1	1
a;6Sзk7E*i	TL–2000	33	1	1
a;6Sйm7EBЗ	Элитар-202	34	1	1
a;6Sйo7EB^	Элитар-Сигма	35	1	1
a;6SзА7Eао	Cessna	36	1	1
a;6SзИ7E5г	Dream Aircraft Tundra	37	1	1
a;6Sйs7EХ9	Бе-200	38	1	1
a;6Sйw7E*ь	Ил-76	39	1	1
a;6Sзs7EЬF	Як-52	40	1	1
a;6SзВ7Eбх	М-12	41	1	1
a;6SзМ7EZщ	МАИ-223	42	1	1
a;6SзР7E<*	Diamond DA	43	1	1
a;6SзЖ7E+О	СМ-92Т	44	1	1
a;6SзК7E(6	Л-200	45	1	1
a;6SзТ7EМX	Вильга-35	46	1	1
a;6Sзo7E(B	Piper	47	1	1
a;6SзД7E.С	Аэропракт	48	1	1
a;6Sзq7E0Л	Sky Arrow-450т	49	1	1
a;6Sид7EУс	Орион Ск-12	50	1	1
a;6Sик7EОе	Eurostar	51	1	1
a;6Sит7EвC	Ка-226	52	1	2
a;6SзЦ7E.л	Ка-32	53	1	2
a;6SиЬ7EYs	Ми-171	54	1	2
a;6SиЮ7E{j	Ансат	55	1	2
a;6Sйg7E>У	Eurocopter	56	1	2
a;6Sиь7EJ@	Bell	57	1	2
a;6Sиж7Et@	Robinson	58	1	2
a;6Sим7EJ8	PZL Swidnik SW 4	59	1	2
a;6SзФ7Ec\	AgustaWestland	60	1	2
a;6Sии7E.Y	Автожир	61	1	3
a;6Sио7EП5	Мотопараплан	62	1	3
a;6Sир7E6q	БПЛА	63	1	3
a;6SзО7Eгi	Л-42М	64	1	1
a;6Sй}7EбП	Аэропракт 22-Л2	65	1	1
a;6SйА7EЕж	Аэропракт 22Л2М	66	1	1
a;6Sйi7EhA	МИ-8Т	67	1	2
a;6Sйk7E{й	ТВС-2МС	69	1	1
a;6Sжа7EЬ}	Cessna 172	70	1	1
a;6Sжв7E7и	Cessna 337	71	1	1
a;6Sиа7Ejg	Прочее	98	1	3
a;6Sй{7E^Ю	EuroStar SL W	100	1	1
a;6Sйy7EШU	Cessna 182	101	1	1";
                    var rows = federalTableInsert.Split('\n');
                    foreach (var row in rows)
                    {
                        // Trim removes the '\r' left over when the text has CRLF line endings.
                        var arrData = row.Trim().Split('\t');
                        var federal = new MarkaStruct
                        {
                            MarkaId = arrData[0].Trim(),
                            Name = arrData[1].Trim(),
                            Code = Convert.ToInt32(arrData[2].Trim()),
                            IsActive = arrData[3].Trim() == "1",
                            AircraftKindCode = Convert.ToInt32(arrData[4].Trim()),
                            AircraftKindId = aircraftKinds[Convert.ToInt32(arrData[4].Trim())]
                        };
                        federalVcs.Add(federal);
                    }

                    // LEFT JOIN keeps Marka rows that have no kind. For those rows column 3 is
                    // NULL, and it becomes 0 below.
                    reader = Database.ExecuteReader(@"Select 
  id_marka
, Marka
, MarkaCode
, Yasen.AircraftKind.Code

From dbo.Marka

LEFT JOIN Yasen.AircraftKind
ON Yasen.AircraftKind.AircraftKindId = dbo.Marka.AircraftKindId");
                    var dataVcs = new List<MarkaStruct>();
                    while (reader.Read())
                    {
                        var vs = new MarkaStruct
                            {
                                MarkaId = reader.GetValue(0).ToString(),
                                Name = reader.GetValue(1).ToString().Trim(),
                                Code = Convert.ToInt32(reader.GetValue(2)),
                                AircraftKindCode = reader.IsDBNull(3) ? 0 : Convert.ToInt32(reader.GetValue(3))
                            };
                        dataVcs.Add(vs);
                    }
                    reader.Close();

                    // The dataVcs snapshot is never refreshed, so entries inserted in this pass do
                    // not match in the second pass.
                    foreach (var fm in federalVcs)
                    {
                        var selectDataVc = dataVcs.Where(w => w.Code == fm.Code).ToList();
                        if (!selectDataVc.Any())
                        {
                            Database.ExecuteNonQuery(GetInsertQuery(fm));
                        }
                    }
                    foreach (var fm in federalVcs)
                    {
                        var selectDataVc = dataVcs.Where(w => w.Code == fm.Code).ToList();
                        if (selectDataVc.Any())
                        {
                            // The names are trimmed on both sides and compared case-insensitively
                            // in the current culture, so "МИ-26" matches "Ми-26".
                            var selectDataByName = selectDataVc.Where(w => string.Equals(w.Name, fm.Name, StringComparison.CurrentCultureIgnoreCase)).ToList();
                            if (selectDataByName.Any())
                            {
                                foreach (var vc in selectDataByName)
                                {
                                    // Overwrites the stored name with the list spelling and sets
                                    // IsFederal, act and the kind id.
                                    Database.ExecuteNonQuery(GetUpdateIsFederalQuery(fm, vc.MarkaId));
                                }
                            }
                            else
                            {
                                foreach (var vc in selectDataVc)
                                {
                                    // Each statement computes MAX + 1 again, so the conflicting
                                    // rows get distinct codes. For example, with a maximum of 101
                                    // they become 102 and then 103. This runs before the insert,
                                    // so no existing row still holds the entry's code.
                                    Database.ExecuteNonQuery(GetUpdateMaxMarkaCodeQuery(vc));
                                }
                                Database.ExecuteNonQuery(GetInsertQuery(fm));
                                foreach (var vc in selectDataVc)
                                {
                                    // Points each displaced row at the newly inserted entry and
                                    // leaves it non-federal.
                                    Database.ExecuteNonQuery(GetUpdateParentIdQuery(fm, vc.MarkaId));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Doubles single quotes before the value is embedded in a SQL literal, so O'Neil becomes
        /// O''Neil. A null stays null, and string.Format renders it as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The placeholders are out of order: {2} is the row id and {3} is the new name.
        /// </summary>
        private string GetUpdateIsFederalQuery(MarkaStruct m, string markaId)
        {
            return string.Format(@"update 
dbo.Marka 

set 
  DateModify = GETDATE()
, IsFederal = 1
, act = {0} 
, AircraftKindId = '{1}'
, Marka = '{3}'

where id_marka = '{2}'", m.IsActive ? 1 : 0, SqlText(m.AircraftKindId), SqlText(markaId), SqlText(m.Name));
        }

        private static string GetUpdateParentIdQuery(MarkaStruct m, string markaId)
        {
            return string.Format(@"update 
dbo.Marka 

set 
  DateModify = GETDATE()
, IsFederal = 0
, id_Parent = '{0}'

where id_marka = '{1}'", SqlText(m.MarkaId), SqlText(markaId));
        }

        /// <summary>
        /// The subquery runs when the statement executes, so it also sees codes inserted earlier in
        /// the migration.
        /// </summary>
        private static string GetUpdateMaxMarkaCodeQuery(MarkaStruct m)
        {
            return string.Format(@"update 
dbo.Marka 

set 
  DateModify = GETDATE()
, IsFederal = 0
, MarkaCode = (Select MAX(MarkaCode)+1 From dbo.Marka)

where id_marka = '{0}'", SqlText(m.MarkaId));
        }

        /// <summary>
        /// Inserts the entry with IsFederal = 1, gruppa = 0 and no parent. The descriptive columns
        /// such as Speed and FuelCapacity are NULL.
        /// </summary>
        private string GetInsertQuery(MarkaStruct m)
        {
            return string.Format(@"INSERT INTO dbo.Marka (id_marka, Marka, gruppa, act, MarkaCode, DateModify, Class, Speed, FuelConsumption, FuelCapacity, AirstripLenght, AeroTimeShift, AircraftKindId, id_Parent, IsFederal)
VALUES ('{0}', '{1}', 0, {2}, {3}, GETDATE(), NULL, NULL, NULL, NULL, NULL, NULL, '{4}', NULL, 1)"
                                , SqlText(m.MarkaId), SqlText(m.Name), m.IsActive ? 1 : 0, m.Code, SqlText(m.AircraftKindId));
        }

        public void Revert()
        {
            // Only the column is dropped. Inserted rows, changed codes and parent links stay as
            // they are.
            if (Database.TableExists(_marka) && Database.ColumnExists(_marka, "IsFederal"))
            {
                Database.ExecuteNonQuery("ALTER TABLE dbo.Marka drop IsFederal");
            }
        }
    }
}
