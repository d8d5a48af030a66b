using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Data.Galretia.Model.Old;
using Priravo.Common.Model;
using Torsalin.Common.Environment;
using Torsalin.Server.Services.Processing.MessageDriven;

namespace Priravo.Regional.Server.Services.Tasks
{
    /// <summary>
    /// Проверка и копирование годовых справочников (запрос DictionariesCopyRequest из настроек
    /// клиента, DictionaryCopyManager). The records are read and saved through the processing centre
    /// the request came from, whose data source is the Yasen model.
    /// </summary>
    public class DictionariesCopyTask : MessageDrivenTask
    {
        #region Fields

        /// <summary>
        /// 1 while a copy runs: checks and copies that come meanwhile answer "CopyInProgress".
        /// </summary>
        private static int copying;

        private readonly UserInfo user = new UserInfo();

        /// <summary>
        /// The client's dictionaries in dependency order; a dictionary may take several record
        /// types (the weather stations are their links to the year's territories, ALO and
        /// forestries). The argument says whether to save the copies; the result whether the
        /// year holds records.
        /// </summary>
        private readonly List<KeyValuePair<Type, Func<bool, bool>>> steps = new List<KeyValuePair<Type, Func<bool, bool>>>();

        /// <summary>
        /// Ids of the records of the year read that belong to the territories, by type name.
        /// </summary>
        private readonly Dictionary<string, HashSet<Guid>> yearIds = new Dictionary<string, HashSet<Guid>>();

        /// <summary>
        /// Id of the record in the destination year for each record of the source year, by type
        /// name: the one the comparer finds there, else the new copy.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Guid, Guid>> destIds = new Dictionary<string, Dictionary<Guid, Guid>>();

        private DictionariesCopyRequest request;
        private string[] terCodes;

        #endregion

        #region Constructor

