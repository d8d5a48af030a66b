/*
 * Reads each distinct two-character alo_bzo prefix from Alo rows linked to Fires. It then calls
 * v1220MakeAloByYears.getAloGuid for every prefix in every year from the earliest fire year to the
 * year before the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1222)]
    public class v1222AddAbToAloDictionary : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Добавление записей АБ в справочник авиаотделений"; }
        }

        public void Apply()
        {
            var ableNAbList = new List<Tuple<string, int>>();
            using (var reader = Database.ExecuteReader(@"
select distinct left(A.alo_bzo,2) as Ab, F.nYear 
from Fires F 
left join Alo A on F.aloId = A.AloId
where A.alo_bzo is not null
"))
                while (reader.Read())
                    ableNAbList.Add(new Tuple<string, int>((string)reader["Ab"], Convert.ToInt32(reader["nYear"])));


            // This guard is needed because Min throws on an empty list.
            if (ableNAbList.Any())
            {
                var minYear = ableNAbList.Min(x => x.Item2);
                // Only the earliest year is used. For example, with prefixes "12" and "34",
                // earliest year 2010 and current year 2012, getAloGuid receives "120000" and
                // "340000" for 2010 and 2011, and its return value is dropped.
                for (;minYear < DateTime.Now.Year; minYear++)
                    foreach (var ab in ableNAbList.Select(x => x.Item1).Distinct().ToList())
                        v1220MakeAloByYears.getAloGuid(ab.PadRight(6, '0'), minYear, Database);
            }
        }

        public void Revert()
        {

        }
    }
}
