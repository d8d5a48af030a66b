/*
 * Gives every row with a null ExternalId in Yasen.PeopleWork and Yasen.TechnicWork a value from
 * cGuid.Guid(), then changes that column's type through ChangeColumn with a last argument of true.
 * Each table goes through the same three phases: collect ids, update them one by one, then alter
 * the column. Revert repeats both type changes with the last argument false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;
using System.Linq;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(280)]
    public class v280MakeExternalIdNotNullable : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение типа поля ExternalId (в NOT NULL) в Yasen.PeopleType и Yasen.TechnicType"; }
        }

        public void Apply()
        {
            // The ids are collected into a list and the reader is disposed before any update runs,
            // so no update is issued while the reader still holds its query open. Each row then
            // gets its own update with a new cGuid.Guid() value.
            List<Guid> nullPeopleWorks = new List<Guid>();
            using (IDataReader reader = Database.ExecuteReader("select PeopleWorkId from Yasen.PeopleWork where ExternalId is NULL"))
            {
                while(reader.Read())
                    nullPeopleWorks.Add((Guid)reader["PeopleWorkId"]);
            }
            foreach (Guid peopleWorkId in nullPeopleWorks)
                Database.ExecuteNonQuery(string.Format("update Yasen.PeopleWork set ExternalId='{0}' where PeopleWorkId='{1}'", cGuid.Guid(), peopleWorkId));
            // The column is altered only after the loop has given a value to every row that was
            // found with a null ExternalId.
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Schema = "Yasen", Name="PeopleWork" }, "ExternalId", new ColumnType(DbType.AnsiStringFixedLength, 10), true);


            List<Guid> nullTechnicWorks = new List<Guid>();
            using (IDataReader reader = Database.ExecuteReader("select TechnicWorkId from Yasen.TechnicWork where ExternalId is NULL"))
            {
                while (reader.Read())
                    nullTechnicWorks.Add((Guid)reader["TechnicWorkId"]);
            }
            foreach (Guid technicWorkId in nullTechnicWorks)
                Database.ExecuteNonQuery(string.Format("update Yasen.TechnicWork set ExternalId='{0}' where TechnicWorkId='{1}'", cGuid.Guid(), technicWorkId));
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "TechnicWork" }, "ExternalId", new ColumnType(DbType.AnsiStringFixedLength, 10), true);
        }

        public void Revert()
        {
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "PeopleWork" }, "ExternalId", new ColumnType(DbType.AnsiStringFixedLength, 10), false);
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Schema = "Yasen", Name = "TechnicWork" }, "ExternalId", new ColumnType(DbType.AnsiStringFixedLength,10), false);
        }
    }
}
