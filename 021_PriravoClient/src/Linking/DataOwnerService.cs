/*
 * Resolves which abonents own a record, returning their cVip codes. GetDataOwner(tableName,
 * cKeyID, groupName) loads the owner rules stored for a table from the linking context and reads
 * the record by its primary key from the YasenOldEntities context. It then reflects the rule's
 * named properties off that record and matches them against the rule's stored values to collect
 * linked abonents. GetOwnerByCode skips the record and matches a caller-given value directly
 * against Property1Value. The linking context is shared by both lookups, and no state is kept
 * between calls.
 */
namespace Priravo.Client.Linking
{
    using ReferenceCollector = Torsalin.ReferenceCollector;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Linking.Model.Old;
    using DataOwnerQuery = Data.Linking.Model.Old.DataOwnerQuery;
    using DataOwnerQueryValue = Data.Linking.Model.Old.DataOwnerQueryValue;
    using DataOwnerQueryAbonent = Data.Linking.Model.Old.DataOwnerQueryAbonent;
	using Data.Common.Model;
    using Torsalin;
    using Torsalin.Common.Querying;
    using Torsalin.Common.Querying.Filters;
    using System;
    using Data.Galretia.Model.Old;
    using Torsalin.MetaData.Configuration.DOD;
    using System.Reflection;

    public class DataOwnerService
    {
        public IList<Data.Linking.Model.Old.Abonent> GetDataOwner(System.Data.EntityKey key)
        {
            var client = ReferenceCollector.RC.GetContext<LinkingEntities>();
            IList<DataOwnerQuery> owners = client.GetList<DataOwnerQuery>(q => q.Where(x => x.EntityType == key.EntitySetName));
            return null;
        }

        public IList<string> GetDataOwner(string tableName, string cKeyID, string groupName = null)
        {
            var c = ReferenceCollector.RC.GetContext<LinkingEntities>();
            // The entity type is found by case-insensitive name, either exactly or with a leading
            // "c": "cOrders" and "orders" both match a type named Orders. No match leaves
            // tableType null, and the next line then throws.
            Type tableType = typeof(YasenOldEntities).Assembly.GetTypes().
                Where(x => x.Name.ToLower() == tableName.ToLower() || "c" + x.Name.ToLower() == tableName.ToLower()).FirstOrDefault();
            // The type's metadata supplies the primary key property, which is used below to filter
            // the record by cKeyID.
            var dod = c.GetDOD(tableType.Name);
            var keyProp = dod.PrimaryKeyProperty;
            // Rules are matched on the raw tableName, not on the resolved type name, so the
            // prefixed or unprefixed form passed in must equal the stored EntityType.
            IList<DataOwnerQuery> owners = c.GetList<DataOwnerQuery>(q => q.Where(x => x.EntityType == tableName));
            var abonents = new List<Data.Linking.Model.Old.Abonent>();

            // A group name narrows the search to the rules whose Property1Name equals it.
            if (groupName != null)
                owners = owners.Where(x => x.Property1Name == groupName).ToList();


            foreach (var owner in owners)
            {
                try
                {
                    // The record is re-read by primary key for each rule; when no record has that
                    // key, the rule contributes nothing.
                    var cl = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();
                    // фильтр для ключа запроса
                    var filKey = new List<FilterDescriptor>() { new FilterDescriptor(keyProp.Name, FilterCondition.Equal, new object[] { cKeyID }) };
                    // получить значение ключа
                    var obj = cl.GetList(tableType, filKey).Cast<object>().FirstOrDefault();
                    if (obj != null)
                    {
                        var fil = new List<FilterDescriptor>();
                        if (!String.IsNullOrEmpty(owner.Property1Name))
                        {
                            // Property1 is the only required match: a null value on the record
                            // skips the rule. Property2 and Property3 are added even when their
                            // values are null.
                            var propValue = getPropertyValue(obj, owner.Property1Name);
               
                            if (propValue == null)
                                continue;
                            else
                                fil.Add(new FilterDescriptor("Property1Value", FilterCondition.Equal, new object[] { propValue }));

                        }
                        if (!String.IsNullOrEmpty(owner.Property2Name))
                            fil.Add(new FilterDescriptor("Property2Value", FilterCondition.Equal, new object[] { 
                                getPropertyValue(obj, owner.Property2Name) }));

                        if (!String.IsNullOrEmpty(owner.Property3Name))
                            fil.Add(new FilterDescriptor("Property3Value", FilterCondition.Equal, new object[] { 
                                getPropertyValue(obj, owner.Property3Name) }));

                        // All filters are combined into one query on this rule's own values; a rule
                        // with no property names set matches no record, as on the server.
                        if (fil.Count == 0)
                            continue;
                        // This restricts values to the current rule, so the same property values
                        // stored under another rule do not match.
                        fil.Add(new FilterDescriptor("DataOwnerQueryId", FilterCondition.Equal, new object[] { owner.DataOwnerQueryId }));
                        // The related path DataOwnerQueryAbonent.C_Abonent is requested together
                        // with the values, which the next step walks.
                        var values = c.GetList<DataOwnerQueryValue>( fil, "DataOwnerQueryAbonent.C_Abonent").ToList();

                        if (values.Count > 0)
                        {
                            // Each matching value adds every abonent linked to it, and duplicates
                            // are not removed.
                            values.ForEach(x => x.DataOwnerQueryAbonent.ToList().ForEach(y => abonents.Add(y.C_Abonent)));
                        }

                    }
                }
                catch (System.Data.ObjectNotFoundException ex)
                {
                    // A missing object skips only this rule. Any other exception stops the whole
                    // lookup.
                    continue;
                }
                catch (Exception ex)
                {
                    throw;
                }


            }

            // The cVip codes come back in collection order and may repeat. No matching rule or
            // record gives an empty list.
            return
                abonents.Select(x => x.cVip).ToList();

        }

        /// <summary>
        /// The property is read from the runtime type by reflection. A name with no public property
        /// on it throws a NullReferenceException.
        /// </summary>
        private object getPropertyValue(object obj, string propName)
        {
            return obj.GetType().GetProperty(propName).GetGetMethod().Invoke(obj, new object[] { });
        }


        public IList<string> GetOwnerByCode (string tableName, string groupName, string valueProperty)
        {
            try
            {
                var c = ReferenceCollector.RC.GetContext<LinkingEntities>();
            // All three conditions must hold on the same value row. C_Abonent is included so the
            // final projection can read cVip.
            return c.GetList<DataOwnerQueryAbonent>(q => q.Include("C_Abonent").
                Where(x => x.DataOwnerQueryValue.Property1Value == valueProperty && x.DataOwnerQueryValue.DataOwnerQuery.Property1Name == groupName &&
                     x.DataOwnerQueryValue.DataOwnerQuery.EntityType == tableName)
                ).ToList().Select(x => x.C_Abonent.cVip).ToList();
            }
            catch (Exception e)
            {
                // The message is logged first, and then the original exception is rethrown
                // unchanged.
                ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e.Message, true);
                throw;
            }
        }
    }
}
