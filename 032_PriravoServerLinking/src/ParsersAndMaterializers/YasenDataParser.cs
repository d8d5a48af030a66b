/*
 * Prepares Yasen entities parsed from incoming Torsalin raw messages before and after they are
 * saved. FixObjectData runs once per object in three stages: it resolves catalogue references on
 * the incoming entity, may replace the entity with a temporary record, and then applies per-table
 * merge rules against rows already stored. Those merge rules delete the children of an earlier row
 * and copy every public property of the incoming object onto that row. Each call opens a linking
 * context for abonent lookups and a Yasen data context that is disposed in a finally block; fire
 * handling also appends removed rows to the deletedObjects list through DynamicDelete.
 * AfterSaveErrorFix clears settlement references that do not exist after a handled save error, and
 * MakeTempObject uses the constructor flag to choose how an object is marked as temporary.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Priravo.Common.Logic;
using Priravo.Common.Model.Adjustments;
using Priravo.Server.Interfaces;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;
using Torsalin.Common.DataBase;
using Torsalin.Common.Serialization;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.MetaData.Helpers;
using Torsalin.Server.Services.Context;
using Priravo.Server.Linking.Model;
using Linq = System.Linq.Enumerable;
using Data.Gis.Model.BaseObject;

namespace Priravo.Server.Linking.ParsersAndMaterializers
{
    /// <summary> Парсер Yasen </summary>
    public class YasenDataParser : BaseTorsalinDataParser
    {
        ///<summary>Следует ли помечать объекты от устаревших вариаций программы </summary>
        private readonly bool oldTempingData;

        /// <summary>Конструктор парсера Yasen</summary>
        public YasenDataParser(string linkingContextServiceName,string yasenContextServiceName,bool oldTempingData = true) : base(linkingContextServiceName, yasenContextServiceName)
        {
            // Defaults to true. When set, MakeTempObject hands off to the base implementation;
            // otherwise it builds a serialized TempData record itself.
            this.oldTempingData = oldTempingData;
        }

        /// <summary>Преобразовать тип</summary>
        protected override void FixObjectData(ref object o, string tableName, string Id, ObjectContext cntx, TorsalinRawMessage torsalinMsg, bool allowToMakeTemp = true)
        {
            // Starting fire number on an ALO for a year that has no fires yet; it is used only in
            // the fires branch of the second switch.
            int number = 1;
            // Unstructured data is unwrapped to its byte payload and skips all table-specific
            // handling.
            if (o is C_UnstructuredData)
            {
                o = ((C_UnstructuredData)(o)).bData;
            }
            else
            {
                // The string converts implicitly to TableName, and its lowercased Name selects the
                // branch in both switches below.
                TableName table = tableName;
                using (LinkingEntities linking = CreateContext())
                {
                    // This context is not in a using block; the finally at the end of the try
                    // disposes it, so it lives for both switches.
                    YasenOldEntities yasen = CreateDataContext();
                    try
                    {
                        // The first switch fixes up references on the parsed entity, before the
                        // object may be replaced by a temporary record.
                        switch (table.Name.ToLower())
                        {
                            case "fires":
                                Fires fire = (Fires) o;
                                // Resets the parse timestamp and clears earlier parsing errors,
                                // which AfterSaveErrorFix may fill again.
                                fire.DateAdded = DateTime.Now;
                                fire.ParsingErrors = null;

                                // Catalogue lookups for the fire go through a separate short-lived
                                // context, which is disposed before the people and technic types
                                // are read.
                                using (YasenOldEntities e_fire = CreateDataContext())
                                {
                                    // The lookup lambdas below use these locals, which keep the
                                    // values as received even after the code reassigns navigation
                                    // properties on the fire.
                                    var codeLeshoz = fire.cod_leshoz;
                                    var leshozId = fire.LeshozId;
                                    var codeLesvo = fire.cod_lesvo;
                                    var lesvoId = fire.LesvoId;
                                    var codeAlo = fire.alo_bzo;
                                    var year = fire.nYear;
                                    var codeZone = fire.zon_kod;

                                    // The forest district is resolved only when a district code is
                                    // present and the reference is empty. The stored id is tried
                                    // first, and then the district-level row, whose lesvo code is
                                    // "00", for the same code and year.
                                    if (!string.IsNullOrEmpty(fire.cod_leshoz)
                                        && (fire.LeshozId == Guid.Empty || fire.Leshoz == null)
                                        )
                                    {
                                        fire.Leshoz = e_fire.Leshoz.FirstOrDefault(x => x.LeshozId == leshozId);
                                        if (fire.Leshoz == null)
                                            fire.Leshoz = e_fire.Leshoz.FirstOrDefault(x => x.cod_leshoz == codeLeshoz && x.cod_lesvo == "00" && x.Year == year);
                                    }

                                    // The forestry unit is also looked up in the Leshoz set. It is
                                    // tried first by LesvoId and then by the district code, lesvo
                                    // code and year together; both codes must be present.
                                    if (!string.IsNullOrEmpty(fire.cod_leshoz) &&
                                        !string.IsNullOrEmpty(fire.cod_lesvo) &&
                                        (fire.LesvoId == Guid.Empty || fire.Lesvo == null)
                                        )
                                    {
                                        fire.Lesvo = e_fire.Leshoz.FirstOrDefault(x => x.LeshozId == lesvoId);
                                        if (fire.Lesvo == null)
                                            fire.Lesvo = e_fire.Leshoz.FirstOrDefault(x => x.cod_leshoz == codeLeshoz
                                                                                           && x.cod_lesvo == codeLesvo
                                                                                           && x.Year == year);
                                    }

                                    // The ALO is resolved by its code and the fire's year when the
                                    // code is present and either the id or the reference is
                                    // missing.
                                    if (!string.IsNullOrEmpty(fire.alo_bzo) &&
                                        (fire.AloId == Guid.Empty || fire.ALO == null)
                                        )
                                        fire.ALO = e_fire.ALO.FirstOrDefault(x => x.alo_bzo == codeAlo && x.Year == year);

                                    // A zone code of zero or below means no zone; otherwise the
                                    // zone row with act == 1 is chosen.
                                    if(fire.zon_kod > 0)
                                        fire.Zona = e_fire.Zona.FirstOrDefault(x => x.zon_kod == codeZone && x.act == 1);

                                    // The tree species is taken from the most recent dynamics
                                    // entry, by tDateTime, that has a species code. With no such
                                    // entry the Poroda reference is left as it is.
                                    var diNporoda = fire.Dinamika
                                        .OrderBy(d => d.tDateTime)
                                        .LastOrDefault(d => d.por_kod != null);

                                    if (diNporoda != null && diNporoda.por_kod != null)
                                        fire.Poroda = e_fire.Poroda.FirstOrDefault(x => x.por_kod == diNporoda.por_kod);

                                    // An incoming settlement is swapped for the stored one,
                                    // matched on OKTMO when the incoming object has one or on its
                                    // code. Both the reference and OkatokId then point at the
                                    // stored row; when nothing matches, the incoming values
                                    // remain.
                                    if (fire.Okatok != null && fire.OkatokId != null && fire.OkatokId != Guid.Empty)
                                    {
                                        var okatok = e_fire.Okatok.FirstOrDefault(x => (fire.Okatok.Oktmo != null && x.Oktmo == fire.Okatok.Oktmo) || x.code == fire.Okatok.code);
                                        if (okatok != null)
                                        {
                                            fire.Okatok = okatok;
                                            fire.OkatokId = okatok.OkatokId;
                                        }
                                    }
                                }

                                // Reference lists are limited to the fire's year and passed to
                                // FireHelper along with the fire.
                                var yasenPeopleTypes = yasen.PeopleType.Where(q => q.Year == fire.nYear).ToList();
                                var yasenTechnicTypes = yasen.TechnicType.Where(q => q.Year == fire.nYear).ToList();

                                FireHelper.CheckFirePeopleTechnicType(fire, yasenPeopleTypes, yasenTechnicTypes);

                                // Depending on the nalet adjustment setting, this may empty the
                                // fire's NaletWork collection before saving.
                                NaletWorkDetach(o);

                                break;
                            case "nalet":
                                // For flights, ALO references are rebuilt from the alo_bzo code
                                // and the year of dPolet. The code reads dPolet.Value, so a flight
                                // without a date throws here.
                                Nalet nalet = (Nalet) o;

                                // усиление связи ALO
                                if (!string.IsNullOrEmpty(nalet.alo_bzo))
                                    nalet.ALO = yasen.ALO.FirstOrDefault(
                                        x => x.alo_bzo == nalet.alo_bzo &&
                                        x.Year == nalet.dPolet.Value.Year
                                    );

                                // When no ALO was found by code, the reference is looked up again
                                // by AloId in the same flight year.
                                if (nalet.ALO == null && (nalet.AloId != Guid.Empty || nalet.AloId != null))
                                    nalet.ALO = yasen.ALO.FirstOrDefault(
                                        x => x.AloId == nalet.AloId &&
                                             x.Year == nalet.dPolet.Value.Year
                                    );

                                // Inspection entries that have an ALO code but an empty AloId get
                                // their ALO from the same code and flight year.
                                nalet.NaletOsmotr.ToList().ForEach(no =>
                                {
                                    if (!string.IsNullOrEmpty(no.alo_bzo) && no.AloId == Guid.Empty)
                                        no.ALO = yasen.ALO.FirstOrDefault(y => y.alo_bzo == no.alo_bzo && y.Year == nalet.dPolet.Value.Year);
                                });

                                break;
                        }

                        // When temping is allowed and the type qualifies, o is replaced by
                        // whatever MakeTempObject returns, and the second switch then works on
                        // that value. The abonent id passed along is looked up from the message
                        // source.
                        if (allowToMakeTemp && IsShouldBeTempedTemp(o.GetType()))
                        {
                            // The numeric source is zero-padded to five digits, for example 42
                            // becomes "00042", to match Abonent.cVip. First throws when no abonent
                            // has that value.
                            string ab = torsalinMsg.OriginalSource.ToString("00000");
                            o = MakeTempObject(o, cntx, new List<Type>(), linking.Abonent.First(x => x.cVip == ab).id);
                        }

                        // The second switch merges the possibly replaced object with data already
                        // stored in the Yasen database.
                        switch (table.Name.ToLower())
                        {
                            case "_message":
                                C_Message _msg = o as C_Message;
                                // Messages handled here are always marked as incoming.
                                _msg.bIncoming = true;

                                // Attached files whose hash already exists in storage are swapped
                                // for the stored entity, so the content is not saved a second
                                // time. The loop walks a copy because it changes the collection.
                                if (_msg.C_FileContent.Count > 0)
                                {
                                    List<C_FileContent> files = _msg.C_FileContent.ToList();
                                    foreach (C_FileContent file in files)
                                    {
                                        C_FileContent exsistingFile = yasen.C_FileContent.FirstOrDefault(x => x.cHash == file.cHash);
                                        if (exsistingFile != null)
                                        {
                                            _msg.C_FileContent.Remove(file);
                                            _msg.C_FileContent.Add(exsistingFile);
                                        }
                                    }
                                    // Marks the message's tracked changes as accepted once the
                                    // files have been swapped.
                                    _msg.ChangeTracker.AcceptChanges();
                                }

                                break;
                            case "nalet":
                                Nalet nalet = o as Nalet;
                                // Only work records linked to a fire are checked.
                                List<NaletWork> naletWorks = nalet.NaletWork.Where(x => x.id_fires != null).ToList();
                                foreach (NaletWork item in naletWorks)
                                {
                                    if (item.Fires != null)
                                    {
                                        // When an earlier version of the linked fire is stored,
                                        // the record is pointed at that fire's id. Otherwise the
                                        // record is dropped from the flight when fires are temped,
                                        // since its fire is not saved as a real row.
                                        Fires previusFires = GetPreviusObject(item.Fires, yasen, "Fires") as Fires;
                                        if (previusFires != null)
                                        {
                                            item.id_fires = previusFires.id;
                                        }
                                        else
                                        {
                                            if (IsShouldBeTempedTemp(typeof(Fires)))
                                                nalet.NaletWork.Remove(item);
                                        }
                                    }
                                }

                                break;

                            case "bkpoflight":
                                BKPOFlight fly = o as BKPOFlight;
                                // Same five-digit abonent code as in the temping step;
                                // FirstOrDefault(...).id below throws when no abonent matches.
                                var abonentID = torsalinMsg.OriginalSource.ToString("00000");

                                // Each of the two GPS events on the flight is turned into a point
                                // and a logical event and handed to IGpsSaver. The two blocks
                                // differ only in which event they read.
                                if (fly.gpsEvent != null)
                                {
                                    fly.gpsEvent.gpsPoint.cAbonentID = linking.Abonent.FirstOrDefault(x => x.cVip == abonentID).id;
                                    // Latitude and longitude use .Value and so require
                                    // coordinates. Missing reliability defaults to true, missing
                                    // course and altitude to 0, and speed is truncated to an int,
                                    // so 12.9 becomes 12.
                                    var point = new GPSPoint
                                    {
                                        ID = fly.gpsEvent.gpsPoint.id,
                                        Latitude = fly.gpsEvent.gpsPoint.nLat.Value,
                                        Longitude = fly.gpsEvent.gpsPoint.nLon.Value,
                                        DateTime = fly.gpsEvent.gpsPoint.dDate,
                                        Reliability = fly.gpsEvent.gpsPoint.lGpsAct ?? true,
                                        Course = (double)(fly.gpsEvent.gpsPoint.nDirection ?? 0),
                                        Altitude = fly.gpsEvent.gpsPoint.nAlt ?? 0,
                                        Speed = (int)(fly.gpsEvent.gpsPoint.nSpeed ?? 0)
                                    };

                                    // The sensor graph id is trimmed of padding before use, and
                                    // the event carries the point and its date.
                                    var gpsEvent = new GPSLogicalEvent()
                                    {
                                        ID = fly.gpsEvent.id,
                                        SensorGraphID = fly.gpsEvent.cSensorGraphId.Trim(),
                                        Value = fly.gpsEvent.nValue ?? null,
                                        Date = fly.gpsEvent.gpsPoint.dDate,
                                        GPSLocation = point
                                    };

                                    RC.Get<IGpsSaver>().AddPoint(new List<GPSPoint> { point }, new List<GPSEventBase> { gpsEvent }, fly.gpsEvent.gpsPoint.cAbonentID);
                                }
                                
                                // Second event, handled exactly like the first one above.
                                if (fly.gpsEvent1 != null)
                                {
                                    fly.gpsEvent1.gpsPoint.cAbonentID = linking.Abonent.FirstOrDefault(x => x.cVip == abonentID).id;
                                    var point = new GPSPoint
                                    {
                                        ID = fly.gpsEvent1.gpsPoint.id,
                                        Latitude = fly.gpsEvent1.gpsPoint.nLat.Value,
                                        Longitude = fly.gpsEvent1.gpsPoint.nLon.Value,
                                        DateTime = fly.gpsEvent1.gpsPoint.dDate,
                                        Reliability = fly.gpsEvent1.gpsPoint.lGpsAct ?? true,
                                        Course = (double)(fly.gpsEvent1.gpsPoint.nDirection ?? 0),
                                        Altitude = fly.gpsEvent1.gpsPoint.nAlt ?? 0,
                                        Speed = (int)(fly.gpsEvent1.gpsPoint.nSpeed ?? 0)
                                    };

                                    var gpsEvent = new GPSLogicalEvent()
                                    {
                                        ID = fly.gpsEvent1.id,
                                        SensorGraphID = fly.gpsEvent1.cSensorGraphId.Trim(),
                                        Value = fly.gpsEvent1.nValue ?? null,
                                        Date = fly.gpsEvent1.gpsPoint.dDate,
                                        GPSLocation = point
                                    };

                                    RC.Get<IGpsSaver>().AddPoint(new List<GPSPoint> { point }, new List<GPSEventBase> { gpsEvent }, fly.gpsEvent1.gpsPoint.cAbonentID);
                                }                          

                                break;

                            case "rpc":
                                try
                                {
                                    // Parameters hold a table name and an id separated by
                                    // newlines; empty segments are dropped. For example,
                                    // "dbo.Fires\n123" yields table "dbo.Fires" and id "123".
                                    string rowAndIdRemoebleObject = (o as RPC).cParameters;
                                    string[] tableAndId = rowAndIdRemoebleObject.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                    // The log uses the untrimmed name, while the command below
                                    // uses the trimmed one.
                                    RC.Get<ILog>().Info($"Получен запрос на удаление объекта из таблицы { tableAndId[0] } id={ tableAndId[1] }");
                                    string targetTable = tableAndId[0].Trim();
                                    // The delete runs only when the name consists of word
                                    // characters, dots and square brackets; the id is passed as
                                    // the parameter @p0. Any other name is only logged as a
                                    // warning.
                                    if (Regex.IsMatch(targetTable, @"^[\w\.\[\]]+$"))
                                        linking.ExecuteStoreCommand($"delete from {targetTable} where id=@p0", tableAndId[1]);
                                    else
                                        RC.Get<ILog>().Warn($"Недопустимое имя таблицы: {targetTable}");
                                }
                                catch (Exception e)
                                {
                                    // Failures, including a parameter string with fewer than two
                                    // parts, are logged and the object is still processed.
                                    RC.Get<ILog>().Error(e);
                                }

                                break;

                            case "incomingmessagelog":
                                // Обновляю те свойства, которые изменились
                                IncomingMessageLog log = o as IncomingMessageLog; if (log == null) break;
                                // An earlier log entry is reloaded by its key from this context,
                                // and every public instance property of the incoming entry is
                                // copied onto it, navigation properties included.
                                IncomingMessageLog prev = GetPreviusObject(o, yasen, tableName) as IncomingMessageLog;

                                // поскольку в новом состоянии это будет уже новый объект, по-этому сделаю доп. проверку
                                if (prev != null)
                                {
                                    prev = yasen.IncomingMessageLog.FirstOrDefault(x => x.IncomingMessageLogId == prev.IncomingMessageLogId);

                                    foreach (PropertyInfo p in log.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                    {
                                        p.SetValue(prev, p.GetValue(log, null), null);
                                    }
                                }
                                // The incoming entry's modification time is set whether or not an
                                // earlier entry was found.
                                log.DateModify = DateTime.Now;

                                break;

                            case "emergencyinfo":
                                EmergencyInfo emInfo = o as EmergencyInfo; if (emInfo == null) break;
                                EmergencyInfo prevEmInfo = GetPreviusObject(o, yasen, tableName) as EmergencyInfo;

                                // поскольку в новом состоянии это будет уже новый объект, по-этому сделаю доп. проверку
                                if (prevEmInfo != null)
                                {
                                    // The earlier record is reloaded in this context. Its district
                                    // and affect rows are deleted and saved before the properties
                                    // are copied, so only the incoming collections remain.
                                    prevEmInfo = yasen.EmergencyInfo.FirstOrDefault(x => x.EmergencyInfoId == prevEmInfo.EmergencyInfoId);
                                    yasen.LoadProperty(prevEmInfo, nameof(prevEmInfo.EmergencyDistrict));
                                    prevEmInfo.EmergencyDistrict.ToList().ForEach(x => yasen.EmergencyDistrict.DeleteObject(x));
                                    yasen.LoadProperty(prevEmInfo, nameof(prevEmInfo.EmergencyAffect));
                                    prevEmInfo.EmergencyAffect.ToList().ForEach(x => yasen.EmergencyAffect.DeleteObject(x));
                                    yasen.SaveChanges();

                                    foreach (PropertyInfo p in emInfo.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                    {
                                        p.SetValue(prevEmInfo, p.GetValue(emInfo, null), null);
                                    }
                                }

                                // The modification time is set on the incoming object, not on the
                                // earlier record.
                                emInfo.DateModify = DateTime.Now;

                                break;

                            case "availabilityresources":
                                AvailabilityResources resources = o as AvailabilityResources; if (resources == null) break;
                                AvailabilityResources prevResources = GetPreviusObject(o, yasen, tableName) as AvailabilityResources;

                                // поскольку в новом состоянии это будет уже новый объект, по-этому сделаю доп. проверку
                                if (prevResources != null)
                                {
                                    // Same pattern as for emergency info: people, technic and
                                    // aircraft rows of the earlier record are deleted and saved,
                                    // then all public properties are copied over.
                                    prevResources = yasen.AvailabilityResources.FirstOrDefault(x => x.AvailabilityResourcesId == prevResources.AvailabilityResourcesId);
                                    yasen.LoadProperty(prevResources, nameof(prevResources.AvailabilityPeople));
                                    prevResources.AvailabilityPeople.ToList().ForEach(x => yasen.AvailabilityPeople.DeleteObject(x));
                                    yasen.LoadProperty(prevResources, nameof(prevResources.AvailabilityTechnic));
                                    prevResources.AvailabilityTechnic.ToList().ForEach(x => yasen.AvailabilityTechnic.DeleteObject(x));
                                    yasen.LoadProperty(prevResources, nameof(prevResources.AvailabilityAircraft));
                                    prevResources.AvailabilityAircraft.ToList().ForEach(x => yasen.AvailabilityAircraft.DeleteObject(x));
                                    yasen.SaveChanges();

                                    foreach (PropertyInfo p in resources.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                    {
                                        p.SetValue(prevResources, p.GetValue(resources, null), null);
                                    }
                                }

                                break;

                            case "fires":

                                // Catalogue references are replaced using the save context cntx,
                                // which is not the Yasen context used for the lookups below.
                                CataloguesReplacer.Replace(cntx, o);

                                var thisFire = o as Fires;
                                if (thisFire != null)
                                {
                                    // An existing fire is found by id, and also by the natural key
                                    // of district, forestry number, year and ownership; a match by
                                    // id takes priority.
                                    var fireById = yasen.Fires.FirstOrDefault(x => x.id == thisFire.id);
                                    var fireByKeys = yasen.Fires.FirstOrDefault(x => x.LeshozId == thisFire.LeshozId && x.nNumberLes == thisFire.nNumberLes && x.nYear == thisFire.nYear && x.pri_kpri == thisFire.pri_kpri);
                                    var existingFire = fireById ?? fireByKeys;

                                    if (existingFire != null)
                                    {
                                        // The matched fire's dynamics and their dependents are
                                        // removed, but the fire row itself is kept.
                                        DynamicDelete(yasen, existingFire);
                                    }

                                    // When id and key match different fires, the fire that matches
                                    // only by key is deleted completely so the key is not
                                    // duplicated.
                                    if (fireById != null && fireByKeys != null && fireById.id != fireByKeys.id)
                                    {
                                        DynamicDelete(yasen, fireByKeys, true);
                                    }
                                    else if (fireById == null && fireByKeys != null)
                                    {
                                        // The fire matches only by key, meaning the same fire
                                        // arrived with a new id. Its flight work rows are marked
                                        // for deletion, and the raw query still returns them
                                        // because the deletions are saved only later.
                                        yasen.LoadProperty(fireByKeys, nameof(fireByKeys.NaletWork));
                                        deletedObjects.AddRange(fireByKeys.NaletWork);
                                        fireByKeys.NaletWork.ToList().ForEach(x => yasen.NaletWork.DeleteObject(x));
                                        ObjectResult<NaletWork> newItems = yasen.ExecuteStoreQuery<NaletWork>("select * from NaletWork where id_fires=@p0", fireByKeys.id);
                                        foreach (NaletWork item in newItems)
                                        {
                                            // A stored work row is skipped when the incoming fire
                                            // already has one with the same flight, time and
                                            // ownership; the others are moved to the new fire id.
                                            if (thisFire.NaletWork.Any(b => (b.id_nalet == item.id_nalet && b.Id_vrem == item.Id_vrem) && b.PrinadId == item.PrinadId)) continue;
                                            item.id_fires = thisFire.id;
                                            thisFire.NaletWork.Add(item);
                                        }

                                        // When the incoming fire brings culprits, the old fire's
                                        // culprits are deleted. Otherwise the first stored culprit
                                        // is moved onto the new fire.
                                        if (thisFire.CulpritFire.Any())
                                        {
                                            yasen.LoadProperty(fireByKeys, nameof(fireByKeys.CulpritFire));
                                            deletedObjects.AddRange(fireByKeys.CulpritFire);
                                            fireByKeys.CulpritFire.ToList().ForEach(x => yasen.CulpritFire.DeleteObject(x));
                                        }
                                        else
                                        {
                                            List<CulpritFire> existingCulpritFire = yasen.ExecuteStoreQuery<CulpritFire>("select * from Yasen.CulpritFire where FireId=@p0", fireByKeys.id).ToList();

                                            if (existingCulpritFire.Any())
                                            {
                                                CulpritFire newItem = existingCulpritFire.First();
                                                newItem.FireId = thisFire.id;
                                                thisFire.CulpritFire.Add(newItem);
                                            }
                                        }

                                        // After its children have been moved or removed, the old
                                        // fire that matched by key is deleted.
                                        DynamicDelete(yasen, fireByKeys, true);
                                    }

                                    // Automatic numbering per ALO applies only when the Adjustment
                                    // row "AutoSetFireNumberOnAo" exists and converts to true.
                                    if (thisFire.AloId != null)
                                    {
                                        Adjustment fireNumberOnAo = yasen.Adjustment.FirstOrDefault(x => x.KeyName == "AutoSetFireNumberOnAo");
                                        if (fireNumberOnAo != null && Convert.ToBoolean(fireNumberOnAo.Value))
                                        {
                                            // A fire that already exists keeps its old number. A
                                            // new one gets the year's highest number on that ALO
                                            // plus one; for example, with a maximum of 7 it gets
                                            // 8. When all numbers are null it gets 0 + 1, and with
                                            // no fires at all it gets 1.
                                            if (existingFire != null)
                                            {
                                                thisFire.nNumber = existingFire.nNumber;
                                            }
                                            else
                                            {
                                                var existingFiresOnAo = yasen.Fires.Where(x => x.AloId == thisFire.AloId && x.nYear == thisFire.nYear);
                                                if (existingFiresOnAo.Any())
                                                {
                                                    var nextFireId = existingFiresOnAo.Max(x => x.nNumber).GetValueOrDefault() + 1;
                                                    thisFire.nNumber = nextFireId;
                                                }
                                                else
                                                {
                                                    thisFire.nNumber = Convert.ToDecimal(number);
                                                }
                                            }
                                        }
                                    }

                                    // Every saved fire is stamped with the current time and
                                    // flagged as not yet viewed.
                                    thisFire.DateAdded = DateTime.Now;
                                    thisFire.WasNotViewed = true;
                                }

                                break;

                            case "firepreventionliability":
                                FirePreventionLiability preventionLiability = o as FirePreventionLiability;

                                // Nothing is merged or summed when the object is missing or has no
                                // prevention and no liability rows.
                                if (preventionLiability == null || (!preventionLiability.FirePrevention.Any() && !preventionLiability.FireLiability.Any()))
                                    break;

                                int year = preventionLiability.Date.Year;
                                int month = preventionLiability.Date.Month;

                                // Matches a stored record for the same year, month and territory.
                                // With a district code it must also match ownership and territory
                                // code; without one, any record of that month and territory
                                // matches, the summary record included.
                                var existPreventionLiability = yasen.FirePreventionLiability.FirstOrDefault(
                                    x => x.Date.Year == year &&
                                         x.Date.Month == month &&
                                         x.TerId == preventionLiability.TerId &&
                                         (
                                             preventionLiability.cod_leshoz == null ||
                                             (
                                                 x.cod_leshoz == preventionLiability.cod_leshoz &&
                                                 x.Prinad == preventionLiability.Prinad &&
                                                 x.cod_ter == preventionLiability.cod_ter
                                             )
                                         )
                                    );

                                if (existPreventionLiability != null)
                                {
                                    // Only the child collections that the incoming object actually
                                    // carries are deleted from the stored record. The deletions
                                    // are saved, and then all public properties are copied over.
                                    yasen.LoadProperty(existPreventionLiability, "FirePrevention");
                                    if (preventionLiability.FirePrevention.Any())
                                        existPreventionLiability.FirePrevention.ToList()
                                            .ForEach(x => yasen.FirePrevention.DeleteObject(x));

                                    yasen.LoadProperty(existPreventionLiability, "FireLiability");
                                    if (preventionLiability.FireLiability.Any())
                                        existPreventionLiability.FireLiability.ToList()
                                            .ForEach(x => yasen.FireLiability.DeleteObject(x));

                                    yasen.SaveChanges();

                                    foreach (PropertyInfo p in preventionLiability.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                    {
                                        p.SetValue(existPreventionLiability, p.GetValue(preventionLiability, null), null);
                                    }
                                }

                                // нужно создать переменную FirePreventionLiability как итоговую сумму данных
                                if (!string.IsNullOrWhiteSpace(preventionLiability.cod_leshoz) &&
                                    !string.IsNullOrWhiteSpace(preventionLiability.cod_ter) &&
                                    preventionLiability.Prinad != null)
                                {
                                    try
                                    {
                                        // получить переменную FirePreventionLiability как итоговую сумму данных
                                        var summaryFirePrevLiab = yasen.FirePreventionLiability.FirstOrDefault(
                                            x => x.Date.Year == year &&
                                                 x.Date.Month == month &&
                                                 x.TerId == preventionLiability.TerId &&
                                                 x.cod_leshoz == null &&
                                                 x.cod_ter == null &&
                                                 x.Prinad == null
                                        );

                                        // The summary record is the one for the territory and
                                        // month whose district code, territory code and ownership
                                        // are all null. It is created and saved when missing;
                                        // otherwise its old child rows are deleted and saved.
                                        if (summaryFirePrevLiab == null) // Если она не существует - надо её создать
                                        {
                                            summaryFirePrevLiab = yasen.FirePreventionLiability.CreateObject();
                                            summaryFirePrevLiab.FirePreventionLiabilityId = Guid.NewGuid();
                                            summaryFirePrevLiab.TerId = preventionLiability.TerId;
                                            summaryFirePrevLiab.Date = preventionLiability.Date;
                                            summaryFirePrevLiab.DateModify = DateTime.Now;
                                            yasen.FirePreventionLiability.AddObject(summaryFirePrevLiab);
                                            yasen.SaveChanges();
                                        }
                                        else
                                        {
                                            // удалить старые данные
                                            yasen.FirePrevention
                                                .Where(x => x.FirePreventionLiabilityId == summaryFirePrevLiab.FirePreventionLiabilityId)
                                                .ToList()
                                                .ForEach(x => yasen.FirePrevention.DeleteObject(x));

                                            yasen.FireLiability
                                                .Where(x => x.FirePreventionLiabilityId == summaryFirePrevLiab.FirePreventionLiabilityId)
                                                .ToList()
                                                .ForEach(x => yasen.FireLiability.DeleteObject(x));

                                            yasen.SaveChanges();
                                        }

                                        // Children of every detailed record for the territory and
                                        // month are collected, leaving out the record held by
                                        // existPreventionLiability. The incoming object's own rows
                                        // are then appended in memory.
                                        Guid? prevFirePreventionLiabilityId = existPreventionLiability?.FirePreventionLiabilityId;
                                        var firePrevLiabIdsByLesvo = yasen.FirePreventionLiability.Where(x => x.TerId == preventionLiability.TerId &&
                                                x.Date.Year == year && x.Date.Month == month &&
                                                (prevFirePreventionLiabilityId == null || x.FirePreventionLiabilityId != prevFirePreventionLiabilityId)
                                                && x.cod_leshoz != null && x.cod_ter != null && x.Prinad != null
                                            ).Select(x => x.FirePreventionLiabilityId).ToList();

                                        var fireprevents = yasen.FirePrevention.Where(x => firePrevLiabIdsByLesvo.Contains(x.FirePreventionLiabilityId)).ToList();
                                        var fireliabilities = yasen.FireLiability.Where(x => firePrevLiabIdsByLesvo.Contains(x.FirePreventionLiabilityId)).ToList();

                                        // A single new prevention row receives the totals. Its
                                        // numeric fields start as null, so SumNumericFields fills
                                        // in only the fields that some source row has.
                                        var summaryFirePrevention = yasen.FirePrevention.CreateObject();
                                        summaryFirePrevention.FirePreventionId = Guid.NewGuid();
                                        summaryFirePrevention.FirePreventionLiabilityId = summaryFirePrevLiab.FirePreventionLiabilityId;
                                        fireprevents.AddRange(preventionLiability.FirePrevention);
                                        // For example, stored values of 3 and 5 plus an incoming 2
                                        // for the same field give a total of 10.
                                        SumNumericFields(fireprevents, ref summaryFirePrevention);
                                        yasen.FirePrevention.AddObject(summaryFirePrevention);

                                        var summaryFireLiability = yasen.FireLiability.CreateObject();
                                        summaryFireLiability.FireLiabilityId = Guid.NewGuid();
                                        summaryFireLiability.FirePreventionLiabilityId = summaryFirePrevLiab.FirePreventionLiabilityId;
                                        fireliabilities.AddRange(preventionLiability.FireLiability);
                                        SumNumericFields(fireliabilities, ref summaryFireLiability);
                                        yasen.FireLiability.AddObject(summaryFireLiability);

                                        yasen.SaveChanges();
                                    }
                                    catch (Exception e)
                                    {
                                        // Errors while building the summary are logged only and do
                                        // not stop the detailed record from being processed.
                                        RC.Get<ILog>().Error("Ошибка создания суммарной записи для FirePreventionLiability", e);
                                    }
                                }

                                // The modification time is set even when building the summary
                                // failed.
                                preventionLiability.DateModify = DateTime.Now;

                                break;
                            case "dogovor":
                                Dogovor dogovor = o as Dogovor;

                                Dogovor exsitingDogovor = GetPreviusObject(o, yasen, tableName) as Dogovor;

                                if (exsitingDogovor != null)
                                {
                                    // The earlier contract is reloaded with its VS, cost-by-type
                                    // and Podr relations. VS and cost rows are deleted and saved
                                    // before the properties are copied; Podr rows are not deleted.
                                    exsitingDogovor = yasen.Dogovor.Include("VS").Include("VSCostByType").Include("Podr").FirstOrDefault(z => z.id == exsitingDogovor.id);
                                    if (exsitingDogovor != null)
                                    {
                                        exsitingDogovor.VSCostByType.ToList().ForEach(x => yasen.VSCostByType.DeleteObject(x));
                                        exsitingDogovor.VS.ToList().ForEach(x => yasen.VS.DeleteObject(x));

                                        yasen.SaveChanges();

                                        foreach (PropertyInfo p in dogovor.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                        {
                                            p.SetValue(exsitingDogovor, p.GetValue(dogovor, null), null);
                                        }
                                    }
                                }

                                break;
                        }
                    }
                    finally
                    {
                        // The Yasen context is disposed here even when a branch throws; the
                        // exception still propagates.
                        yasen?.Dispose();
                    }
                }
            }
        }

        /// <summary>Исправления после сохранения, в случае обработанной ошибки </summary>
        protected override void AfterSaveErrorFix(ref object o, string tableName, string Id, ObjectContext cntx)
        {
            // Runs after a handled save error. Unstructured data is unwrapped the same way as in
            // FixObjectData.
            if (o is C_UnstructuredData)
            {
                o = ((C_UnstructuredData)(o)).bData;
            }
            else
            {
                TableName table = tableName;
                using (LinkingEntities linking = CreateContext())
                {
                    switch (table.Name.ToLower())
                    {
                        case "fires":
                            Fires fire = (Fires)o;

                            // Only fires are adjusted; the parse time is refreshed first.
                            fire.DateAdded = DateTime.Now;

                            using (YasenOldEntities e_fire = CreateDataContext())
                            {
                                // A settlement id that has no stored Okatok row is cleared, and a
                                // note is added to ParsingErrors.
                                if (fire.OkatokId != null && e_fire.Okatok.FirstOrDefault(x => x.OkatokId == fire.OkatokId.Value) == null)
                                {
                                    string msg = "Для данного пожара не было найдено соответствующего населенного пункта.";
                                    fire.OkatokId = null;
                                    if (fire.ParsingErrors == null)
                                    {
                                        fire.ParsingErrors = msg;
                                    }
                                    else
                                    {
                                        // An existing error text gets the note on a new line, with
                                        // "\n" converted to the platform line break.
                                        msg = "\n" + msg;
                                        msg = msg.Replace("\n", Environment.NewLine);
                                        fire.ParsingErrors += msg;
                                    }
                                }

                                // The changes are saved through the caller's context cntx, not
                                // through the Yasen context.
                                cntx.SaveChanges();
                            }

                            break;
                    }
                }
            }
        }

        private void SumNumericFields<T>(List<T> sourceObjects, ref T summaryObject)
        {
            // Sums only properties of type int? or decimal?; Guid keys and text are left
            // untouched.
            var propInfos = typeof(T).GetProperties()
                .Where(x => x.PropertyType.IsGenericType && x.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) && (x.PropertyType.GetGenericArguments()[0] == typeof(decimal) || x.PropertyType.GetGenericArguments()[0] == typeof(int))).ToList();
            foreach (var sourceObject in sourceObjects)
            {
                foreach (var propInfo in propInfos)
                {
                    var val = propInfo.GetValue(sourceObject, null);
                    // Null source values are skipped. A null total starts from 0 before the first
                    // addition, so a field stays null only when every source is null.
                    if (val != null)
                    {
                        var summary = propInfo.GetValue(summaryObject, null);
                        if (summary == null)
                            summary = 0;
                        // dynamic addition keeps the property's own type, so int + int stays int
                        // and 0 + decimal becomes decimal.
                        summary += (dynamic)val;
                        propInfo.SetValue(summaryObject, summary);
                    }
                }
            }
        }

        /// <summary>Удаление динамики и засыхающих пожаров </summary>
        private void DynamicDelete(YasenOldEntities yasen, Fires fire, bool IsDeleteFire = false)
        {
            // Loads the fire's dynamics and also reads them with a raw query, so the removed rows
            // are recorded in deletedObjects.
            yasen.LoadProperty(fire, nameof(fire.Dinamika));
            deletedObjects.AddRange(yasen.ExecuteStoreQuery<Dinamika>("select * from dbo.Dinamika where id_fires=@p0", fire.id));

            // Iterates a ToList snapshot because the loop adds people, technic and quarter rows to
            // the same list.
            foreach (Dinamika dinamika in deletedObjects.OfType<Dinamika>().ToList())
            {
                deletedObjects.AddRange(yasen.ExecuteStoreQuery<PeopleWork>("select * from Yasen.PeopleWork where DinamikaId=@p0", dinamika.id));
                deletedObjects.AddRange(yasen.ExecuteStoreQuery<TechnicWork>("select * from Yasen.TechnicWork where DinamikaId=@p0", dinamika.id));
                deletedObjects.AddRange(yasen.ExecuteStoreQuery<DinamikaKvartal>("select * from Yasen.DinamikaKvartal where DinamikaId=@p0", dinamika.id));
            }

            // Dynamics are deleted through the context and saved before the cleanup of rows
            // without a fire.
            fire.Dinamika.ToList().ForEach(x => yasen.Dinamika.DeleteObject(x));
            yasen.SaveChanges();

            var dinCount =
                yasen.ExecuteStoreCommand("select * from dbo.dinamika where id_fires is null");

            if (dinCount > 0)
            {
                // Dynamics rows with a null fire id are deleted, and a warning asks for a check
                // for fires without dynamics.
                yasen.ExecuteStoreCommand("delete from dbo.dinamika where id_fires is null");
                Torsalin.ReferenceCollector.RC.Get<ILog>().Warn("delete from dbo.dinamika where id_fires is null. Необходимо выполнить проверку на наличие пожаров без динамик.");
            }

            // The fire itself is deleted only on request; it is then recorded, deleted and saved,
            // and its id and key fields are logged.
            if (IsDeleteFire)
            {
                deletedObjects.Add(fire);
                yasen.DeleteObject(fire);
                yasen.SaveChanges();

                Torsalin.ReferenceCollector.RC.Get<ILog>().Info(
                    $"Удален пожар, совпадающий по ключевым полям: fireId {fire.id} ; " +
                    $"leshozId {fire.LeshozId} ; № {fire.nNumberLes}, prinad {fire.pri_kpri}");
            }
        }

        /// <summary>Операции до сохранения</summary>
        protected override void BeforeSaveObject(object o, ObjectContext context, string tabelName)
        {
            // No work is done before saving.
            return;
        }

        /// <summary>операции с NaletWork объектом</summary>
        private static void NaletWorkDetach(object data)
        {
            var fire = (Fires)data;
            if (fire != null)
            {
                // The nalet adjustment is filled through IAdjustmentSaver when one is available.
                // Any exception is swallowed, and the default model is used instead.
                NaletAdjustmentModel naletAdjustment = new NaletAdjustmentModel();
                try
                {
                    IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
                    if (adjustmentSaver != null)
                    {
                        IAdjustmentSaver saver = RC.Get<IAdjustmentSaver>();
                        saver.Fill(naletAdjustment, null, null);
                    }
                }
                catch (Exception)
                {
                }
                // Unless nalet management is enabled, the fire's work rows are cleared with change
                // tracking switched off, so the removal is not recorded as deletions. The previous
                // tracking state is restored afterwards.
                if (!naletAdjustment.IsNaletManagement && fire.NaletWork != null)
                {
                    bool trackingEnabled = fire.ChangeTracker.ChangeTrackingEnabled;
                    fire.ChangeTracker.ChangeTrackingEnabled = false;
                    fire.NaletWork.Clear();
                    fire.ChangeTracker.ChangeTrackingEnabled = trackingEnabled;
                }
            }
        }

        /// <summary>Создание контекста для Ясеня</summary>
        private YasenOldEntities CreateDataContext()
        {
            // A fresh Yasen context comes from the context service named by YasenContextName;
            // callers must dispose it.
            return
                RC.Get<IContextDataService>(YasenContextName).EfContextFactory.GetContext<YasenOldEntities>();
        }

        /// <summary>Пометить объект, как временный</summary>
        protected override object MakeTempObject(object o,ObjectContext cntx,IList<Type> visitedTypes,string abonentId)
        {
            // With the flag set, the base implementation handles the temp marking.
            if (oldTempingData)
                return base.MakeTempObject(o, cntx,visitedTypes, abonentId);

            // The object's key value, taken through GetIdProp, becomes the ObjectId string. The
            // whole object is serialized to XML with the data contract serializer, along with its
            // type name, the time and the abonent id.
            object prop = GetIdProp(cntx, o).GetValue(o, new object[0]);
            return new Data.Galretia.Model.Old.TempData
            {
                Data = XmlSerializationHelper.Obj2XmlDataContractSerializer(o),
                Date = DateTime.Now,
                ObjectType = o.GetType().Name,
                ObjectId = Convert.ToString(prop),
                TempDataId = Guid.NewGuid(),
                AbonentId = abonentId
            };
        }
    }
}
