/*
 * Merges leaseholder rows that share a name and territory: each surplus row's fires are moved to
 * one kept row, and the surplus row is then deleted. Apply picks one of two passes by whether
 * migration 1350 is recorded as applied for "Yasen". Without it, groups are keyed by name and
 * territory, and a unique index on Name and TerId is added afterwards. With it, groups are also
 * split by Year, and no index is created here. Each pass reads the duplicate rows into a list and
 * disposes the reader before any update or delete runs. Revert only removes the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1155)]
    public class v1155AddLeaseTypeTable : IMigration
    {
        /// <summary>
        /// Both names are used in the update and delete filters. Fires holds the LeaseholderId
        /// references that must be moved before a leaseholder row is removed.
        /// </summary>
        private readonly SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
        private readonly SchemaQualifiedObjectName Fires = new SchemaQualifiedObjectName() { Name = "Fires", Schema = "dbo" };

        #region IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление уникального индекса в таблицу арендаторов"; }
        }

        public void Apply()
        {
            var appliedMigrations = Database.GetAppliedMigrations("Yasen");
            if (!appliedMigrations.Contains(1350))
            {
                var listAloName = new List<object>();
                // Only rows whose Name and TerId pair occurs more than once come back, ordered by
                // name and territory so that each group's rows are adjacent.
                using (var reader = Database.ExecuteReader(string.Format(@"select LeaseholderId, L.Name, L.TerId
                                                                            from Yasen.Leaseholder L
                                                                            inner join 
                                                                            (
                                                                            select Name, TerId
                                                                            from Yasen.Leaseholder
                                                                            group by Name, TerId
                                                                            having COUNT(*)>1
                                                                            ) as a on L.Name=a.Name and L.TerId = a.TerId
                                                                            order by L.Name, L.TerId")))
                {
                    // Ids are trimmed and names uppercased, so the loop below treats names that
                    // differ only in letter case as equal. Territory ids are compared by their
                    // string form.
                    while (reader.Read())
                        listAloName.Add(new { id = ((string)reader["LeaseholderId"].ToString().Trim()), name = reader["Name"].ToString().ToUpper(), ter = reader["TerId"].ToString() });
                }
                // The lambda captures these, so they keep the current group's kept row from one
                // call to the next. Example: rows (A, OAK, 65), (B, Oak, 65), (C, PINE, 65) keep
                // A, move B's fires to A and delete B, and C then starts a new group.
                string firstId = string.Empty;
                string firstName = string.Empty;
                string firstTer = string.Empty;
                // The first row of each name and territory group is kept. Every later row with the same name and territory has
                // its fires moved to the kept id and is then deleted. The update must come before
                // the delete so that no fire points at a removed leaseholder.
                listAloName.ForEach((dynamic x) =>
                {
                    string id = (string)x.id;
                    string name = (string)x.name;
                    string ter = (string)x.ter;
                    if (firstName == name && firstTer == ter)
                    {
                        // Single quotes in the id are doubled because the id is spliced into a SQL
                        // string literal.
                        Database.Update(Fires, new[] { "LeaseholderId" }, new[] { firstId }, "LeaseholderId = '" + id.Replace("'", "''") + "'");
                        Database.Delete(Leaseholder, "LeaseholderId = '" + id.Replace("'", "''") + "'");
                    }
                    else
                    {
                        firstId = id;
                        firstName = name;
                        firstTer = ter;
                    }
                });
                // The index is created after the merge, since any remaining duplicate Name and
                // TerId pair would make a unique index fail.
                Database.AddIndex("IX_Leaseholder_Name_TerId", true, Leaseholder, "Name", "TerId");
            }
            else
            {
                var listAloName = new List<object>();
                // Ordering by Year within each name and territory keeps one year's rows together.
                // The loop needs that because it only compares each row with the current group's
                // start.
                using (var reader = Database.ExecuteReader(string.Format(@"select LeaseholderId, L.Name, L.Year, L.TerId
                                                                            from Yasen.Leaseholder L
                                                                            inner join 
                                                                            (
                                                                            select Name, TerId
                                                                            from Yasen.Leaseholder
                                                                            group by Name, TerId
                                                                            having COUNT(*)>1
                                                                            ) as a on L.Name=a.Name and L.TerId = a.TerId
                                                                            order by L.Name, L.TerId, L.Year")))
                {
                    while (reader.Read())
                        listAloName.Add(new { id = ((string)reader["LeaseholderId"].ToString().Trim()), name = reader["Name"].ToString().ToUpper(), year = reader["Year"], ter = reader["TerId"].ToString() });
                }
                string firstId = string.Empty;
                string firstName = string.Empty;
                // This is only a starting value. A group begins wherever the name, the territory or the year
                // differs from the previous row.
                short firstYear = 2012;
                string firstTer = string.Empty;
                listAloName.ForEach((dynamic x) =>
                {
                    string id = (string)x.id;
                    string name = (string)x.name;
                    // The raw Year value is cast to short and compared numerically. A 2012 row and
                    // a 2013 row with the same name and territory stay separate leaseholders.
                    short year = (short)x.year;
                    string ter = (string)x.ter;
                    if (firstName == name && firstYear==year && firstTer == ter)
                    {
                        Database.Update(Fires, new[] { "LeaseholderId" }, new[] { firstId }, "LeaseholderId = '" + id.Replace("'", "''") + "'");
                        Database.Delete(Leaseholder, "LeaseholderId = '" + id.Replace("'", "''") + "'");
                    }
                    else
                    {
                        firstId = id;
                        firstName = name;
                        firstYear = year;
                        firstTer = ter;
                    }
                });
            }
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_Leaseholder_Name_TerId", Leaseholder);
        }
        #endregion

    }
}
