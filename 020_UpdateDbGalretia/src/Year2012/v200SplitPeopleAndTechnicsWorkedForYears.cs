/*
 * Moves people and technic work rows onto type records of the same year as their fire, first for
 * people and then for technics. Each pass reads work rows joined through Dinamika and Fires to the
 * type picked for that fire's year and territory. It then either points the row at that type, or,
 * when no such type exists, copies the current type under a new id for that year. A dictionary
 * keyed by type id plus year means each pair is copied once and later rows reuse the copy.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012 {
  /// <remarks>Разбиваем работающих людей и технику по годам</remarks>
  [Migration(200)]
  public class v200SplitPeopleAndTechnicsWorkedForYears : IMigration {
    /// <summary>
    /// One row from either query: the work row id, its current type id, the matching type id for
    /// the fire year (empty when none) and that year.
    /// </summary>
    internal class queryResult {
      internal string WId { get; set; }
      internal string ptCurrent { get; set; }
      internal string ptNeed { get; set; }
      internal int nYear { get; set; }
    }

    public ITransformationProvider Database { get; set; }

    public string Name {
      get { return "Разбиение работающих людей и техники по годам"; }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes a''b;
    /// null stays null.
    /// </summary>
    private static string Escape(string value) {
      return value == null ? null : value.Replace("'", "''");
    }

    public void Apply() {
      var peopleQueryResult = new List<queryResult>();
      // The right join keeps every PeopleWork row, and a row that reaches no fire gets a null
      // year. PTCorrect has the same TipCode and the fire's year, and either matches the leshoz
      // territory, is the only type of that code and year, or has no territory while none has this
      // one.
      using (var sdr = Database.ExecuteReader(@"
select F.nYear, PW.PeopleWorkId as pwId, PW.PeopleTypeId as ptCurrent, PTCorrect.PeopleTypeId as ptNeed
from Fires F
left join Leshoz L on F.cod_leshoz = L.cod_leshoz and L.cod_lesvo = '00'
left join Dinamika D on F.id = D.id_fires
right join Yasen.PeopleWork PW on PW.DinamikaId = D.id
left join Yasen.PeopleType PT on PT.PeopleTypeId = PW.PeopleTypeId 
left join Yasen.PeopleType PTCorrect on PTCorrect.TipCode = PT.TipCode and PTCorrect.Year = F.nYear and (PTCorrect.TerId = L.Ter or ((select count(*) from yasen.PeopleType TT where TT.TipCode = PTCorrect.TipCode and TT.Year = PTCorrect.Year) = 1) or (PTCorrect.TerId is NULL and (select count(*) from yasen.PeopleType TT where TT.TipCode = PTCorrect.TipCode and TT.Year = PTCorrect.Year and TT.TerId = L.Ter) = 0 ) )
")) {
        while (sdr.Read()) {
          // Rows without a fire year are left as they are; a null ptNeed reads back as an empty
          // string.
          if (!(sdr["nYear"] is DBNull)) {
            peopleQueryResult.Add(new queryResult {
                                                    nYear = Convert.ToInt32(sdr["nYear"]),
                                                    WId = sdr["pwId"].ToString(),
                                                    ptCurrent = sdr["ptCurrent"].ToString(),
                                                    ptNeed = sdr["ptNeed"].ToString()
                                                  });
          }
        }
      }


      // The key is the current type id followed by the year, e.g. id X with 2011 gives X2011; the
      // value is the id of the copy made for that pair.
      var processedDataPeople = new Dictionary<string, Guid>();
      foreach (var item in peopleQueryResult) {
        // No type exists for this year and none has been copied yet, so the current type is copied
        // with a new id and the fire year, and the row is pointed at the copy.
        if (string.IsNullOrEmpty(item.ptNeed) && !processedDataPeople.ContainsKey(item.ptCurrent + item.nYear.ToString())) {
          var guid = Guid.NewGuid();
          // The insert has no column list, so the selected columns must follow the table's column
          // order.
          Database.ExecuteNonQuery(string.Format(@"
insert into Yasen.PeopleType
select '{0}', TipCode, Name, ShortName, '{1}', TerId, IsActive, DateModify from Yasen.PeopleType where PeopleTypeId='{2}'
", guid, item.nYear, Escape(item.ptCurrent)));
          processedDataPeople[item.ptCurrent + item.nYear.ToString()] = guid;
          Database.ExecuteNonQuery(string.Format(@"update Yasen.PeopleWork set PeopleTypeId='{0}' where PeopleWorkId='{1}'", processedDataPeople[item.ptCurrent + item.nYear.ToString()], Escape(item.WId)));
        } else if (!string.IsNullOrEmpty(item.ptNeed) && (item.ptCurrent != item.ptNeed)) {
          // A type for the year exists and differs from the current one, so the row moves to it;
          // rows already on it are not touched.
          Database.ExecuteNonQuery(string.Format(@"update Yasen.PeopleWork set PeopleTypeId='{0}' where PeopleWorkId='{1}'", Escape(item.ptNeed), Escape(item.WId)));
        } else if (string.IsNullOrEmpty(item.ptNeed) && processedDataPeople.ContainsKey(item.ptCurrent + item.nYear.ToString())) {
          // An earlier row already made the copy for this type and year, so this row reuses it.
          Database.ExecuteNonQuery(string.Format(@"update Yasen.PeopleWork set PeopleTypeId='{0}' where PeopleWorkId='{1}'", processedDataPeople[item.ptCurrent + item.nYear.ToString()], Escape(item.WId)));
        } else if(item.ptNeed!=item.ptCurrent) {
          Console.WriteLine("Missed");
        }
      }
      // Both collections are emptied before the technic pass, which repeats these steps on
      // TechnicWork and TechnicType and matches by SrCode instead of TipCode.
      processedDataPeople.Clear();
      peopleQueryResult.Clear();






      var technicQueryResult = new List<queryResult>();
      using (var sdr = Database.ExecuteReader(@"
select F.nYear, PW.TechnicWorkId as pwId, PW.TechnicTypeId as ptCurrent, PTCorrect.TechnicTypeId as ptNeed
from Fires as F
left join Leshoz L on F.cod_leshoz = L.cod_leshoz and L.cod_lesvo = '00'
left join Dinamika D on F.id = D.id_fires
right join Yasen.TechnicWork PW on PW.DinamikaId = D.id
left join Yasen.TechnicType PT on PT.TechnicTypeId = PW.TechnicTypeId 
left join Yasen.TechnicType PTCorrect on PTCorrect.SrCode = PT.SrCode and PTCorrect.Year = F.nYear and (PTCorrect.TerId = L.Ter or ((select count(*) from yasen.TechnicType TT where TT.SrCode = PTCorrect.SrCode and TT.Year = PTCorrect.Year) = 1) or (PTCorrect.TerId is NULL and (select count(*) from yasen.TechnicType TT where TT.SrCode = PTCorrect.SrCode and TT.Year = PTCorrect.Year and TT.TerId = L.Ter) = 0 ))
")) {
        while (sdr.Read()) {
          if (!(sdr["nYear"] is DBNull)) {
            technicQueryResult.Add(new queryResult {
              nYear = Convert.ToInt32(sdr["nYear"]),
              WId = sdr["pwId"].ToString(),
              ptCurrent = sdr["ptCurrent"].ToString(),
              ptNeed = sdr["ptNeed"].ToString()
            });
          }
        }
      }


      var processedDataTechnic = new Dictionary<string, Guid>();
      foreach (var item in technicQueryResult) {
        if (string.IsNullOrEmpty(item.ptNeed) && !processedDataTechnic.ContainsKey(item.ptCurrent + item.nYear.ToString())) {
          var guid = Guid.NewGuid();
          Database.ExecuteNonQuery(string.Format(@"
insert into Yasen.TechnicType
select '{0}', SrCode, Name, ShortName, '{1}', TerId, IsActive, DateModify from Yasen.TechnicType where TechnicTypeId='{2}'
", guid, item.nYear, Escape(item.ptCurrent)));
          processedDataTechnic[item.ptCurrent + item.nYear.ToString()] = guid;
          Database.ExecuteNonQuery(string.Format(@"update Yasen.TechnicWork set TechnicTypeId='{0}' where TechnicWorkId='{1}'", processedDataTechnic[item.ptCurrent + item.nYear.ToString()], Escape(item.WId)));
        } else if (!string.IsNullOrEmpty(item.ptNeed) && (item.ptCurrent != item.ptNeed)) {
          Database.ExecuteNonQuery(string.Format(@"update Yasen.TechnicWork set TechnicTypeId='{0}' where TechnicWorkId='{1}'", Escape(item.ptNeed), Escape(item.WId)));
        } else if (string.IsNullOrEmpty(item.ptNeed) && processedDataTechnic.ContainsKey(item.ptCurrent + item.nYear.ToString())) {
          Database.ExecuteNonQuery(string.Format(@"update Yasen.TechnicWork set TechnicTypeId='{0}' where TechnicWorkId='{1}'", processedDataTechnic[item.ptCurrent + item.nYear.ToString()], Escape(item.WId)));
        }
      }
    }

    /// <summary>
    /// Empty, so rolling back leaves the copied types and the moved work rows in place.
    /// </summary>
    public void Revert() {
    }
  }
}
