/*
 * Copies fire records from a remote 1-ЛО-1 fire journal into the local 1-ЛО-2 fire-dynamics
 * tables. Each record is matched to a local leshoz, lesnichestvo, participant lesnichestvo and ALO
 * by its OKATO code. Run opens a user-access scope under service credentials and calls
 * DownloadData, which loads leshoz metadata, gets the journal through FiresSelector, and walks it
 * in batches sized by DownloadRequest.Count. For each record it either builds Fires, Dinamika,
 * Sanction and UploadMessage2 rows locally or passes the record to Upload1Lo1forestTask, then
 * saves and reports. Progress and errors are reported by appending text to Message and setting
 * Percent, and both raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Priravo.Common.Model;
using Torsalin.Server.Services.Management;
using Torsalin.Common.Threading;
using Data.Galretia.Client;
using Torsalin.Server.Services.Processing;
using TaskState = Torsalin.Common.Threading.TaskState;
using Dinamika = Data.Galretia.Model.Old.Dinamika;
using System.Linq.Expressions;
using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using System.Data.Objects;

namespace Priravo.Regional.Server.Services.FguData
{
    /// <summary>
    /// класс задачи для выгрузки данных о пожарах из таблицы Fires 1-ЛО-1 (ФГУ) в таблицу Dinamika 1-ЛО-2 (ИСДМ-Рослесхоз)
    /// с автоматическим подбором соответствующего лесхоза из базы даннх (по ОКАТО) и лесничества/участкового лесничества (по ОКАТО)
    /// </summary>
    internal sealed partial class FiresR1Lo1DownloadTask : IRunnable, INotifyPropertyChanged, IMessageable
    {
        private readonly object log;
        /// <summary>
        /// Backing field for Percent. The shown code writes it only through the property, so each
        /// change is announced.
        /// </summary>
        private int percent;
        /// <summary>
        /// Backing store for Message. Only the Message setter writes it, so it holds a string or
        /// null, and the getter's cast accepts both.
        /// </summary>
        private object message;

        private object difficultFireDangerSituationTrigger;

        /// <summary>
        /// данные запроса для выгрузки данных о пожарах из таблицы Fires 1-ЛО-1 (ФГУ) в таблицу Dinamika 1-ЛО-2 (ИСДМ-Рослесхоз)
        /// </summary>
        public IsdmDownloadRequest DownloadRequest { get; set; }

        public Torsalin.Server.Services.Processing.IProcessingCenter ProcessingCenter { get; set; }

        /// <summary>
        /// Raised with the name "Percent" or "Message" whenever either property is assigned,
        /// including assignments of an unchanged value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber detaching between the null
            // check and the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Progress indicator for observers. The shown code only ever assigns 0 or 100, at fixed
        /// stages of DownloadData and after each saved record, rather than a running fraction.
        /// </summary>
        public int Percent
        {
            get { return percent; }
            private set
            {
                percent = value;
                NotifyPropertyChanged("Percent");
            }
        }

        /// <summary>
        /// Run and DownloadData update this with +=. That reads the getter and calls the setter, so
        /// every append raises PropertyChanged carrying the whole text accumulated so far.
        /// </summary>
        public string Message
        {
            get { return (string)message; }
            set
            {
                message = value;
                NotifyPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Set in Run before DownloadData, because DownloadData reads its Id. Id is read for the
        /// ChangesDescription audit row and cast to Guid for YasenLocalDbProvide. Since the field
        /// is dynamic, a missing Id member fails only when that line executes.
        /// </summary>
        dynamic userInfo;

        /// <summary>
        /// Entry point of the task. It establishes the service user's access scope, records the
        /// user, and runs the whole download. Any exception escaping DownloadData ends the task and
        /// is reported only through Message.
        /// </summary>
        public void Run()
        {
            try
            {
                // The accessor is stored in the static RegionalUserAccessManager.UserAccessor for
                // the duration of DownloadData. It is disposed when the block exits, whether
                // normally or by an exception.
                using (RegionalUserAccessManager.UserAccessor = new RegionalUserAccessor(Torsalin.Server.Services.Management.UserInfo.ServiceCredentials))
                {
                    // Must happen before DownloadData, whose audit and verification steps read
                    // userInfo.Id.
                    userInfo = ServiceUserInfoProvider.User;
                    Percent = 100;
                    DownloadData();                
                }
            }
            catch (Exception ex)
            {
                // Every exception lands here, including the InvalidOperationException thrown by
                // the lookups in DownloadData, and stops all remaining records. Nothing is
                // rethrown, and State is not changed, so callers see the failure only in Message.
                Message += $" Ошибка задачи: {ex.Message}";
            }
        }

        /// <summary>
        /// Reassigned inside DownloadData for each record that reaches the emission-factor step.
        /// </summary>
        public string Name { get; set; }
        public TaskState State { get; set; }
        public DateTime PooledTime { get; set; }

        /// <summary>
        /// Drives the whole import. It lists leshoz metadata for a warning check, fetches the
        /// journal, and walks it in batches. For each record it resolves territory, leshoz,
        /// lesnichestvo, participant lesnichestvo and ALO, then creates or updates local dynamics
        /// and saves. Lookup failures throw out to Run. Save and upload failures for a single
        /// record are reported and that record is skipped.
        /// </summary>
        private void DownloadData()
        {           
            // Provider for the remote fire database. It is disposed at the end of this block, and
            // FiresSelector is given it below, so all selector queries must complete inside this
            // block.
            using (var apiGalnoLin = new Builder().FireDatabaseProvide<FireDatabase, FireDatabaseProvider, Data.GalnoLin.Model.Old.FireDatabase>())
            {
                //скачиваем лесхозы для регионального уровня:
                var leschozList2 = GetFromLocalDb<Data.Galretia.Model.Old.Leshoz>(db => db).Where(x => x.IdTerritory == DownloadRequest.LocalTerritoryId).ToList();
                // An empty list only appends a warning; processing continues.
                if (!leschozList2.Any())
                    Message += " Нет метаданных лесхозов! Обновите на странице метаданных!";
                // Codes are lower-cased here and ParentCode is lower-cased in the query below, so
                // "AB12" and "ab12" are treated as the same leshoz.
                var leschozList = leschozList2.Select(o => o.Code.ToLower()).ToList();
                // This list serves only to decide whether the metadata warning below is appended.
                var lr = apiGalnoLin.Db.LesnichestvaSet.Where(o => leschozList.Contains(o.ParentCode.ToLower())).ToList();
                if (lr == null || lr.Count == 0)
                    Message += " Метаданные лесхозов: нет данных или некорректный формат! Обновите метаданные лесхозов!";
                // FiresSelector has to be given the open remote database before GetFiresJurnal1Lo1
                // is called.
                FiresSelector.Provide(apiGalnoLin);

                Percent = 100;
                     

                // Full journal to process. Its Count fixes the total, and the batches below are
                // taken from it with Skip and Take.
                var newFiresResordsToInsertR1 = FiresSelector.GetFiresJurnal1Lo1();

                // Counts records taken into batches, including records that are later skipped. It
                // is what moves the loop forward.
                ulong uploadedCount = 0;
                this.Percent = 0;
                ulong count = (ulong)newFiresResordsToInsertR1.Count;
                Message += $" Загружаем журнал пожаров в ИС ДМ Рослесхоз отчётная форма 1-ЛО-2, где записей 1-ЛО-1: {count} за {DownloadRequest.Year}\r\n";

                // Repeats until every journal record has been handed out in some batch.
                while (uploadedCount < count)//пока не загрузится все
                {
                    // The batch size is DownloadRequest.Count, or the whole journal when that is
                    // null. For 250 records and Count = 100, the batches are 100, 100 and 50. With
                    // Count null there is one batch of 250.
                    var newFiresResordsToInsert = newFiresResordsToInsertR1.Skip(Convert.ToInt32(uploadedCount)).Take(Convert.ToInt32(DownloadRequest.Count ?? newFiresResordsToInsertR1.Count)).ToList();//по умолчанию окатываем все
                    // A batch size of 0 makes Take return nothing, so without this break
                    // uploadedCount would never grow and the loop would not end.
                    if (newFiresResordsToInsert.Count == 0)
                        break;
                    // Advanced before the batch is processed, so the progress messages inside the
                    // batch already show the batch's upper bound.
                    uploadedCount += (ulong)newFiresResordsToInsert.Count;

                    Message += $"Идёт загрузка журнала 1-ЛО-1 - с записи с {uploadedCount - 100} по {uploadedCount} из {count} при заданном значении остатка {DownloadRequest.Count}\r\n";


                    // Each journal record is handled on its own. A lookup failure throws out of
                    // the whole task, while a failure in the save stages skips only that record.
                    foreach (var fRes in newFiresResordsToInsert)//на каждую запись в журнале пожаров 
                    {
                        // A new wrapper, with its own remote and local territory contexts, is
                        // opened for every record. It is disposed after the record, even on
                        // continue, so entities loaded here are not carried over to the next
                        // record.
                        using (IsdmApiWrapper a = new IsdmApiWrapper(DownloadRequest.RemoteTerritoryId, DownloadRequest.LocalTerritoryId))
                        {

                            //если нет даты создания - пропускаем
                            if (!fRes.DateStart.HasValue)
                            {
                                // Later steps read DateStart.Value for the dynamics year and the
                                // fire start date, so records without a start date are dropped
                                // here.
                                continue;
                            }

                            // Both territory ids start as the record's own IdTer. They are
                            // replaced only when IdTer is empty.
                            var terIdRem = fRes.IdTer;
                            var terIdLoc = fRes.IdTer;
                            //перекодировка IdTer - все запросы к базе обрабатываем по существующему Code, и так для underfind бывших записей
                            if (fRes.IdTer == Guid.Empty)
                            {
                                // The subject code is the first two OKATO digits. For OKATO
                                // "45123456789" it is "45", and the territory taken is one whose
                                // OKATO starts with "45" and ends with "000". This throws if the
                                // OKATO is shorter than two characters.
                                var subjectCode = fRes.Lesnichestva.Okato.Substring(0, 2);
                                var terierOnSubject = a.RemoterTerritoryDb.TerSet.FirstOrDefault(
                                    x => x.Okatoe.Substring(0, 2) == subjectCode && x.Okatoe.EndsWith("000") && x.Okatoe.StartsWith(subjectCode, true, null));
                                // Without a subject-level territory the leshoz cannot be resolved.
                                // The exception is not caught in this method, so it stops the
                                // whole task.
                                if (terierOnSubject == null)
                                    throw new InvalidOperationException($"нет территории в бд территорий по верхнему коду {subjectCode}!");
                                terIdRem = terierOnSubject.Id;

                                // The same subject-level lookup is repeated against the local
                                // territory database, because local and remote territory ids can
                                // differ.
                                var terLocOnSubject = a.LocalTerritoryDb.TerSet.FirstOrDefault(
                                    x => x.Okatoe.Substring(0, 2) == subjectCode && x.Okatoe.EndsWith("000") && x.Okatoe.StartsWith(subjectCode, true, null));
                                if (terLocOnSubject == null)
                                    throw new InvalidOperationException($"нет территории в бд территорий по верхнему коду {subjectCode}!");
                                terIdLoc = terLocOnSubject.Id;
                            }

                            //получение лесхоза
                            var leshozRem = a.RemoterTerritoryDb.LeshozSet.FirstOrDefault(
                                x => x.Okato == fRes.Lesnichestva.Okato &&
                                     x.IdTerritory == terIdRem); //собственно служебная запись
                            // The remote leshoz is only checked for existence. If it is missing,
                            // the task stops.
                            if (leshozRem == null)
                                throw new InvalidOperationException("Нет удаленного лесхоза по заданным параметрам");
                            // The local leshoz supplies IdTerritory. That value becomes IdTer on
                            // every Fires, Dinamika and Sanction created below, and GROTerId on
                            // copied Menges.
                            var leshoz = a.LocalTerritoryDb.LeshozSet.FirstOrDefault(
                                x => x.Okato == fRes.Lesnichestva.Okato &&
                                     x.IdTerritory == terIdLoc); //собственно служебная запись
                            if (leshoz == null)
                                throw new InvalidOperationException("Нет локального лесхоза по заданным параметрам");

                            //поочередно по ТЗ пытаются найти Лес и УЛес
                            var codeLesnich = fRes.Lesnichestva.Okato.Substring(0, 11);

                            {
                                var firx = a.RemoterTerritoryDb.FiresSet;

                                // The record is re-read by Id from the remote territory context to
                                // confirm it exists there exactly once.
                                List<Data.GalnoLin.Model.Old.Fires> firesFormLo1R1 =
                                    firx.Where(o => o.Id == fRes.Id).ToList();

                                // Duplicate ids stop the task. A record missing from the remote
                                // context is skipped without a message.
                                if (firesFormLo1R1.Count > 1)
                                {
                                    throw new InvalidOperationException("больше одной записи для пожара");
                                }
                                else if (firesFormLo1R1.Count == 0)
                                {
                                    continue;
                                }

                                // Exactly one element remains here, so Single does not throw.
                                var firesFormLo1R1Singl = firesFormLo1R1.Single();

                                //поиск записи по ОКАТО лесничества
                                var lesInR2 = a.LocalTerritoryDb.LesnichestvoSet
                                            .Where(o => o.IdTerritory == terIdLoc && o.Okato.StartsWith(codeLesnich) && o.Deleted ==false).ToList();
                                Data.Galretia.Model.Old.Lesnichestvo les;
                                // When several non-deleted lesnichestva share the OKATO prefix,
                                // the first whose name does not end in "ЛУ" is chosen. For
                                // ["Северное ЛУ", "Северное"] that is "Северное". A name shorter
                                // than two characters makes Substring throw.
                                if (lesInR2.Count > 1)
                                {
                                    les = lesInR2.FirstOrDefault(o => o.Name.Substring(o.Name.Length - 2) != "ЛУ");
                                }
                                else
                                {
                                    // A single match is taken whatever its name, and an empty list
                                    // gives null.
                                    les = lesInR2.FirstOrDefault();
                                }
                                // The task stops if no lesnichestvo was chosen, including when
                                // every one of several candidates ends in "ЛУ".
                                if (les == null)
                                {
                                    throw new InvalidOperationException($"Лесничество с ОКАТО={codeLesnich} и территорией id={terIdLoc} не найдено");
                                }

                                //поиск записи по ОКАТО участкового лесничества
                                GlobalDb glDb = a.LocalTerritoryDb;
                                // The participant lesnichestvo must be a non-deleted child of the
                                // chosen lesnichestvo with exactly the 11-character OKATO.
                                // SingleOrDefault throws if there are two such children, which
                                // also stops the task.
                                var ul = glDb.LesnichestvoSet
                                              .Where(x => x.Parent.Value == les.Id && x.Okato == codeLesnich && x.Deleted == false)
                                              .SingleOrDefault();
                                if (ul == null)
                                {
                                    
                                    throw new InvalidOperationException($"УЧастковое лесничество с Parent_id {les.Id} и Okato {codeLesnich} not found!");
                                }
                                
                                //поиск записи по Кардастровому номеру                           
                                Data.Galretia.Model.Old.ALO alo = null;

                                // Looks for an existing non-deleted ALO with this OKATO and no
                                // cadastre number. The first match is reused for every fire in
                                // that lesnichestvo.
                                alo = glDb.ALOSet.FirstOrDefault(x => x.CadastreNum == null
                                                        && x.Okato == codeLesnich
                                                        && x.Deleted == false);

                                // When none exists, an ALO is created under the chosen
                                // lesnichestvo with all four boundary lines set to 0.1. An audit
                                // ChangesDescription row is added alongside it, attributed to the
                                // service user.
                                if (alo == null)
                                {
                                    alo =
                                        new ALO
                                        {
                                            Okato = codeLesnich,
                                            IdLesnichestvo = les.Id,
                                            Linesouth = 0.1m,
                                            Linenorth = 0.1m,
                                            Lineeast = 0.1m,
                                            Lineweast = 0.1m
                                        };
                                    glDb.ALOSet.Add(alo);
                                    glDb.ChangesDescription.Add(
                                        new ChangesDescription()
                                        {
                                            Id = Guid.NewGuid(),
                                            Code = "tbd",
                                            TableName = "ALO",
                                            RecordId = alo.Id,
                                            ParentId = alo.IdLesnichestvo,
                                            FieldName = "OKATO",
                                            NewValue = $"Создано участковое лесничество",
                                            UpdateDate = DateTime.Now,
                                            PrimaryFINKey = "OKATO",
                                            RecordForeignCode = alo.Okato,
                                            UpdateUserId = userInfo.Id//Данные изменены системой автоматически
                                        });
                                    // Saved at once, so the new ALO stays in the database even if
                                    // a later step for this record fails.
                                    glDb.SaveChanges();
                                }
                                Name = "Создание нового пожара";

                                // The remote emission factors of this fire. The result is null
                                // when the fire's IdEmissionsFactors has no match.
                                var emissionsFactors = a.RemoterTerritoryDb.EmissionsFactorsSet.FirstOrDefault(o => o.Id == firesFormLo1R1Singl.IdEmissionsFactors);
                                // The local equivalent is found in memory with IsEqualTo over the
                                // non-deleted local rows. A null result changes both the branch
                                // taken below and what is done inside it.
                                var emissionsFactorsYasen = a.LocalTerritoryDb.EmissionsFactorsSet.Where(o=>o.Deleted == false).AsEnumerable().FirstOrDefault(o => o.IsEqualTo(emissionsFactors));

                                if (emissionsFactorsYasen == null)
                                {
                                    // With no matching local emission factors, the relinking below
                                    // is skipped, and so are the Menges copy and the area
                                    // calculation in the branch that follows.
                                    Percent = 0;
                                }
                                else
                                {
                                    // For every fire already listed on the participant
                                    // lesnichestvo, that fire's entry is removed from each of its
                                    // dynamics' Fires and Fires1Lo1Collection. ToList snapshots
                                    // the collections, because these removals change them while
                                    // they are being walked.
                                    ul.Fires1Lo1Collection.ToList().ForEach(
                                        o =>
                                        o.Dinamika.ToList().ForEach(y =>
                                        {
                                            y.Fires.Remove(y.Fires.FirstOrDefault(p => p.Id == o.Id));
                                            y.Fires1Lo1Collection.Remove(y.Fires1Lo1Collection.FirstOrDefault(p => p.Id == o.Id));
                                        }));

                                    // The lesnichestvo's fire list is then rebuilt as the distinct
                                    // union of the fires still linked to its dynamics.
                                    ul.Fires1Lo1Collection = ul.Dinamika.SelectMany(o => o.Fires1Lo1Collection).Distinct().ToList();
                                }

                                // The local rebuild runs when local emission factors are missing,
                                // or when the record has a dynamics entry whose territory OKATO
                                // equals its lesnichestvo OKATO. Otherwise the record goes through
                                // Upload1Lo1forestTask in the else branch.
                                if (emissionsFactorsYasen == null || fRes.Dinamika.FirstOrDefault(x => x.Ter.Okatoe == fRes.Lesnichestva.Okato) != null)
                                {
                                    //если в журнале 1-ЛО-2 есть запись по совпадающему ОКАТО, то просто скачиваем её выгружаем в ИСДМ
                                    if (emissionsFactorsYasen != null)
                                    {
                                        //определение древесных пород в для скачиваемой записи
                                        Menges[] menges = new Menges[0];
                                        {
                                            // Tree-species rows (Menges) attached to this fire in
                                            // the remote database.
                                            var rem = a.RemoterTerritoryDb;
                                            var x = rem.MengesSet.Where(o => o.Fires1Lo1Id == fRes.Id);
                                            menges = x.ToArray();
                                        }
                                        var ourMenges = a.LocalTerritoryDb.MengesSet;
                                        foreach (Menges MengeW in menges)
                                        {
                                            {
                                                // A Menges row whose Id already exists locally is
                                                // skipped, so running the import again does not
                                                // duplicate it.
                                                var archiveCreated = ourMenges.FirstOrDefault(o => o.Id == MengeW.Id);
                                                if (archiveCreated != null)
                                                {
                                                    continue;
                                                }
                                            }

                                            // The copy gets a fresh Id and the source
                                            // CreationDate. Copy(...).To then fills the remaining
                                            // fields from the remote row.
                                            var MengeWithoutID = new Menges();
                                            MengeWithoutID.Id = Guid.NewGuid();
                                            MengeWithoutID.CreationDate = MengeW.CreationDate;
                                            Copy(MengeW).To(MengeWithoutID);
                                            // The species is translated from the remote database's
                                            // TreeSpecies to the local one. Its result decides
                                            // TreeId below.
                                            MengeWithoutID.Tree = a.ConvertTreeSpeciesBetweenDatabases<Data.GalnoLin.Model.Old.TreeSpecies, Data.GalnoLin.Model.Old.FireDatabase>
                                                                                                       (MengeW.Tree);
                                            if (MengeWithoutID.Tree != null)
                                            {
                                                // The "Неопределенная порода" species is treated as
                                                // no species at all.
                                                if (MengeWithoutID.Tree.Name == "Неопределенная порода")
                                                {
                                                    MengeWithoutID.Tree = null;
                                                    MengeWithoutID.TreeId = null;
                                                }
                                                else
                                                {
                                                    MengeWithoutID.TreeId = MengeWithoutID.Tree.Id;
                                                }
                                            }
                                            // This runs after the block above, so both the
                                            // placeholder species and an untranslatable species
                                            // end with TreeId = Guid.Empty rather than null.
                                            if (MengeWithoutID.Tree == null)
                                            {
                                                MengeWithoutID.TreeId = Guid.Empty;
                                            }
                                            // Copied rows are assigned to the local leshoz's
                                            // territory before being added to the local context.
                                            MengeWithoutID.GROTerId = leshoz.IdTerritory;
                                            ourMenges.Add(MengeWithoutID);
                                        }
                                    }

                                    string tbd = "";
                                    if (emissionsFactorsYasen != null)
                                    {
                                        // The area calculation needs a lesnichestvo with child
                                        // entries and a positive area. Otherwise it throws outside
                                        // any try, which stops the whole task.
                                        if (fRes.Lesnichestva.Childs.Count == 0 || fRes.Areal <= 0)
                                        {
                                            tbd = "расчет площадей по лесной подстилке - ОКАТО лесничества выбирается без дочерних элементов, площадь < 0";
                                            throw new Exception(tbd);
                                        }
                                        else
                                        {
                                           // Both arguments are the first dynamics entry, and
                                           // either may be null.
                                           CalcLeaseAreas(ul.Dinamika.FirstOrDefault(), fRes.Dinamika.FirstOrDefault());
                                        }
                                    }

                                    Data.Galretia.Model.Old.Dinamika firesNew;
                                    // This reuses an open dynamics entry, one with no end date,
                                    // that already contains this fire. Otherwise it falls back to
                                    // the open dynamics entry of the ALO that contains this fire,
                                    // and only when neither exists does it create a new one.
                                    var dinamikaYasen = (ul.Dinamika ?? new Dinamika[0]).FirstOrDefault(o =>
                                    o.DateEnd == null && o.Fires.Any(p => p.Id == fRes.Id));
                                    {
                                        // No open dynamics entry on the participant lesnichestvo
                                        // contains this fire, so the fallback to the ALO's
                                        // dynamics is tried.
                                        if (dinamikaYasen == null)
                                        {
                                            var cr = alo == null ? null : alo.Dinamika.FirstOrDefault(p => p.DateEnd == null && p.Fires.Any(f => f.Id == fRes.Id));
                                            // Neither search found an entry, so a new Fires row is
                                            // built with the record's fields. Its
                                            // IdEmissionsFactors is the ALO's EmissionsFactorsId
                                            // when remote factors exist, and Guid.Empty otherwise.
                                            if (cr == null)
                                            {
                                                // The range printed is uploadedCount - 100 to
                                                // uploadedCount, whatever the batch size.
                                                Message += $"Идёт загрузка журнала 1-ЛО-1 - с записи с {uploadedCount - 100} по {uploadedCount} из {count}. для {fRes.Lesnichestva.Okato} динамика не найдена, создается\r\n";
                                                //создание новой записи
                                                var createdFires = new Data.Galretia.Model.Old.Fires()
                                                {
                                                    Id = Guid.NewGuid(),
                                                    CreationDate = DateTime.Now,
                                                    IdTer = leshoz.IdTerritory,
                                                    Tidma = fRes.Tidma,
                                                    DateStart = fRes.DateStart.Value,
                                                    DateExtinguish = fRes.DateExtinguish,
                                                    Linenorth = fRes.Linenorth,
                                                    Linesouth = fRes.Linesouth,
                                                    Lineeast = fRes.Lineeast,
                                                    Lineweast = fRes.Lineweast,
                                                    Areal = Convert.ToDecimal(fRes.Areal),
                                                    TemperatureValue = fRes.TemperatureValue,
                                                    WindSpeedValue = fRes.WindSpeedValue,
                                                    AirMoistureValue = fRes.AirMoistureValue,
                                                    CauseCode = fRes.CauseCode,

                                                    IdEmissionsFactors = emissionsFactors != null ? alo.EmissionsFactorsId : Guid.Empty,

                                                    Detected = fRes.Detected,
                                                    Liquidated = fRes.Liquidated,
                                                    Source1 = fRes.Source1,
                                                    Source10 = fRes.Source10,
                                                    Source2 = fRes.Source2,
                                                    Source3 = fRes.Source3,
                                                    Source4 = fRes.Source4,
                                                    Source5 = fRes.Source5,
                                                    Source6 = fRes.Source6,
                                                    Source7 = fRes.Source7,
                                                    Source8 = fRes.Source8,
                                                    Source9 = fRes.Source9
                                                };

                                                // The new dynamics entry takes its OKATO from the
                                                // remote record's lesnichestvo and its Year from
                                                // DateStart (a start of 2017-07-03 gives 2017). It
                                                // is tied to the ALO resolved above.
                                                firesNew = new Data.Galretia.Model.Old.Dinamika()
                                                {
                                                    Id = Guid.NewGuid(),
                                                    IdTer = leshoz.IdTerritory,
                                                    CreationDate = DateTime.Now,
                                                    Okato = firesFormLo1R1.First().Lesnichestva.Okato,
                                                    Year = Convert.ToInt16(fRes.DateStart.Value.Year),
                                                    IdAlo = alo.Id,
                                                };

                                                // Links are set on both sides, so each navigation
                                                // collection sees the other object before the
                                                // context is told about them.
                                                createdFires.Dinamika.Add(firesNew);
                                                firesNew.Fires.Add(createdFires);

                                                // Clears any sanctions the new Fires object starts
                                                // with, from both its collection and the context
                                                // set, before the copies are added.
                                                var each = createdFires.Santions.ToList().ToArray();

                                                foreach (var o in each)
                                                {
                                                    createdFires.Santions.Remove(o);
                                                    a.LocalTerritoryDb.Santions.Remove(o);
                                                }

                                                int hd = 0;
                                                bool hdSet = false;
                                                // Copies are numbered in ascending DateEnd order,
                                                // and null DateEnd sorts first. Three remote
                                                // sanctions get SeqNumber 0, 1 and 2. A missing end
                                                // date is replaced with the current time.
                                                foreach (var san in fRes.Santions.OrderBy(o => o.DateEnd))
                                                {
                                                    createdFires.Santions.Add(
                                                        new Sanction
                                                        {
                                                            Id = Guid.NewGuid(),
                                                            Coordinates = new byte[1] { 0 },
                                                            CreationDate = DateTime.Now,
                                                            DateEnd = san.DateEnd.HasValue ? san.DateEnd.Value : DateTime.Now,
                                                            DateStart = san.DateStart,
                                                            IdFires1Lo1 = createdFires.Id,
                                                            RestrictingAreal = Convert.ToDecimal(san.RestrictingAreal),
                                                            Tidma = san.Tidma,
                                                            CauseCode = san.CauseCode,
                                                            HazardDegree = san.HazardDegree,
                                                            IdTer = createdFires.IdTer,

                                                            // уникальные данные из 1-ЛО-1, добавленные 26.09.2017
                                                            TemperatureValue = fRes.TemperatureValue,
                                                            WindSpeedValue = fRes.WindSpeedValue,
                                                            AirMoistureValue = fRes.AirMoistureValue,

                                                            SeqNumber = hd++
                                                        });

                                                    hdSet = true;
                                                }
                                                // If the remote fire had no sanctions, one is
                                                // synthesized covering the whole fire. It uses the
                                                // fire's dates, area and cause, with Tidma 1 and
                                                // SeqNumber 0.
                                                if (!hdSet)
                                                {
                                                    createdFires.Santions.Add(
                                                             new Sanction
                                                             {
                                                                 Id = Guid.NewGuid(),
                                                                 Coordinates = new byte[1] { 0 },
                                                                 CreationDate = DateTime.Now,
                                                                 DateEnd = createdFires.DateExtinguish,
                                                                 DateStart = createdFires.DateStart,
                                                                 IdFires1Lo1 = createdFires.Id,
                                                                 RestrictingAreal = Convert.ToDecimal(createdFires.Areal),
                                                                 Tidma = 1,
                                                                 CauseCode = createdFires.CauseCode,
                                                                 HazardDegree = createdFires.HazardDegree,
                                                                 IdTer = createdFires.IdTer,

                                                                 TemperatureValue = fRes.TemperatureValue,
                                                                 WindSpeedValue = fRes.WindSpeedValue,
                                                                 AirMoistureValue = fRes.AirMoistureValue,

                                                                 SeqNumber = 0,
                                                             });
                                                }

                                                // Upload messages whose Id is not already on the new
                                                // fire are copied under new ids, with Code set to
                                                // "tbd".
                                                foreach (var gr in fRes.UploadMessage2Collection.Where(gr => !createdFires.UploadMessage2Collection.Any(o => gr.Id == o.Id)))
                                                {
                                                    var n = new UploadMessage2
                                                    {
                                                        Id = Guid.NewGuid()
                                                    };
                                                    Copy(gr).To(n);
                                                    n.Code = "tbd";
                                                    createdFires.UploadMessage2Collection.Add(n);
                                                }

                                                // The new dynamics entry is attached to every fire
                                                // currently on the participant lesnichestvo's list.
                                                // That list is the one rebuilt above when local
                                                // emission factors were found.
                                                ul.Fires1Lo1Collection.ToList().ForEach(o => o.Dinamika.Add(firesNew));
                                                firesNew.Fires.Add(createdFires);

                                                // Registers both new objects with the local context
                                                // and the lesnichestvo, so the save below inserts
                                                // them.
                                                a.LocalTerritoryDb.Fires.Add(createdFires);
                                                a.LocalTerritoryDb.Dinamika.Add(firesNew);
                                                ul.Dinamika.Add(firesNew);
                                            }
                                            else
                                            {
                                                // cr was chosen because it contains the fire, so
                                                // existingFire is found.
                                                var existingFire = cr.Fires.FirstOrDefault(o => o.Id == fRes.Id);
                                                // Total work area of the fire already in the
                                                // dynamics entry.
                                                var firesWorkAreal = existingFire.FiresWorkAreaCollection.Sum(o => o.Areal);
                                                // While attached, this handler answers any
                                                // EventFiresWorkArealS request with the summed work
                                                // area. It is attached only around the single read
                                                // on the next lines.
                                                EventHandler<Data.Galretia.Model.Old.Dinamika.EventAgroSelectArgs<decimal>> cc =
                                                                delegate (object sender1, Data.Galretia.Model.Old.Dinamika.EventAgroSelectArgs<decimal> e1)
                                                                {
                                                                    e1.Result = firesWorkAreal;
                                                                };
                                                cr.EventFiresWorkArealS += cc;
                                                decimal x = (decimal)cr.FiresWorkAreal;
                                                cr.EventFiresWorkArealS -= cc;
                                                // Replaces this fire's old contribution with the
                                                // record's area. For example, 50 − 10 + 12 = 52. A
                                                // null existing area counts as 0.
                                                cr.FiresWorkAreal = x - (existingFire.Areal ?? 0) + Convert.ToDecimal(fRes.Areal);
                                                cr.Fires1Lo1Collection.Add(existingFire);
                                            }
                                        }
                                        else
                                        {
                                            Message += $"Идёт загрузка журнала 1-ЛО-1 - с записи с {uploadedCount - 100} по {uploadedCount} из {count}. для {fRes.Lesnichestva.Okato} динамика найдена\r\n";

                                            // The open dynamics entry found on the participant
                                            // lesnichestvo is used as it stands unless the check
                                            // below asks for a new one.
                                            firesNew = dinamikaYasen;

                                            //Проверка на наличие dinamikaOur в Leschos.Dinamikas
                                            var deleted = new bool[] { false };

                                            // Matches actual entries of the same year (taken from
                                            // DateStart) and the same ALO as the found entry. An
                                            // entry without DateStart makes .Value throw.
                                            Func<Dinamika, bool> deletedPred = o => o.GetIsActual() &&
                                                       Convert.ToInt16(o.DateStart.Value.Year) == dinamikaYasen.Year &&
                                                       o.IdAlo == dinamikaYasen.IdAlo;

                                            // The bool is held in a one-element array so the
                                            // handler sees later writes. While attached, it
                                            // answers every GetDeleteState request with that
                                            // value.
                                            EventHandler<Torsalin.Server.Services.Management.GetDeleteStateEventArgs<Data.Galretia.Model.Old.Dinamika>> ff = (x, y) => y.Deleted = deleted[0];

                                            ul.Dinamika.ToList().ForEach(x => x.GetDeleteState += ff);
                                            var e2 = ul.Dinamika.Where(o => deletedPred(o));
                                            // Count forces the lazy Where to run while the handler
                                            // is still attached. Counting after the unsubscribe
                                            // would evaluate GetIsActual without it.
                                            var cnt = e2.Count();
                                            ul.Dinamika.ToList().ForEach(x => x.GetDeleteState -= ff);

                                            // If any such entry exists, a new Fires row and a new
                                            // dynamics entry on the same ALO are created.
                                            // Otherwise nothing new is made for this record.
                                            if (cnt > 0)
                                            {
                                                //ВнАоКонечная

                                                //КОСТЫЛЬ!!!
                                                deleted[0] = true;

                                                //ВнАоНачальная
                                                var createdFires = new Data.Galretia.Model.Old.Fires()
                                                {
                                                    Id = Guid.NewGuid(),
                                                    CreationDate = DateTime.Now,
                                                    IdTer = leshoz.IdTerritory,
                                                    Tidma = fRes.Tidma,
                                                    DateStart = fRes.DateStart.Value,
                                                    DateExtinguish = fRes.DateExtinguish,
                                                    Linenorth = fRes.Linenorth,
                                                    Linesouth = fRes.Linesouth,
                                                    Lineeast = fRes.Lineeast,
                                                    Lineweast = fRes.Lineweast,
                                                    Areal = Convert.ToDecimal(fRes.Areal),
                                                    TemperatureValue = fRes.TemperatureValue,
                                                    WindSpeedValue = fRes.WindSpeedValue,
                                                    AirMoistureValue = fRes.AirMoistureValue,
                                                    CauseCode = fRes.CauseCode,

                                                    IdEmissionsFactors = emissionsFactors != null ? alo.EmissionsFactorsId : Guid.Empty,

                                                    Detected = fRes.Detected,
                                                    Liquidated = fRes.Liquidated,
                                                    Source1 = fRes.Source1,
                                                    Source10 = fRes.Source10,
                                                    Source2 = fRes.Source2,
                                                    Source3 = fRes.Source3,
                                                    Source4 = fRes.Source4,
                                                    Source5 = fRes.Source5,
                                                    Source6 = fRes.Source6,
                                                    Source7 = fRes.Source7,
                                                    Source8 = fRes.Source8,
                                                    Source9 = fRes.Source9
                                                };

                                                // Unlike the earlier creation branch, the ALO is
                                                // taken from the found dynamics entry, not from the
                                                // ALO resolved above.
                                                firesNew = new Data.Galretia.Model.Old.Dinamika
                                                {
                                                    Id = Guid.NewGuid(),
                                                    IdTer = leshoz.IdTerritory,
                                                    CreationDate = DateTime.Now,
                                                    Okato = firesFormLo1R1.First().Lesnichestva.Okato,
                                                    Year = Convert.ToInt16(fRes.DateStart.Value.Year),
                                                    IdAlo = dinamikaYasen.IdAlo,
                                                };

                                                firesNew.Fires.Add(createdFires);
                                                createdFires.Dinamika.Add(firesNew);

                                                // Clears any sanctions the new Fires object starts
                                                // with, as in the creation branch.
                                                var each = createdFires.Santions.ToList().ToArray();

                                                foreach (var o in each)
                                                {
                                                    createdFires.Santions.Remove(o);
                                                    a.LocalTerritoryDb.Santions.Remove(o);
                                                }


                                                var order = 0;
                                                // The order is the same as in the creation branch.
                                                // These copies carry no weather values, and no
                                                // synthetic sanction is added when the remote fire
                                                // has none.
                                                foreach (var san in fRes.Santions.OrderBy(o => o.DateEnd))
                                                {
                                                    createdFires.Santions.Add(
                                                        new Sanction
                                                        {
                                                            Id = Guid.NewGuid(),
                                                            Coordinates = new byte[1] { 0 },
                                                            CreationDate = DateTime.Now,
                                                            DateEnd = san.DateEnd.HasValue ? san.DateEnd.Value : DateTime.Now,
                                                            DateStart = san.DateStart,
                                                            IdFires1Lo1 = createdFires.Id,
                                                            RestrictingAreal = Convert.ToDecimal(san.RestrictingAreal),
                                                            Tidma = san.Tidma,
                                                            CauseCode = san.CauseCode,
                                                            HazardDegree = san.HazardDegree,
                                                            IdTer = createdFires.IdTer,

                                                            SeqNumber = order++
                                                        });
                                                }

                                                // All-or-nothing: the remote messages are copied
                                                // only if none of their ids is already on the new
                                                // fire.
                                                if (!(from d in fRes.UploadMessage2Collection
                                                      where createdFires.UploadMessage2Collection.Any(u => u.Id == d.Id)
                                                      select d).Any())
                                                {
                                                    foreach (var gr in fRes.UploadMessage2Collection)
                                                    {
                                                        var n = new UploadMessage2
                                                        {
                                                            Id = Guid.NewGuid()
                                                        };
                                                        Copy(gr).To(n);
                                                        n.Code = "tbd";
                                                        createdFires.UploadMessage2Collection.Add(n);
                                                    }
                                                }

                                                firesNew.Fires.Add(createdFires);

                                                a.LocalTerritoryDb.Fires.Add(createdFires);
                                                a.LocalTerritoryDb.Dinamika.Add(firesNew);
                                                ul.Dinamika.Add(firesNew);
                                            }
                                        }
                                    }
                                    //Сохранение изменений
                                    try
                                    {                                        
                                        // One save per record. A failure here, or anywhere up to
                                        // the end of this try, is reported below and the record is
                                        // skipped.
                                        a.LocalTerritoryDb.SaveChanges();
                                        using (var localApi = new Builder().YasenLocalDbProvide((Guid)userInfo.Id))
                                        {
                                            // Finds the fire in the lesnichestvo's list by the
                                            // remote record's Id. If there is no match, the
                                            // .Dinamika access throws inside this try and the
                                            // catch below reports it.
                                            var ourFireK1 = ul.Fires1Lo1Collection.FirstOrDefault(o => o.Id == fRes.Id).Dinamika.FirstOrDefault();
                                            if (ourFireK1 == null)
                                                Message += $"Запись с ОКАТО = {ul.Okato} и ID_LES = {ul.IdLesnichestvo} отсутствует в 1-ЛО-2\r\n";
                                            else
                                            {
                                                // Reports the newest upload message by CreationDate,
                                                // or a fixed text when the fire has none.
                                                var uploadMessage = fRes.UploadMessage2Collection.Count > 0 ? fRes.UploadMessage2Collection.OrderByDescending(o => o.CreationDate).FirstOrDefault().Message : "Нет сообщения о выгрузке";
                                                Message += $"Пожар с id = {ourFireK1.Id} : {uploadMessage}\r\n";
                                            }
                                        }
                                        Percent = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        // The inner exception's message is preferred because save
                                        // errors usually wrap the real cause. The loop then
                                        // continues with the next record.
                                        Message += string.Format(" Ошибка при выгрузке пожара с идентификатором \"{0}\": {1}\r\n", fRes.Id, (ex.InnerException ?? ex).Message);
                                        continue;
                                    }
                                }
                                else
                                {
                                    //если в журнале 1-ЛО-2 нет записи по совпадающему ОКАТО, то создаем скачиваем организующие

                                    //если участковое лесничество было создано при скачивании организующих, то сбросим его новый объект слежки
                                    //сосздадим объект слежки внутри метода pload организующих

                                    alo = null;
                                    try
                                    {
                                        // выгрузка организующих
                                        var lv = new Upload1Lo1forestTask();
                                        var dynamicResult = new object();
                                        // The first dynamics entry of the record, the leshoz
                                        // territory and both territory ids are passed on. The
                                        // result type is checked only by the casts below.
                                        dynamicResult = lv.Upload1Lo1forestMethod(fRes.Dinamika.FirstOrDefault(), leshoz.IdTerritory, DownloadRequest.LocalTerritoryId, DownloadRequest.RemoteTerritoryId);
                                        // Published through the static
                                        // FireManager.currentFiresCollection. If the result is not
                                        // a Fires collection, the cast yields null.
                                        FireManager.currentFiresCollection = dynamicResult as ICollection<Data.Galretia.Model.Old.Fires>;
                                        // The result must be a sequence of exactly one dynamics
                                        // entry. Anything else throws and is reported by the catch
                                        // below.
                                        alo = (dynamicResult as IEnumerable<Data.Galretia.Model.Old.Dinamika>).Single().ALO;

                                        a.LocalTerritoryDb.SaveChanges();

                                        // Check by rereading: a separate local API is opened under
                                        // the service user to look for the saved dynamics.
                                        using (var localApi = new Builder().YasenLocalDbProvide((Guid)userInfo.Id))
                                        {
                                            var localDinR2 = localApi.Db.DinamikaSet;
                                            // Loads every local dynamics entry into memory, then
                                            // issues one ALO query per entry.
                                            var ourDin = new List<Data.Galretia.Model.Old.Dinamika>(localDinR2);
                                            var indeksDin = new List<int>();
                                            for (int i = 0; i < ourDin.Count; i++)
                                            {
                                                var ourAl = localApi.Db.ALOSet.FirstOrDefault(o => o.Id == ourDin[i].IdAlo);
                                                // Keeps the indexes of entries whose ALO has exactly
                                                // this record's lesnichestvo OKATO.
                                                if (ourAl != null && ourAl.Okato == fRes.Lesnichestva.Okato)
                                                    indeksDin.Add(i);
                                            }
                                            if (indeksDin.Count == 0)
                                            {
                                                // No such entry means the upload did not persist.
                                                // The message shows the first 11 OKATO characters.
                                                Message += string.Format("Динамика для {0} не сохранилась \r\n", fRes.Lesnichestva.Okato.Substring(0, 11));
                                            }
                                            else
                                            {
                                                //Вывести сообщения об ошибках
                                                var upMes = fRes.UploadMessage2Collection.ToList();
                                                // All of the record's upload messages are appended
                                                // in stored order with no separator.
                                                for (int j = 0; j < upMes.Count; j++)
                                                    Message += upMes[j].Message;

                                                Percent = 0;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Upload and verification failures are reported with the
                                        // inner exception's message when there is one, and the
                                        // loop moves on to the next record.
                                        Message += $" Ошибка при выгрузке организующихся записей пожара с идентификатором \"{fRes.Id}\": {(ex.InnerException ?? ex).Message}\r\n";
                                        continue;
                                    }
                                }
                            }
                        }
                    }



                }
                // Set once every batch has been handed out, even if records were skipped along the
                // way.
                this.Percent = 100;
            }
        }
    }
}
