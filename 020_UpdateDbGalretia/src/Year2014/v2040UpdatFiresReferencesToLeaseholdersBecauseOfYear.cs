/*
 * Repoints fire records whose leaseholder belongs to a different year than the fire to a
 * leaseholder with the same name in the fire's own year. Apply reads all mismatched fires into
 * memory and then runs one lookup per fire. Replacements found are collected in a dictionary keyed
 * by fire id, and one update per entry is issued only after all lookups finish. A fire with no
 * matching leaseholder in its year keeps its current reference.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2040)]
    public class v2040UpdatFiresReferencesToLeaseholdersBecauseOfYear:IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновление ссылок на арендаторов в таблице пожаров"; }
        }
        public void Apply()
        {
            var firesTable = new SchemaQualifiedObjectName {Name = "Fires", Schema = "dbo"};
            var list = new List<dynamic>();
            // A missing leaseholder gives a null L.Year, so the inequality drops that row. Only
            // fires linked to an existing leaseholder of another year are read, so nYear is never
            // null here.
            using (var reader = Database.ExecuteReader(@"SELECT F.FiresId, F.nYear, F.LeaseholderId, L.Name, L.Year FROM Fires F
	LEFT OUTER JOIN Yasen.Leaseholder L
	ON F.LeaseholderId = L.LeaseholderId
		WHERE F.LeaseholderId IS NOT NULL
		AND F.nYear <> L.Year"))
            {
                while (reader.Read())
                {
                    list.Add(
                        new
                            {
                                firesId = ParseGuid(reader["FiresId"]),
                                firesYear = Convert.ToInt16(reader["nYear"]),
                                leaseholderId = ParseGuid(reader["LeaseholderId"]),
                                leaseholderName = reader["Name"].ToString()
                            }
                        );
                }
            }

            var leaseholderReferenceDictionary = new Dictionary<Guid, Guid>();

            foreach (var item in list)
            {
                // Single quotes in the name are doubled so it stays one SQL literal: O'Brien
                // becomes 'O''Brien'. Without ORDER BY, TOP(1) picks an unspecified row when
                // several leaseholders share that name and year.
                using(var reader = Database.ExecuteReader(string.Format(
                    @"SELECT TOP(1) LeaseholderId from Yasen.Leaseholder
    WHERE Name LIKE '{0}' AND Year = {1}", ((string) item.leaseholderName).Replace("'", "''"), item.firesYear)))
                {
                    if(reader.Read())
                    {
                        var newId = ParseGuid(reader["LeaseholderId"]);
                        if (newId != Guid.Empty)
                        {
                            leaseholderReferenceDictionary[item.firesId] = newId;
                        }
                    }
                }
            }

            foreach (var pair in leaseholderReferenceDictionary)
            {
                Database.Update(firesTable, new[] {"LeaseholderId"}, new[] {pair.Value.ToString()},
                                string.Format("FiresId = '{0}'", pair.Key));
            }
        }

        /// <summary>
        /// Returns Guid.Empty for null and for any value whose text is not a GUID, including a
        /// database null, whose text is empty.
        /// </summary>
        private Guid ParseGuid(object obj)
        {
            if (obj == null)
                return Guid.Empty;

            Guid result;
            if (!Guid.TryParse(obj.ToString(), out result))
                return Guid.Empty;

            return result;
        }

        public void Revert()
        {
            //не имеет смысла
        }

    }
}
