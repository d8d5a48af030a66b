/*
 * Ensures that a three-level chain of rows exists in the Yasen tables DataOwnerQuery,
 * DataOwnerQueryValue and DataOwnerQueryAbonent, inserting only the levels that are missing. All
 * three tables are held as in-memory lists. The constructor loads them, and they are reloaded
 * after every insert, so each later lookup sees the new rows and their ids. The
 * DataOwnerQueryValue id is not supplied on insert; it is read back from the reloaded rows.
 */
using System;
using System.Collections.Generic;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;
using System.Linq;


namespace UpdateDb.Galretia.y2012.Helpers
{
    public class DataOwnerHelpers
    {
        private ITransformationProvider database;

        /// <summary>
        /// AddOwner searches these lists instead of querying, so they must be reloaded whenever
        /// rows are added.
        /// </summary>
        List<DataOwnerQuery130302012> queries;
        List<DataOwnerQueryValue130302012> values;
        List<DataOwnerQueryAbonent130302012> abonents;

        public DataOwnerHelpers(ITransformationProvider provider)
        {
            database = provider;
            refreshLists();
        }

        /// <summary>
        /// Reads every row of all three tables, and this runs after each insert.
        /// </summary>
        private void refreshLists()
        {
            queries = database.ExecuteObjects(typeof(DataOwnerQuery130302012), "select * from Yasen.DataOwnerQuery").Cast<DataOwnerQuery130302012>().ToList();
            values = database.ExecuteObjects(typeof(DataOwnerQueryValue130302012), "select * from Yasen.DataOwnerQueryValue").Cast<DataOwnerQueryValue130302012>().ToList();
            abonents = database.ExecuteObjects(typeof(DataOwnerQueryAbonent130302012), "select * from Yasen.DataOwnerQueryAbonent").Cast<DataOwnerQueryAbonent130302012>().ToList();
        }

        public void AddOwner(string entityType, string property1Name, string property1Value, string abonentId)
        {

            // A query matches on EntityType and Property1Name together. For example, a second
            // identical AddOwner call finds all three levels and inserts nothing.
            var query = queries.FirstOrDefault(x => x.EntityType == entityType && x.Property1Name == property1Name);
            if (query == null)
            {
                // A new Guid is supplied as the query id, and the row is then found again by
                // reloading rather than being built locally.
                database.Insert(new SchemaQualifiedObjectName { Name = "DataOwnerQuery", Schema = "Yasen" },
                    new string[] { "DataOwnerQueryId", "EntityType", "Property1Name" },
                    new string[] { Guid.NewGuid().ToString(), entityType, property1Name });
                refreshLists();
                query = queries.FirstOrDefault(x => x.EntityType == entityType && x.Property1Name == property1Name);
            }
            // Throws if the reloaded list still lacks the row.
            if (query == null) throw new Exception("Ошибка создания DataOwnerQuery");

            var value = values.FirstOrDefault(x => x.DataOwnerQueryId == query.DataOwnerQueryId && x.Property1Value == property1Value);
            if (value == null)
            {
                // Inserted without a DataOwnerQueryValueId; the id used below comes from the
                // reloaded row.
                database.Insert(new SchemaQualifiedObjectName { Name = "DataOwnerQueryValue", Schema = "Yasen" },
                    new string[] { "DataOwnerQueryId", "Property1Value" },
                    new string[] { query.DataOwnerQueryId.ToString(), property1Value });
                refreshLists();
                value = values.FirstOrDefault(x => x.DataOwnerQueryId == query.DataOwnerQueryId && x.Property1Value == property1Value);
            }
            if (value == null) throw new Exception("Ошибка создания DataOwnerQueryValue");

            // A link is keyed by value id and abonentId, so an existing pair is not inserted
            // again.
            var queryAbonent = abonents.FirstOrDefault(x => x.DataOwnerQueryValueId == value.DataOwnerQueryValueId && x.AbonentId == abonentId);
            if (queryAbonent == null)
            {
                database.Insert(new SchemaQualifiedObjectName { Name = "DataOwnerQueryAbonent", Schema = "Yasen" },
                    new string[] { "DataOwnerQueryValueId", "AbonentId" },
                    new string[] { value.DataOwnerQueryValueId.ToString(), abonentId });
                // Reloads so that a later call on this instance sees the new link.
                refreshLists();
            }
        }
    }
}