        public DictionariesCopyTask()
        {
            Add(typeof(Okrug), new CopyConfigurationModel<Okrug>(null, (q, y) => q.Where(x => x.year == y), (a, b) => a.cod == b.cod));
            Add(typeof(Ter), new CopyConfigurationModel<Ter>("TerId", (q, y) => q.Where(x => x.Year == y), (a, b) => a.ter1 == b.ter1,
                new[,] { { "OkrugId", "Okrug" } }));
            Add(typeof(PeopleType), new CopyConfigurationModel<PeopleType>("TerGuid", (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.TipCode == b.TipCode && a.Name == b.Name && a.TerGuid == b.TerGuid));
            Add(typeof(TechnicType), new CopyConfigurationModel<TechnicType>("TerGuid", (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.SrCode == b.SrCode && a.Name == b.Name && a.TerGuid == b.TerGuid));
            Add(typeof(ALO), new CopyConfigurationModel<ALO>("TerId", (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.alo_name == b.alo_name && a.TerId == b.TerId));
            Add(typeof(Leshoz), new CopyConfigurationModel<Leshoz>("TerId", (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.cod_leshoz == b.cod_leshoz && a.cod_lesvo == b.cod_lesvo && a.TerId == b.TerId,
                new[,] { { "AloId", "ALO" }, { "ParentId", "Leshoz" } }));
            Add(typeof(LeshozPart), new CopyConfigurationModel<LeshozPart>(null, (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.Name == b.Name && a.LesvoId == b.LesvoId, new[,] { { "LesvoId", "Leshoz" } }));
            Add(typeof(Leaseholder), new CopyConfigurationModel<Leaseholder>("TerId", (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.Name == b.Name && a.TerId == b.TerId));
            Add(typeof(Leaseholder), new CopyConfigurationModel<LeaseholderLeshoz>(null, (q, y) => q.Where(x => x.Leaseholder.Year == y),
                (a, b) => a.LeaseholderId == b.LeaseholderId && a.LeshozId == b.LeshozId && a.LesvoId == b.LesvoId,
                new[,] { { "LeaseholderId", "Leaseholder" }, { "LeshozId", "Leshoz" }, { "LesvoId", "Leshoz" } }));
            Add(typeof(FireFightingFormation), new CopyConfigurationModel<FireFightingFormation>(null, (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.Code == b.Code));
            Add(typeof(FireFightingFormationToPeopleType), new CopyConfigurationModel<FireFightingFormationToPeopleType>(null, (q, y) => q.Where(x => x.Year == y),
                (a, b) => a.PeopleTypeId == b.PeopleTypeId && a.FireFightingFormationId == b.FireFightingFormationId,
                new[,] { { "PeopleTypeId", "PeopleType" }, { "FireFightingFormationId", "FireFightingFormation" } }));
            Add(typeof(Meteostation), new CopyConfigurationModel<MeteostationTer>("TerId", (q, y) => q.Where(x => x.Ter.Year == y),
                (a, b) => a.MeteostationId == b.MeteostationId && a.TerId == b.TerId));
            Add(typeof(Meteostation), new CopyConfigurationModel<MeteostationALO>(null, (q, y) => q.Where(x => x.ALO.Year == y),
                (a, b) => a.MeteostationId == b.MeteostationId && a.AloId == b.AloId, new[,] { { "AloId", "ALO" } }));
            Add(typeof(Meteostation), new CopyConfigurationModel<MeteostationLeshoz>(null, (q, y) => q.Where(x => x.Leshoz.Year == y),
                (a, b) => a.MeteostationId == b.MeteostationId && a.LeshozId == b.LeshozId, new[,] { { "LeshozId", "Leshoz" } }));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Answers with the year (the destination year of a copy), the task id, the overall result
        /// ("Checked", "Copied", "CopyInProgress" or "Failed") and a Dictionary element per
        /// dictionary checked or copied.
        /// </summary>
        protected override object ProcessRequest(object request)
        {
            this.request = (DictionariesCopyRequest)request;
            terCodes = (this.request.TerCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
            bool check = this.request.TestDictionariesForYearOnly;
            var answer = new XElement("Dictionaries", new XAttribute("Year", this.request.DestYear), new XAttribute("TaskId", this.request.TaskId ?? ""));

            if (check ? copying != 0 : Interlocked.CompareExchange(ref copying, 1, 0) != 0)
            {
                answer.Add(new XAttribute("OverallResult", "CopyInProgress"));
                return answer;
            }
            try
            {
                var results = new List<XElement>();
                foreach (var step in steps)
                {
                    bool selected = !check && (this.request.CopyAllDictionaries || this.request.DictionariesToCopy.Contains(step.Key.FullName));
                    XElement result = results.FirstOrDefault(x => x.Attribute("Type").Value == step.Key.FullName);
                    if (result == null)
                    {
                        result = new XElement("Dictionary", new XAttribute("Type", step.Key.FullName), new XAttribute("IsExist", "false"),
                            new XAttribute("Result", check ? "Checked" : "Copied"), new XAttribute("Error", ""));
                        if (check || selected)
                            results.Add(result);
                    }
                    try
                    {
                        if (step.Value(selected))
                            result.SetAttributeValue("IsExist", "true");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Копирование справочника " + step.Key.Name + ": " + ex.Message, ex);
                        if (result.Attribute("Result").Value != "Failed")
                        {
                            result.SetAttributeValue("Result", "Failed");
                            result.SetAttributeValue("Error", ex.Message);
                        }
                    }
                }
                bool failed = results.Any(x => x.Attribute("Result").Value == "Failed");
                answer.Add(new XAttribute("OverallResult", failed ? "Failed" : check ? "Checked" : "Copied"), results);
            }
            finally
            {
                if (!check)
                    copying = 0;
            }
            return answer;
        }

        private void Add<T>(Type dictionary, CopyConfigurationModel<T> config) where T : class
        {
            steps.Add(new KeyValuePair<Type, Func<bool, bool>>(dictionary, save => Process(config, save)));
        }

        /// <summary>
        /// Reads the records of the year that belong to the territories; for a copy finds or makes
        /// each one's record in the destination year and saves the new ones when asked.
        /// </summary>
        private bool Process<T>(CopyConfigurationModel<T> config, bool save) where T : class
        {
            string type = typeof(T).Name;
            Func<IQueryable<T>, int, IQueryable<T>> query = config.GetQuery.Compile();
            int year = request.TestDictionariesForYearOnly ? request.DestYear : request.SourceYear;
            List<T> records = SenderProcessingCenter.GetObjects<T>(user, q => query(q, year), null, true).Where(x => Belongs(config, x)).ToList();
            PropertyInfo key = Property(typeof(T), type + "Id");
            yearIds[type] = new HashSet<Guid>(records.Select(x => (Guid)key.GetValue(x, null)));

            if (!request.TestDictionariesForYearOnly)
            {
                IList<T> existing = SenderProcessingCenter.GetObjects<T>(user, q => query(q, request.DestYear), null, true);
                var map = destIds[type] = new Dictionary<Guid, Guid>();
                var copies = new Dictionary<T, T>();
                List<PropertyInfo> values = typeof(T).GetProperties().Where(x => x.CanWrite && x.IsDefined(typeof(DataMemberAttribute), false)
                    && (x.PropertyType.IsValueType || x.PropertyType == typeof(string))).ToList();
                PropertyInfo yearProperty = Property(typeof(T), "Year");
                foreach (T record in records)
                {
                    T copy = (T)Activator.CreateInstance(typeof(T));
                    foreach (PropertyInfo p in values)
                        p.SetValue(copy, p.GetValue(record, null), null);
                    key.SetValue(copy, Guid.NewGuid(), null);
                    if (yearProperty != null)
                        yearProperty.SetValue(copy, Convert.ChangeType(request.DestYear, Nullable.GetUnderlyingType(yearProperty.PropertyType) ?? yearProperty.PropertyType), null);
                    Link(config, record, copy, false);

                    // a dictionary not copied only points the others at the records already there
                    T found = existing.FirstOrDefault(x => config.Comparer(copy, x));
                    if (found != null || save)
                        map[(Guid)key.GetValue(record, null)] = (Guid)key.GetValue(found ?? copy, null);
                    if (found == null && save)
                        copies[record] = copy;
                }
                // links to records of the same dictionary once all of them have their ids
                foreach (var pair in copies)
                    Link(config, pair.Key, pair.Value, true);
                if (copies.Count > 0)
                    SenderProcessingCenter.SaveObjects(user, copies.Values.ToList(), null, true);
            }
            return records.Count > 0;
        }

        /// <summary>
        /// A territory belongs when its code is asked for; a record of a territory when its
        /// territory does (or it has none); other records when the records they link to do.
        /// </summary>
        private bool Belongs<T>(CopyConfigurationModel<T> config, T record)
        {
            var ter = record as Ter;
            if (ter != null)
                return terCodes.Contains(ter.ter1);
            return Links(config).Where(x => config.TerIdFieldName == null || x[0] == config.TerIdFieldName).All(x =>
            {
                object value = Property(typeof(T), x[0]).GetValue(record, null);
                HashSet<Guid> ids;
                return value == null || yearIds.TryGetValue(x[1], out ids) && ids.Contains((Guid)value);
            });
        }

        /// <summary>
        /// Points the copy's territory and dependency fields at the destination year's records,
        /// those of other dictionaries or (sameDictionary) of its own.
        /// </summary>
        private void Link<T>(CopyConfigurationModel<T> config, T record, T copy, bool sameDictionary)
        {
            foreach (string[] link in Links(config).Where(x => (x[1] == typeof(T).Name) == sameDictionary))
            {
                object value = Property(typeof(T), link[0]).GetValue(record, null);
                Dictionary<Guid, Guid> map;
                Guid id;
                if (value == null)
                    continue;
                if (!destIds.TryGetValue(link[1], out map) || !map.TryGetValue((Guid)value, out id))
                    throw new InvalidOperationException(string.Format("Нет записи справочника {0} за {1} год, на которую ссылается {2}.{3}",
                        link[1], request.DestYear, typeof(T).Name, link[0]));
                Property(typeof(T), link[0]).SetValue(copy, id, null);
            }
        }

        /// <summary>
        /// The territory field (to "Ter") and the dependency fields as pairs of the field and the
        /// type it links to.
        /// </summary>
        private static IEnumerable<string[]> Links<T>(CopyConfigurationModel<T> config)
        {
            if (config.TerIdFieldName != null)
                yield return new[] { config.TerIdFieldName, "Ter" };
            for (int i = 0; config.DependencyFields != null && i < config.DependencyFields.GetLength(0); i++)
                yield return new[] { config.DependencyFields[i, 0], config.DependencyFields[i, 1] };
        }

        /// <summary>
        /// The model's names differ in case only (ALO.AloId, Okrug.year).
        /// </summary>
        private static PropertyInfo Property(Type type, string name)
        {
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        #endregion
    }
}
