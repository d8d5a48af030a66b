/*
 * Turns received messages into stored data and notification queue records. ParseRecievedData sends
 * byte arrays, by their fourth signature byte, to navigation decoders whose points go to
 * IGpsSaver. Entity objects are matched against stored rows by GetPreviusObject, attached by one
 * of the two RecursiveAttach walks, saved through the data context and passed per login to
 * IUIDataMessageWorker after MakeQueueRecord writes queue records. The fields deletedObjects,
 * queueList, attachedObjects, tempTableNames and tempedObjects carry state between these methods
 * during a call, so every call on one instance shares them. Virtual hooks such as FixObjectData,
 * BeforeSaveObject and AfterSaveErrorFix let subclasses adjust objects around the save, and
 * SaveDataOnly and TransferFromTempData reuse the attach-and-save steps outside the message flow.
 */
namespace Priravo.Server.Linking.ParsersAndMaterializers
{
    using Priravo.Common;
    using Priravo.Common.Model;
    using Priravo.Server.Interfaces;
    using Priravo.Server.Linking.Interfaces;
    using Priravo.Server.Linking.Model;
    using Data.Linking.Model.Old;
    using Torsalin.Common;
    using Torsalin.Common.Data;
    using Torsalin.Common.DataBase;
    using Torsalin.Common.Serialization;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using Torsalin.Server.Services.Context;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.EntityClient;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using System.Linq.Expressions;
    using Queue = Data.Linking.Model.Old.Queue;

    public partial class BaseTorsalinDataParser : IDataParserAndNotifier
    {
        /// <summary>
        /// Service name of the linking database context. CreateContext, the constructor's log line
        /// and GetPreviusObject's object lookup all get their context or connection through it.
        /// </summary>
        public string LinkingContextName { get; set; }
        /// <summary>
        /// Service name of the context that holds the received entities. CreateDataContext, the
        /// ISqlHelper used by GetPreviusObject and the assembly test in ParseRecievedData all use
        /// it.
        /// </summary>
        public string YasenContextName { get; set; }

        /// <summary>
        /// Stores the IDataMaterializer in the materializer field that RecursiveAttach reads, and
        /// keeps both service names. It then opens one linking connection only to log its
        /// connection string, and the using block disposes it at once, so construction fails if
        /// that service cannot supply a connection.
        /// </summary>
        public BaseTorsalinDataParser(string linkingContextServiceName, string yasenContextServiceName)
        {
            materializer = RC.Get<IDataMaterializer>();
            LinkingContextName = linkingContextServiceName;
            YasenContextName = yasenContextServiceName;
            using (var con = RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetConnection())
                RC.Get<ILog>().Info(string.Format("BaseTorsalinDataParser CS={0}", con.ConnectionString), true);
        }

        /// <summary>
        /// Allows every source by default. It is consulted only for the three navigation
        /// signatures. When it returns false, protocol 68h points are not saved at all, protocol
        /// 70h points are saved with isVip false, area and fire points are still saved, and no
        /// navigation queue record is made.
        /// </summary>
        protected virtual bool CanSaveNavigation(int sourceAbonent)
        {
            return true;
        }

        /// <summary>
        /// Entry point for one received payload, chosen by runtime type. Byte arrays go to the
        /// navigation decoders, objects whose type lives in the data context's assembly are stored
        /// as entities, and anything else is only logged. The method calls itself for
        /// UnstructuredData and whenever FixObjectData turns the object into a byte array, so one
        /// message can pass through both branches.
        /// </summary>
        public void ParseRecievedData(object o, TorsalinRawMessage msg)
        {
            var data = o;
            var uiDataWorker = RC.Get<Yasen.Server.Linking.Interfaces.IUIDataMessageWorker>();
            // deletedObjects and queueList are instance state filled during this call. Clearing
            // them here keeps entries from an earlier message out of getPreviouslyDeletedObject
            // and out of the notification loop. A nested call clears them again, and in both
            // places the outer call returns right after the nested one.
            deletedObjects.Clear();
            queueList.Clear();
            if (data is Byte[])
            {
                // Works on a copy because the 0xE9 branch shifts and shrinks the array in place.
                // The first four bytes are the signature and the fourth selects the branch. An
                // array shorter than four bytes makes Array.Copy throw before any branch runs.
                var bytedata = (data as byte[]).Clone() as byte[];
                var signature = new byte[4];
                Array.Copy(bytedata, signature, 4);
                var canSaveGps = false;
                // canSaveGps stays false for every other signature. CanSaveNavigation is asked
                // only for the three navigation kinds, and it receives the sending abonent number.
                if (new byte[] { 0xE9, 0xEA, 0xEB }.Contains(signature[3])) canSaveGps = CanSaveNavigation(msg.OriginalSource);
                // The linking context receives the queue records that MakeQueueRecord adds in the
                // navigation branches.
                using (var ldc = CreateContext())
                {
                    switch (signature[3])
                    {
                        // Signatures 0x01 and 0x02 are refused. This branch has no catch, so the
                        // NotSupportedException reaches the caller directly. When the bytes came
                        // from an UnstructuredData object, it is wrapped first by that handler and
                        // then by ParserCriticalException.
                        case 0x01:
                        case 0x02:
                            {
                                RC.Get<ILog>().Info("Это данные для парсера Dumper", true);
                                throw new NotSupportedException("Эти данные более не поддерживаются!");
                            }
                        case 0xE9:   //Navigation data
                            {
                                RC.Get<ILog>().Info("Это навигационные данные", true);
                                // Drops the four signature bytes by shifting the rest left and
                                // resizing, so bytedata[0] becomes the protocol byte. Example: a
                                // 10-byte input s0 s1 s2 E9 70 ... leaves a 6-byte array that
                                // starts with 70.
                                Array.Copy(bytedata, 4, bytedata, 0, bytedata.Length - 4);
                                Array.Resize(ref bytedata, bytedata.Length - 4);
                                // Only protocol bytes 0x70 and 0x68 are handled. Any other value
                                // leaves the case with nothing saved and no log line.
                                if (bytedata[0] == 0x70)
                                {
                                    RC.Get<ILog>().Info("Данные протокол 70h", true);
                                    SortedDictionary<DateTime, Data.Gis.Model.BaseObject.GPSPoint> sdPoints;
                                    Data.Gis.Model.BaseObject.GPSEventCollection eCol;
                                    // When DecodeNaviPacket reports failure, nothing is saved,
                                    // queued or logged.
                                    if (Data.Gis.Services.Packager.NewPackager.DecodeNaviPacket(bytedata, out sdPoints, out eCol))
                                    {
                                        // The points come out of a SortedDictionary keyed by time,
                                        // so the list is in ascending time order and First() below
                                        // is the earliest point. Each point and each event gets
                                        // its own ID from cGuid.Guid(), and points are marked
                                        // Reliability true.
                                        List<Data.Gis.Model.BaseObject.GPSPoint> points = sdPoints.Values.ToList();
                                        points.ForEach(
                                                x =>
                                                {
                                                    x.ID = cGuid.Guid();
                                                    x.Reliability = true;
                                                }
                                            );
                                        eCol.ToList().ForEach(x => x.ID = cGuid.Guid());
                                        DateTime lastPointDateTime = DateTime.MinValue;

                                        RC.Get<ILog>().Info(string.Format("OriginalSource:{0}. Точек: {1}. Событий: {2}. canSaveGps: {3}. ", msg.OriginalSource, points.Count, eCol.Count, canSaveGps), true);

                                        try
                                        {
                                            // isOnline compares the earliest point, not the
                                            // latest, with the current time. A packet whose first
                                            // point is 13 hours old counts as not online even if
                                            // its last point is a minute old. An empty point list
                                            // makes First() throw, and the catch logs that and
                                            // rethrows it as TorsalinException, as it does for any
                                            // AddPoint error.
                                            lastPointDateTime = points.First().DateTime;
                                            RC.Get<IGpsSaver>().AddPoint(points, eCol, msg.OriginalSource, isVip: canSaveGps, isOnline: DateTime.Now.Subtract(lastPointDateTime).TotalHours<12, SourceType: NavigationSourceType.Track);
                                        }
                                        catch (Exception ex)
                                        {
                                            RC.Get<ILog>().Error(ex, true);
                                            throw new TorsalinException("Ошибка при сохранении навигационной информации", ex);
                                        }
                                        if (canSaveGps)
                                        {
                                            ///eventCollection processing
                                            if (eCol.Count > 0)
                                            {
                                                // Queue records are keyed by GetNaviagationId over
                                                // the whole track. A track whose first event is
                                                // AreaStart and whose last is AreaStop
                                                // (case-insensitive) uses the 0xEA key type,
                                                // otherwise 0xE9. Each FireFix event then adds a
                                                // record keyed by type 0xEB over the single point
                                                // whose timestamp equals the event's Date.
                                                if (eCol[0].SensorGraphID.ToLower() == "areastart" && eCol.Last().SensorGraphID.ToLower() == "areastop")
                                                {
                                                    MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xEA, msg.OriginalSource, points), null, msg.OriginalSource, msg.Channel.ChannelId, false);                                                
                                                }
                                                else
                                                {
                                                     MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xE9, msg.OriginalSource, points), null, msg.OriginalSource, msg.Channel.ChannelId, false);
                                                }
                                                //fireFix points
                                                foreach (var ff in eCol.Where(x => x.SensorGraphID.ToLower() == "firefix").ToList())
                                                    MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xEB, msg.OriginalSource, new List<Data.Gis.Model.BaseObject.GPSPoint> { sdPoints.FirstOrDefault(x => x.Key == ff.Date).Value }), null, msg.OriginalSource, msg.Channel.ChannelId, false);

                                            }
                                            else
                                            {
                                                // Without events the whole track is queued under the
                                                // plain 0xE9 key type.
                                                MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xE9, msg.OriginalSource, points), null, msg.OriginalSource, msg.Channel.ChannelId, false);
                                            }
                                        }
                                    }
                                }
                                else if (bytedata[0] == 0x68)
                                {
                                    // Unlike the 70h path, this decoder is given the original
                                    // received array with its signature, not the shifted copy.
                                    RC.Get<ILog>().Info("Данные протокол 68h", true);
                                    //protocol 68h. No data slices. The block is unpacked whole, with its header.
                                    var points = Data.Gis.Services.Packager.VIPPackager.UnPackVIPRoute(data as byte[]);
                                    // A null or empty result only logs a warning. Empty grid steps
                                    // are removed after this check, so the list can still shrink
                                    // to zero points without a warning.
                                    if (points != null && points.Count > 0)
                                    {
                                        // шаги сетки без точки приходят пустыми
                                        points.RemoveAll(x => x == null);
                                        // Each decoded point is copied into a new GPSPoint with
                                        // its own ID and Reliability true. Saving happens only
                                        // when canSaveGps is true. It is always marked VIP and
                                        // online and sent without events, and failures are logged
                                        // and rethrown as TorsalinException, as on the 70h path.
                                        var iPoints = points.Select(x => new Data.Gis.Model.BaseObject.GPSPoint { ID = cGuid.Guid(), Latitude = x.Latitude, Longitude = x.Longitude, DateTime = x.DateTime, Reliability = true }).ToList();
                                        try
                                        {
                                            if (canSaveGps) RC.Get<IGpsSaver>().AddPoint(iPoints, null, msg.OriginalSource, isVip: true, isOnline: true, SourceType: NavigationSourceType.Track);
                                        }
                                        catch (Exception ex)
                                        {
                                            RC.Get<ILog>().Error(ex, true);
                                            throw new TorsalinException("Ошибка при сохранении навигационной информации", ex);
                                        }
                                        // The queue record uses the 0xE9 key type over the
                                        // converted points. An identical route therefore produces
                                        // the same key, and MakeQueueRecord refreshes the existing
                                        // record.
                                        if (canSaveGps) MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xE9, msg.OriginalSource, iPoints), null, msg.OriginalSource, msg.Channel.ChannelId, false);
                                    }
                                    else
                                    {
                                        RC.Get<ILog>().Warn("В навигационных данных нет точек!", true);
                                    }
                                }
                                break;
                            }
                        case 0xEA:   //Navigation data (@контур)
                            {
                                RC.Get<ILog>().Info("Это навигационные данные (контур)", true);
                                // Контур (VIPPackager.PackFlyArea) разбирается целиком, с заголовком: его тип 0xEA указывает начало точек;
                                // шаги сетки без точки приходят пустыми
                                var points = Data.Gis.Services.Packager.VIPPackager.UnPackVIPRoute(bytedata);
                                // Here bytedata is the unshifted copy, so the decoder sees the
                                // signature. A null result ends the case silently. At least one
                                // non-null point must remain, because the AreaStart and AreaStop
                                // times below come from First and Last of the time-ordered list.
                                if (points != null)
                                {
                                    points.RemoveAll(x => x == null);
                                    // These points are copied without setting Reliability.
                                    var iPoint = points.Select(x => new Data.Gis.Model.BaseObject.GPSPoint { ID = cGuid.Guid(), Latitude = x.Latitude, Longitude = x.Longitude, DateTime = x.DateTime }).ToList();

                                    // The outline is framed by two logical events at its earliest
                                    // and latest point times. They carry the names that the 0xE9
                                    // branch tests to choose the 0xEA key type. Saving here
                                    // ignores canSaveGps and always passes isVip false; only the
                                    // queue record depends on canSaveGps.
                                    var logicalEvents = new List<Data.Gis.Model.BaseObject.GPSEventBase>()
                            { 
                                new Data.Gis.Model.BaseObject.GPSLogicalEvent{SensorGraphID = "AreaStart", Date=points.OrderBy(x=>x.DateTime).First().DateTime, ID=cGuid.Guid()  }
                                , new Data.Gis.Model.BaseObject.GPSLogicalEvent{SensorGraphID = "AreaStop", Date=points.OrderBy(x=>x.DateTime).Last().DateTime,ID=cGuid.Guid() }
                            };

                                    RC.Get<IGpsSaver>().AddPoint(iPoint, logicalEvents, msg.OriginalSource, isVip: false, isOnline: true, SourceType: NavigationSourceType.Track);
                                    if (canSaveGps) MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xEA, msg.OriginalSource, iPoint), null, msg.OriginalSource, msg.Channel.ChannelId, false);
                                }
                                break;
                            }
                        case 0xEB:   //FirePoint
                            {
                                RC.Get<ILog>().Info("Это навигационные данные (точка фиксации пожара)", true);
                                // A fire point is a single point unpacked from the copy that still
                                // holds its signature. It is saved with one FireFix event at the
                                // point's own time, whatever canSaveGps is. It is queued under the
                                // 0xEB key type over that one point.
                                var unp = new Data.Gis.Services.Packager.VIPPackager();
                                var point = unp.UnPackFirePoint(bytedata);
                                point.ID = cGuid.Guid();
                                RC.Get<IGpsSaver>().AddPoint(new List<Data.Gis.Model.BaseObject.GPSPoint>() { point }, new List<Data.Gis.Model.BaseObject.GPSEventBase>() { new Data.Gis.Model.BaseObject.GPSLogicalEvent() { SensorGraphID = "FireFix", Date = point.DateTime, ID = cGuid.Guid() } }, msg.OriginalSource, isVip: false, isOnline: true, SourceType: NavigationSourceType.Track);
                                if (canSaveGps) MakeQueueRecord(ldc, (TableName)"gpsPoint", null, GetNaviagationId(0xEB, msg.OriginalSource, new List<Data.Gis.Model.BaseObject.GPSPoint>() { point }), null, msg.OriginalSource, msg.Channel.ChannelId, false);
                                break;
                            }
                        default:    //Other
                            {
                                // Unknown signatures are only logged. The four signature bytes are
                                // printed as decimal numbers.
                                RC.Get<ILog>().Warn(string.Format("Получены неизвестные данные в виде массива байт. Сигнатура: {0} {1} {2} {3}", signature[0], signature[1], signature[2], signature[3]), true);
                                break;
                            }
                    }
                }
            }
            else if (o.GetType().Assembly == RC.Get<IContextDataService>(YasenContextName).EfContextFactory.ContextType.Assembly)
            {
                // Objects are handled only when their type comes from the same assembly as the
                // data context's type. Both contexts live for the whole object path and are
                // disposed when it ends, including after the recursive byte-array calls.
                using (var cntx = CreateDataContext())
                using (var ldc = CreateContext())
                {
                    // error_id1 receives the object's id once it is known, so the
                    // ParserCriticalException raised below names the object that failed.
                    string error_id1 = null;
                    string error_id2 = null;
                    try
                    {
                        // Loads the C_TempTable rows into tempTableNames, which
                        // IsShouldBeTempedTemp reads.
                        tempTableNames = ldc.C_TempTable.ToList();
                        // UnstructuredData is recognized by type name only. Its bData property is
                        // read by reflection and parsed as a byte payload. Any failure, including
                        // one from the byte branch, becomes a TorsalinException that the outer
                        // catch wraps again.
                        if (data.GetType().Name == "UnstructuredData")
                        {
                            try
                            {
                                byte[] bData = (byte[])data.GetType().GetProperty("bData").GetGetMethod().Invoke(data, new object[] { });
                                ParseRecievedData(bData, msg);
                            }
                            catch (Exception ex)
                            {
                                throw new TorsalinException("Ошибка разбора UnstructuredData!", ex);
                            }
                            return;
                        }

                        // A deletion request. The table name is put into the SQL text, so only
                        // names made of word characters, dots and square brackets pass the check.
                        // dbo.[Fires] is accepted, while a name containing a space or semicolon is
                        // refused. The id itself goes in as the @p0 parameter.
                        if (data is TorsalinRawDeletedObject)   //Запрос на удаление
                        {
                            try
                            {
                                RC.Get<ILog>().Info("Запрос на удаление объекта!", true);
                                var dObj = data as TorsalinRawDeletedObject;
                                if (dObj.TableName == null || !Regex.IsMatch(dObj.TableName, @"^[\w\.\[\]]+$"))
                                    throw new TorsalinException("Недопустимое имя таблицы.");
                                // With ExtraXml the row is found by content instead of id: each
                                // XML attribute fills the same-named writable property of a new
                                // instance of the mapped entity type. A value that
                                // Convert.ChangeType rejects with InvalidCastException, such as
                                // any value for a Nullable property, is skipped silently. Other
                                // conversion errors, such as "abc" for an Int32 property
                                // (FormatException), are logged and skipped.
                                if (dObj.ExtraXml != null)
                                {
                                    var x = XElement.Parse(dObj.ExtraXml);
                                    var materializer = RC.Get<IDataMaterializer>();
                                    var tName = materializer.GetTableNameByName(dObj.TableName);
                                    var type = materializer.GetTypeByTableName(tName);
                                    var objectInstance = Activator.CreateInstance(type);
                                    x.Attributes().ToList().ForEach(
                                        xa =>
                                        {
                                            var prop = type.GetProperty(xa.Name.LocalName);
                                            if (prop != null && prop.GetSetMethod() != null)
                                            {
                                                try
                                                {
                                                    var val = Convert.ChangeType(xa.Value, prop.PropertyType);
                                                    prop.GetSetMethod().Invoke(objectInstance, new object[] { val });
                                                }
                                                catch (InvalidCastException) { }
                                                catch (Exception ex)
                                                {
                                                    RC.Get<ILog>().Error(ex, true);
                                                }
                                            }
                                        }
                                    );
                                    // GetPreviusObject matches that instance against the stored
                                    // rows through the table's unique indexes. The matching row's
                                    // id drives the delete, and no match means nothing is deleted.
                                    var previusObject = GetPreviusObject(objectInstance, cntx, (TableName)dObj.TableName);
                                    if (previusObject != null)
                                    {
                                        var idProp = GetIdProp(cntx, previusObject);
                                        string id = idProp.GetGetMethod().Invoke(previusObject, new object[0]).ToString();
                                        cntx.ExecuteStoreCommand("delete from " + dObj.TableName + " where id=@p0", new object[] { id });
                                    }
                                }
                                else
                                {        //Если ничего не прислалсь как параметр просто удаляем объект по ключу из imntable.
                                    // Without XML, the request's KeyId is used directly as the id
                                    // value.
                                    cntx.ExecuteStoreCommand("delete from " + dObj.TableName + " where id=@p0", new object[] { dObj.KeyId });
                                }
                                // ExecuteStoreCommand runs its statement immediately. SaveChanges
                                // only commits whatever the context tracks.
                                cntx.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                // Deletion failures are logged and swallowed, so a deletion never
                                // produces a ParserCriticalException. This path also creates no
                                // queue records.
                                RC.Get<ILog>().Error(ex, true);
                            }
                        }
                        else
                        {   //Объект, а не запрос на удаление
                            // Registers the object's assembly with the context's metadata so the
                            // lookups below can resolve the object's CLR type by name.
                            cntx.MetadataWorkspace.LoadFromAssembly(o.GetType().Assembly);
                            System.Reflection.PropertyInfo idProp = GetIdProp(cntx, data);
                            if (idProp != null)
                            {
                                string id = idProp.GetGetMethod().Invoke(data, new object[0]).ToString();
                                string tableName = (string)RC.Get<IDataMaterializer>().GetTableNameByEntityType(data.GetType());
                                error_id1 = id;
                                try
                                {
                                    // FixObjectData may replace the object through ref. Its
                                    // exceptions are logged, and processing continues with
                                    // whatever data then holds. If it turns the object into a byte
                                    // array, the bytes are parsed as a navigation payload and the
                                    // object path stops here.
                                    FixObjectData(ref data, tableName, id, cntx, msg);
                                }
                                catch (Exception ex)
                                {
                                    RC.Get<ILog>().Error(ex, true);
                                }
                                if (data is byte[])
                                {
                                    ParseRecievedData(data as byte[], msg);
                                    return;
                                }

                                bool isUpdate;
                                // internalAttach attaches the object graph and reports whether the
                                // root counts as an update. It fills queueList only on the
                                // self-tracking route; an EntityObject root is attached and saved
                                // by it without queue records.
                                internalAttach(cntx, ldc, msg, data, out isUpdate);
                                // Runs after attaching and before SaveChanges, so overrides see
                                // the tracked state that is about to be written.
                                BeforeSaveObject(data, cntx, tableName);
                                try
                                {
                                    // Only UpdateException goes to AfterSaveErrorFix; any other
                                    // save error falls to the outer catch. After an
                                    // UpdateException, the queue records below are still saved.
                                    cntx.SaveChanges();
                                }
                                catch (UpdateException)
                                {
                                    AfterSaveErrorFix(ref data, tableName, id, cntx);   //Проверить, вдруг объект такой уже есть. Возможно такое, что при пересылке таблицы они иногда пересылаются не в правильном порядке, благодаря большому объему данных
                                }
                                // A missing channel is only logged, and RecursiveAttach makes no
                                // queue records in that case. Saving the linking context writes
                                // the queue records and the ServerLoginAbonent links that
                                // MakeQueueRecord added.
                                if (msg.Channel == null) RC.Get<ILog>().Warn("Не указан канал, по которому пришли данные!", true);
                                ldc.SaveChanges();
                                // queueKeyIdEq is true only for records keyed by the root object's
                                // id when the root was attached as an update. Records for child
                                // objects with other ids report false.
                                foreach (var queue in queueList.Where(q => q.MessageType.lShowInQueue))
                                    try
                                    {
                                        bool queueKeyIdEq = ((queue.cKeyID == id) && (isUpdate));
                                        //Search created/modified backward to notify data updated (created)
                                        if ((queue.MessageType != null && !String.IsNullOrEmpty(queue.MessageType.cTable) && !String.IsNullOrEmpty(tableName))
                                            && (((tableName.EndsWith(queue.MessageType.cTable)) || (tableName.EndsWith(queue.MessageType.cTable + "]")))
                                            || ((queue.MessageType.cTable == "TempData") && (data.GetType().Name.EndsWith(queue.MessageType.cTable)))))
                                        {
                                            // A queue notifies only when its message table is a
                                            // suffix of the object's table name, with or without a
                                            // closing bracket (cTable Fires matches dbo.Fires and
                                            // dbo.[Fires]). It also notifies when its table is
                                            // TempData and the object's type name ends in
                                            // TempData. TorsalinException is ignored and other
                                            // errors are logged, so one failing login does not
                                            // stop the rest.
                                            uiDataWorker.RecievedData(queue.ServerLogin.id, queue.id, queueKeyIdEq, data);
                                        }
                                    }
                                    catch (TorsalinException) { }
                                    catch (Exception ex) { RC.Get<ILog>().Error(ex, true); }
                            }
                            else
                            {
                                // Thrown inside the try, so it reaches the caller as a
                                // ParserCriticalException.
                                throw new TorsalinException("Ошибка получения Id свойства.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure of the object path ends here. It is rethrown as
                        // ParserCriticalException carrying the object's id, the type now held in
                        // data and, when serialization works, the originally received object as
                        // XML. A serialization failure is only logged.
                        string receivedObjXml = null;
                        try
                        {
                            receivedObjXml = XmlSerializationHelper.Obj2XmlDataContractSerializer(o);
                        }
                        catch (Exception serEx)
                        {
                            RC.Get<ILog>().Error(string.Format("Ошибка при серилизации полученного объекта в xml"), serEx, true);
                        }
                        throw new ParserCriticalException(string.Format("Ошибка при разборе сообщения, id1={0} id2={1} Type={2} {3}", error_id1, error_id2, data.GetType(), !String.IsNullOrEmpty(receivedObjXml) ? ("receivedObjXml=" + receivedObjXml) : ""), ex);
                    }
                }
            }
            else
            {
                // Objects from any other assembly are logged and dropped.
                RC.Get<ILog>().Warn("Объект не может быть обработан!", true);
            }
        }

        /// <summary>
        /// Attaches data to the context in one of two ways and reports through isUpdate whether the
        /// root is stored as a modification. Objects that are neither EntityObject nor have a
        /// ChangeTracker property are left unattached, with isUpdate false.
        /// </summary>
        private void internalAttach(ObjectContext yasen, LinkingEntities linkingDC, TorsalinRawMessage msg, object data, out bool isUpdate)
        {
            var idProp = GetIdProp(yasen, data);
            string id = idProp.GetGetMethod().Invoke(data, new object[0]).ToString();
            var tName = RC.Get<IDataMaterializer>().GetTableNameByEntityType(data.GetType());
            isUpdate = false;
            var eo = data as EntityObject;
            if (eo != null)
            {
                RecursiveAttach(eo, yasen);
                // For EntityObject roots, isUpdate follows the state RecursiveAttach left behind.
                // It is Modified when a stored match was found under either key.
                isUpdate = (eo.EntityState == EntityState.Modified);
            }
            else
            {
                if (data.GetType().GetProperty("ChangeTracker") != null)
                {
                    // The self-tracking walk also writes queue records. attachedObjects guards
                    // that walk against cycles and is cleared afterwards so the next call starts
                    // empty.
                    RecursiveAttach(data, yasen, linkingDC, msg);
                    attachedObjects.Clear();
                    var ctProp = data.GetType().GetProperty("ChangeTracker");
                    var ct = ctProp.GetGetMethod().Invoke(data, new object[0]);
                    var stateProp = ct.GetType().GetProperty("State");
                    isUpdate = Convert.ToInt32(stateProp.GetGetMethod().Invoke(ct, new object[0])) == 4; //sefl Tracking entity state = ObjectState.Modified
                    // The context property chosen is the first generic one whose first type
                    // argument is the data's type. First throws when none exists, and that error
                    // propagates to the caller.
                    var cntxProp = yasen.GetType().GetProperties().Where(prop => prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericArguments().Length > 0).First(prop => prop.PropertyType.GetGenericArguments()[0] == data.GetType());
                    try
                    {
                        MethodInfo addMethod = null;
                        var ass = data.GetType().Assembly;
                        // ApplyChanges is looked up by name in the
                        // SelfTrackingEntitiesContextExtensions type of the entity's namespace.
                        // The first method found is closed over the entity type and invoked with
                        // the object set and the data; for a static method, the target argument of
                        // Invoke is ignored. Errors are logged together with their inner exception
                        // and then rethrown.
                        var ty = ass.GetType(data.GetType().Namespace + ".SelfTrackingEntitiesContextExtensions");
                        var methods = ty.GetMethods().Where(meth => meth.Name == "ApplyChanges");
                        addMethod = methods.FirstOrDefault();
                        if (addMethod != null) addMethod = addMethod.MakeGenericMethod(cntxProp.PropertyType.GetGenericArguments());
                        if (addMethod != null) addMethod.Invoke(cntxProp.GetValue(yasen, null), new object[] { cntxProp.GetValue(yasen, null), data });
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                        if (ex.InnerException != null) RC.Get<ILog>().Error(ex.InnerException, true);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Empty by default. ParseRecievedData calls it between attaching and SaveChanges, with the
        /// table name from the materializer.
        /// </summary>
        protected virtual void BeforeSaveObject(object o, ObjectContext context, string tableName) { }

        /// <summary>
        /// Builds a short key for a navigation queue record. The byte forms of every point's
        /// Latitude and Longitude are hashed with MD5, and the 16 hash bytes are averaged in pairs
        /// into 8 (bytes 10 and 21 give 15 by integer division). The result is prefixed with the
        /// navigation type and the source modulo 256 (12345 gives 57). The default encoding turns
        /// these 10 bytes into a string, so the same points, type and source give the same cKeyID.
        /// </summary>
        private string GetNaviagationId(byte navigationType, int source, IList<Data.Gis.Model.BaseObject.GPSPoint> points)
        {
            using (var md5 = MD5.Create())
            {
                var data = new List<byte>();
                points.ToList().ForEach(x => { data.AddRange(BitConverter.GetBytes(x.Latitude)); data.AddRange(BitConverter.GetBytes(x.Longitude)); });
                var bHash = md5.ComputeHash(data.ToArray());
                var cKeyID = new byte[bHash.Length / 2];
                for (int i = 0; i < bHash.Length; i += 2)
                    cKeyID[i / 2] = Convert.ToByte((bHash[i] + bHash[i + 1]) / 2);
                var bParam = new byte[] { navigationType, (byte)(source % 0x100), cKeyID[0], cKeyID[1], cKeyID[2], cKeyID[3], cKeyID[4], cKeyID[5], cKeyID[6], cKeyID[7] };
                return Encoding.Default.GetString(bParam);
            }
        }

        /// <summary>
        /// Walks a self-tracking entity graph. For each object it decides whether it is new or
        /// replaces a stored row, sets its ChangeTracker state to match, and writes a queue record
        /// when the message has a channel. State 4 marks a modification, and state 2 is used for
        /// objects without a stored match. attachedObjects stops the walk from visiting an object
        /// twice.
        /// </summary>
        private void RecursiveAttach(object o, ObjectContext cntx, LinkingEntities linkingDC, TorsalinRawMessage sourceMsg)
        {
            if (attachedObjects.Contains(o)) return;
            attachedObjects.Add(o);
            var tableName = materializer.GetTableNameByEntityType(o.GetType());
            // prev is the stored row matched through any unique index of the table and loaded by
            // GetPreviusObject; null means nothing matches.
            var prev = GetPreviusObject(o, cntx, tableName);
            var ctProp = o.GetType().GetProperty("ChangeTracker");
            dynamic changeTracker = ctProp.GetGetMethod().Invoke(o, new object[0]);
            var stateSetter = changeTracker.GetType().GetProperty("State").GetSetMethod();
            object objectId = null;
            EntityKey entityKey = null;
            if (prev == null)
            {
                // No stored match, so the object keeps its own id and key.
                var idProp = GetIdProp(cntx, o);
                objectId = idProp.GetGetMethod().Invoke(o, new object[0]);
                entityKey = GetEntityKey(cntx, o);
                stateSetter.Invoke(changeTracker, new object[] { 2 });
                RC.Get<ILog>().Debug(string.Format("New object {0} ({1})", o.GetType().Name, objectId), true);
            }
            else
            {
                var prevIdProp = GetIdProp(cntx, prev);
                var prevId = prevIdProp.GetGetMethod().Invoke(prev, new object[0]);
                RC.Get<ILog>().Debug("PrevId is " + (prevId != null ? prevId.ToString() : null), true);
                var entitySetName = cntx.GetType().GetProperties().Where(x => x.PropertyType.IsGenericType).FirstOrDefault(x => x.PropertyType.GetGenericArguments()[0] == prev.GetType()).Name;
                var prevKey = GetEntityKey(cntx, prev);
                entityKey = GetEntityKey(cntx, o);
                // When DataProtect lists fields for the sender's group and this table, those
                // fields are copied from the stored object into the incoming one, so the stored
                // values survive the update. Key properties and types outside the core library are
                // not copied.
                var rule = GetDataImportRule(linkingDC, tableName, Convert.ToString(prevId), sourceMsg.OriginalSource);
                if (rule != null && rule.ProtectedFields.ContainsKey(tableName.Name))
                    CopyTreeProperties(o, prev, cntx, true, false, true, ((IEnumerable)rule.ProtectedFields[tableName.Name]).Cast<string>().ToArray());
                // EntityKey equality compares the set and the key values. The same key means the
                // incoming object is the stored row itself, so it is marked as modified. Change
                // tracking is switched on only while the state is set, and then restored.
                if (prevKey == entityKey)
                {
                    var trackingEnabled = changeTracker.ChangeTrackingEnabled;
                    changeTracker.ChangeTrackingEnabled = true;
                    stateSetter.Invoke(changeTracker, new object[] { 4 });
                    RC.Get<ILog>().Debug("Modified object " + o.GetType().Name + " key " + prevKey.ToString(), true);
                    objectId = prevId;
                    changeTracker.ChangeTrackingEnabled = trackingEnabled;
                }
                else
                {
                    // A match with a different key came through another unique index, so the
                    // incoming object takes the stored id. Every child in its TrackableCollections
                    // gets that id in the foreign key named by the association's first referential
                    // constraint. Example: incoming id A matching stored id B leaves the object
                    // and all its children pointing at B.
                    var trackingEnabled = changeTracker.ChangeTrackingEnabled;
                    changeTracker.ChangeTrackingEnabled = true;
                    stateSetter.Invoke(changeTracker, new object[] { 2 });
                    RC.Get<ILog>().Debug("Modified by secondary key object " + o.GetType().Name + " key " + prevKey.ToString(), true);
                    var idProp = GetIdProp(cntx, o);
                    var objId = idProp.GetGetMethod().Invoke(prev, new object[0]);
                    idProp.GetSetMethod().Invoke(o, new object[] { objId });
                    objectId = objId;
                    var collectionProps = o.GetType().GetProperties()
                        .Where(x => x.PropertyType.Name.StartsWith("TrackableCollection"))
                        .ToList();
                    foreach (var colProp in collectionProps)
                    {
                        var collection = (colProp.GetGetMethod().Invoke(o, new object[0]) as IEnumerable);
                        if (collection != null)
                        {
                            var collElemType = colProp.PropertyType.GetGenericArguments()[0];
                            // The association is the first conceptual association whose end names
                            // equal the parent and child type names. Collections without a
                            // referential constraint keep their children's keys.
                            var assocType =
                                cntx.MetadataWorkspace.GetItemCollection(System.Data.Metadata.Edm.DataSpace.CSpace)
                                .OfType<AssociationType>()
                                .FirstOrDefault(x => x.AssociationEndMembers.Any(end => end.Name == o.GetType().Name) && x.AssociationEndMembers.Any(end => end.Name == collElemType.Name));
                            if (assocType.ReferentialConstraints.Count > 0)
                            {
                                var prop = collElemType.GetProperty(assocType.ReferentialConstraints[0].ToProperties[0].Name);
                                foreach (var item in collection)
                                {
                                    prop.GetSetMethod().Invoke(item, new object[] { objId });
                                }
                            }
                        }
                    }
                    stateSetter.Invoke(changeTracker, new object[] { 4 });
                    changeTracker.ChangeTrackingEnabled = trackingEnabled;
                }
            }
            // Queue records are written only when the message names a channel. TempData objects
            // are keyed by their ObjectId property instead of their own id, and a composite entity
            // key supplies its second value as KeyId2. The changed-field XML compares the stored
            // match, or failing that a previously deleted object, with the incoming one. Errors
            // are logged and do not stop the walk.
            if (sourceMsg.Channel != null)
            {
                try
                {
                    string objId = Convert.ToString(objectId);
                    var objType = o.GetType();
                    IList<Queue> queues;
                    if (o.GetType().Name == "TempData")
                    {
                        var objectIdProp = objType.GetProperties().FirstOrDefault(x => x.Name == "ObjectId");
                        if (objectIdProp != null) objId = objectIdProp.GetValue(o, null).ToString();
                    }
                    queues = MakeQueueRecord(linkingDC, RC.Get<IDataMaterializer>().GetTableNameByEntityType(o.GetType()), null, objId, entityKey.EntityKeyValues.Length > 1 ? Convert.ToString(entityKey.EntityKeyValues[1].Value) : null, sourceMsg.OriginalSource, sourceMsg.Channel.ChannelId, false, compareObjects(prev ?? getPreviouslyDeletedObject(objectId, o.GetType(), cntx), o).ToString());
                    // Queues are added to queueList only when none there already has this key.
                    // With two eligible logins, the first object with id X adds two queues, and a
                    // later object with the same id adds none.
                    if (queues != null && queueList.FirstOrDefault(x => x.cKeyID == objId) == null) queueList.AddRange(queues);
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex, true);
                }
            }
            // Objects whose storage status is Data have their referenced self-tracking objects and
            // TrackableCollection items walked too. Other objects have their collections set to
            // null with tracking switched off, so their children are not walked.
            if (RC.Get<IDataMaterializer>().GetEntityStorageStatus(o.GetType()) == EntityStorageStatusEnum.Data)
            {
                var objectProps = o.GetType().GetProperties().Where(x => x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker")).ToList();
                foreach (var prop in objectProps)
                {
                    var getter = prop.GetGetMethod();
                    var child = getter.Invoke(o, new object[0]);
                    if (child != null) RecursiveAttach(child, cntx, linkingDC, sourceMsg);
                }
                var collectionProps = o.GetType().GetProperties().Where(x => x.PropertyType.Name.StartsWith("TrackableCollection")).ToList();
                foreach (var colProp in collectionProps)
                {
                    var collection = (colProp.GetGetMethod().Invoke(o, new object[0]) as IEnumerable);
                    if (collection != null)
                    {
                        foreach (var item in collection)
                        {
                            if (item != null) RecursiveAttach(item, cntx, linkingDC, sourceMsg);
                        }
                    }
                }
            }
            else
            {
                var collectionProps = o.GetType().GetProperties().Where(x => x.PropertyType.Name.StartsWith("TrackableCollection")).ToList();
                var trackingEnabled = changeTracker.ChangeTrackingEnabled;
                changeTracker.ChangeTrackingEnabled = false;
                foreach (var colProp in collectionProps)
                {
                    var setter = colProp.GetSetMethod();
                    if (setter != null) setter.Invoke(o, new object[] { null });
                }
                changeTracker.ChangeTrackingEnabled = trackingEnabled;
            }
        }

        /// <summary>
        /// Builds a Change element listing the properties whose values differ, keeping each old
        /// value and its type name. Only properties whose type name starts with System are
        /// compared, which covers strings, DateTime and Nullable types, and byte arrays are
        /// skipped. With no old object the element stays empty.
        /// </summary>
        private XElement compareObjects(object oldObject, object newObject)
        {
            var result = new XElement("Change");
            if (oldObject == null)
            {
                return result;
            }
            var props = newObject.GetType().GetProperties().Where(x => x.PropertyType.FullName.StartsWith("System")).ToList();
            Type objType = null;
            if (oldObject != null) objType = oldObject.GetType();
            var objType1 = newObject.GetType();
            try
            {
                foreach (var prop in props)
                    try
                    {
                        var newValue = prop.GetGetMethod().Invoke(newObject, null);
                        Type newObjType = typeof(System.DBNull);
                        if (newValue != null) newObjType = newValue.GetType();
                        object oldValue = null;
                        Type oldObjType = typeof(System.DBNull);
                        if (oldObject != null)
                        {
                            oldValue = objType.GetProperty(prop.Name).GetGetMethod().Invoke(oldObject, null);
                            if (oldValue != null) oldObjType = oldValue.GetType();
                        }
                        if (newObjType != typeof(byte[]))
                        {
                            // Example: old 5 and new 7 in property P give an element P with Type
                            // System.Int32 and content 5. Old null and new 3 give an empty P
                            // element with Type System.DBNull, because a null value maps to DBNull
                            // for the type test. An error on one property is logged and the rest
                            // are still compared.
                            if ((newObjType != oldObjType) || (!object.Equals(oldValue, newValue)))
                            {
                                result.Add(new XElement(prop.Name, new XAttribute("Type", oldObjType.FullName), oldValue));
                            }
                        }
                    }
                    catch (Exception ex) { RC.Get<ILog>().Error(ex, true); }
            }
            catch (Exception ex) { RC.Get<ILog>().Error(ex, true); }
            return result;
        }

        /// <summary>
        /// Finds the object that an arriving one replaces when no current row matches. It searches
        /// deletedObjects by id first. Then, for type names containing _temp, it looks up the real
        /// entity with the same id in the context. Example: type X.C_temp_Fires maps to X.Fires,
        /// looked up in the Fires entity set of the default container.
        /// </summary>
        private object getPreviouslyDeletedObject(object id, Type objType, ObjectContext dataContext)
        {
            var dObject = deletedObjects.FirstOrDefault(x =>
            {
                var oj = GetIdProp(dataContext, x).GetGetMethod().Invoke(x, null);
                return object.Equals(oj, id);
            });
            if (dObject != null) return dObject;
            if (objType.Name.Contains("_temp"))
            {
                var realObjType = objType.Assembly.GetType(objType.FullName.Replace("C_temp_", ""));
                var idProp = GetIdProp(dataContext, realObjType);
                object dbObj;
                if (dataContext.TryGetObjectByKey(new EntityKey(dataContext.DefaultContainerName + "." + realObjType.Name, idProp.Name, id), out dbObj)) return dbObj;
            }
            return null;
        }

        /// <summary>
        /// EntityObject counterpart of the self-tracking walk. It works through ObjectStateManager
        /// states instead of ChangeTracker values and writes no queue records. Only Unchanged or
        /// Detached objects are processed, which also ends the recursion once an object is marked
        /// Added or Modified.
        /// </summary>
        private void RecursiveAttach(EntityObject o, ObjectContext cntx)
        {
            if (o == null || (o.EntityState != EntityState.Unchanged && o.EntityState != EntityState.Detached)) return;
            object prev = GetPreviusObject(o, cntx, materializer.GetTableNameByEntityType(o.GetType()));
            if (prev == null)
            {
                // No stored match: the object is attached and marked Added. An attach failure is
                // logged, and the state change is still attempted.
                try { cntx.Attach(o); }
                catch (Exception ex) { RC.Get<ILog>().Error(ex, true); } //Сказал что ObjectStateManager не может найти объект Переопределился объект при добавлении
                cntx.ObjectStateManager.ChangeObjectState(o, EntityState.Added);
            }
            else
            {
                var pk = GetEntityKey(cntx, prev);
                var newk = o.EntityKey;
                // Same key: the object is attached and marked Modified, and attach errors are
                // ignored.
                if (pk == newk)     //Если Key !=Null, то он правильный, что проверять-то?
                {
                    try { cntx.Attach(o); }
                    catch { }
                    cntx.ObjectStateManager.ChangeObjectState(o, EntityState.Modified);
                }
                else
                {
                    // Match under another unique index: the object takes the stored id and
                    // EntityKey. Each child in its EntityCollections gets that id in the foreign
                    // key from the association's first referential constraint, and its
                    // EntityReference back to this type is pointed at the new key. The object is
                    // then attached as Modified.
                    var idProp = GetIdProp(cntx, o);
                    var objId = idProp.GetGetMethod().Invoke(prev, new object[0]);
                    idProp.GetSetMethod().Invoke(o, new object[] { objId });
                    o.EntityKey = GetEntityKey(cntx, prev);
                    var collectionProps = o.GetType().GetProperties()
                        .Where(x => x.PropertyType.Name.StartsWith("EntityCollection"))
                        .ToList();
                    // refType is EntityReference over the parent's own type, the property type a
                    // child uses to refer back to it.
                    Type refType = typeof(EntityReference<>);
                    refType = refType.MakeGenericType(new Type[] { o.GetType() });
                    foreach (var colProp in collectionProps)
                    {
                        var collection = (colProp.GetGetMethod().Invoke(o, new object[0]) as IEnumerable);
                        if (collection != null)
                        {
                            //entity object type in collection
                            var collElemType = colProp.PropertyType.GetGenericArguments()[0];
                            //association object which represent relation between current type and type of entities in collection
                            var assocType =
                                cntx.MetadataWorkspace.GetItemCollection(System.Data.Metadata.Edm.DataSpace.CSpace)
                                .OfType<AssociationType>()
                                .FirstOrDefault(x =>
                                {
                                    return x.AssociationEndMembers.Any(a => a.Name == o.GetType().Name) && x.AssociationEndMembers.Any(a => a.Name == collElemType.Name);
                                });
                            //find property in entity items of collection, which will reference cuurent object
                            var prop = collElemType.GetProperty(assocType.ReferentialConstraints[0].ToProperties[0].Name);
                            foreach (var item in collection)
                            {
                                var entity = item as EntityObject;
                                //set refernce
                                prop.GetSetMethod().Invoke(item, new object[] { objId });
                                var refProp = entity.GetType().GetProperties().FirstOrDefault(x => x.PropertyType == refType);
                                if (refProp != null)
                                {
                                    var reference = refProp.GetGetMethod().Invoke(entity, new object[0]);
                                    (reference as EntityReference).EntityKey = o.EntityKey;
                                }
                            }
                        }
                    }
                    try { cntx.Attach(o); }
                    catch { }
                    cntx.ObjectStateManager.ChangeObjectState(o, EntityState.Modified);
                }
            }
            //Дергаем у всех объектов свойства которые могут содержать объекты и связываем их. Не хорошо, но пока ничего лучше не приходит на ум
            var entityObjectProps = o.GetType().GetProperties().Where(x => x.PropertyType.BaseType == typeof(EntityObject)).ToList();
            // Every reference whose type derives directly from EntityObject, and every
            // EntityCollection item, is then walked the same way. Deeper subclasses do not pass
            // the BaseType test.
            foreach (var prop in entityObjectProps)
            {
                var getter = prop.GetGetMethod();
                var obj = getter.Invoke(o, new object[0]) as EntityObject;
                if (obj != null) RecursiveAttach(obj, cntx);
            }
            var collectionProps1 = o.GetType().GetProperties()
                        .Where(x => x.PropertyType.Name.StartsWith("EntityCollection"))
                        .ToList();
            foreach (var colProp in collectionProps1)
            {
                var collection = (colProp.GetGetMethod().Invoke(o, new object[0]) as IEnumerable);
                if (collection != null)
                {
                    foreach (var item in collection)
                    {
                        var i = item as EntityObject;
                        if (i != null) RecursiveAttach(i, cntx);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the EntityKey the context would use for entity. The set name comes from the
        /// entity set in the default container whose element type name equals the CLR type name,
        /// and CreateEntityKey reads the key values from the object.
        /// </summary>
        public EntityKey GetEntityKey(ObjectContext context, object entity)
        {
            var currentContainer = context.MetadataWorkspace
                .GetEntityContainer(context.DefaultContainerName, System.Data.Metadata.Edm.DataSpace.CSpace);

            if (currentContainer == null)
                return null;

            var entitySet = currentContainer.BaseEntitySets.Where(item => item.ElementType.Name.Equals(entity.GetType().Name)).FirstOrDefault();

            var sd = context.CreateEntityKey(entitySet.Name, entity);

            return sd;
        }

        /// <summary>
        /// Maps a CLR type to the property that holds the first key member of the conceptual entity
        /// type with the same name. For composite keys only the first member is used, and the
        /// result is null when the CLR type has no property of that name.
        /// </summary>
        private System.Reflection.PropertyInfo GetIdProp(ObjectContext context, Type type)
        {
            var metadata = context.MetadataWorkspace.GetItemCollection(System.Data.Metadata.Edm.DataSpace.CSpace);
            var q = from meta in metadata.OfType<EntityType>()
                    where meta.Name == type.Name
                    select meta;
            var keyMembers = q.FirstOrDefault().KeyMembers;
            return type.GetProperties().FirstOrDefault(x => x.Name == keyMembers[0].Name);
        }

        protected System.Reflection.PropertyInfo GetIdProp(ObjectContext context, object o)
        {
            return GetIdProp(context, o.GetType());
        }

        /// <summary>
        /// Finds the stored counterpart of o. Primary key column names come from the table's
        /// schema, and the catalog query lists the columns of the table's unique indexes in index
        /// and key order. Each index is tried in turn as a lookup, and the first whose values match
        /// a row yields that row's primary key. The object is then loaded through a new context of
        /// the same type; null when no index matches.
        /// </summary>
        protected object GetPreviusObject(object o, ObjectContext cntx, TableName tableName)
        {
            var sqlHelper = RC.Get<ISqlHelper>(YasenContextName);
            using (var t = new DataTable())
            {
                string[] pkNames = null;//primary key
                var dt = sqlHelper.GetSchemaTable((string)tableName);
                pkNames = dt.Rows.Cast<DataRow>().Where(x => Convert.ToBoolean(x["IsKey"])).Select(x => x["ColumnName"].ToString()).ToArray();
                var sql =
                    @"SELECT s2.xtype, syscolumns.name, sysindexkeys.indid, sysobjects.type
	FROM syscolumns
	LEFT JOIN sysobjects ON syscolumns.id = sysobjects.id
	LEFT JOIN sysindexkeys ON syscolumns.id = sysindexkeys.id AND syscolumns.colid = sysindexkeys.colid
	join sysobjects s2 on s2.parent_obj = sysindexkeys.id
				
	left join sysindexes si on si.id = sysobjects.id and si.indid = sysindexkeys.indid
	WHERE sysobjects.id = object_id(@tablename)
	and s2.type = 'K'
	AND sysindexkeys.indid IS NOT NULL
	and INDEXPROPERTY(sysobjects.id, si.name,'IsUnique') = 1
	ORDER BY sysindexkeys.indid, sysindexkeys.keyno";
                using (var cmd = new SqlCommand(sql))
                {
                    cmd.Parameters.AddWithValue("@tableName", tableName.ToString(false));
                    var someTable = sqlHelper.ExecuteTable(cmd);
                    // Rows are grouped into one column array per index id. Example: rows (1,A),
                    // (2,B), (2,C) give [[A],[B,C]], and the last group is added after the loop.
                    int currentIndId = -1;
                    string[] first = null;
                    List<string[]> all = new List<string[]>();
                    List<string> firstC = new List<string>();
                    foreach (DataRow r in someTable.Rows)
                    {
                        if (Convert.ToInt32(r["indid"]) != currentIndId)
                        {
                            if (firstC.Count > 0)
                            {
                                first = firstC.ToArray();
                                all.Add(first);
                                firstC.Clear();
                            }
                            currentIndId = Convert.ToInt32(r["indid"]);
                        }
                        firstC.Add(r["name"].ToString());
                    }
                    if (firstC.Count > 0)
                    {
                        first = firstC.ToArray();
                        all.Add(first);
                    }
                    EntityKey entityKey = GetEntityKey(cntx, o);
                    foreach (var ar in all)
                    {
                        // Each group becomes a select of the primary key columns from the table,
                        // with one parameter per column taken from o's same-named property.
                        // Trimming four characters removes the last "and " but keeps the space
                        // before it: "a=@p0 and b=@p1 and " becomes "a=@p0 and b=@p1 ".
                        var sql2 = string.Format("select {0} from {1} where ", string.Join(",", pkNames), tableName);
                        var sb = new StringBuilder();
                        currentIndId = 0;
                        var props = new List<object>();
                        foreach (var p in ar)
                        {
                            sb.Append(p);
                            sb.Append("=@p" + currentIndId++);
                            sb.Append(" and ");
                            props.Add(o.GetType().GetProperty(p).GetGetMethod().Invoke(o, null));
                        }
                        sb.Length -= 4;
                        sql2 += sb.ToString();
                        var excuteQueryMethod = cntx.GetType().GetMethods().First(x => x.Name == "ExecuteStoreQuery");
                        excuteQueryMethod = excuteQueryMethod.MakeGenericMethod(o.GetType());

                        using (var keyCmd = new SqlCommand(sql2))
                        {
                            for (var i = 0; i < props.Count; i++)
                            {
                                // A null value cannot match with =, so its placeholder is
                                // rewritten as IS NULL. With b null, the clause becomes "a=@p0 and
                                // b IS NULL ".
                                if (props[i] != null)
                                    keyCmd.Parameters.AddWithValue("@p" + i, props[i] ?? DBNull.Value);
                                else
                                    keyCmd.CommandText = keyCmd.CommandText.Replace("=@p" + i, " IS NULL");
                            }
                            object key = null;
                            Dictionary<string, object> vals = null;
                            // A single-value EntityKey reads the key as a scalar. A composite one
                            // reads the first row and maps its columns to pkNames in order. When
                            // no row comes back, the next index is tried.
                            if (entityKey.EntityKeyValues.Length == 1)
                                key = sqlHelper.ExecuteScalar(keyCmd);
                            else
                            {
                                var keysTable = sqlHelper.ExecuteTable(keyCmd);
                                if (keysTable != null && keysTable.Rows.Count > 0)
                                {
                                    vals = new Dictionary<string, object>();
                                    for (int i = 0; i < pkNames.Length; i++)
                                        vals[pkNames[i]] = keysTable.Rows[0][i];
                                }
                            }
                            if (key == null && vals == null) continue;
                            // The object is loaded through a new context of the same type. Its
                            // entity connection string keeps the model metadata but takes the
                            // provider connection from the linking service. The key is rebuilt
                            // from the container and set names with either all primary key values
                            // or the single key name and scalar. Any error is wrapped in
                            // TorsalinException that includes the provider connection string.
                            var sqconnect = new EntityConnectionStringBuilder(cntx.Connection.ConnectionString);
                            try
                            {
                                using (var con = RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetConnection())
                                {

                                    sqconnect.ProviderConnectionString = con.ConnectionString;
                                    using (var c = (ObjectContext)Activator.CreateInstance(cntx.GetType(), sqconnect.ConnectionString))
                                    {
                                        c.MetadataWorkspace.LoadFromAssembly(o.GetType().Assembly);
                                        EntityKey ek;
                                        if (vals != null) ek = new EntityKey(entityKey.EntityContainerName + "." + entityKey.EntitySetName, vals);
                                        else ek = new EntityKey(entityKey.EntityContainerName + "." + entityKey.EntitySetName, entityKey.EntityKeyValues[0].Key, key);
                                        object rez = null;
                                        if (c.TryGetObjectByKey(ek, out rez))
                                        {
                                            return rez;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new TorsalinException(string.Format("Ошибка получения предыдущего объекта. CS={0}", sqconnect.ProviderConnectionString), ex);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies property values from candidate into original. Properties whose type name starts
        /// with Entity are never copied. Key members are copied only with copyKeyProps, and with
        /// copyOnlySingleTypes only types from the core library assembly are copied.
        /// copyScalarPropertiesNames narrows the list by name, and when the two types differ the
        /// setter comes from original's same-named property.
        /// </summary>
        private void CopyTreeProperties(object original, object candidate, ObjectContext cntx, bool copySinlgePropertiesOnly = false, bool copyKeyProps = false, bool copyOnlySingleTypes = false, string[] copyScalarPropertiesNames = null)
        {
            var csdl = cntx.MetadataWorkspace.GetItems(System.Data.Metadata.Edm.DataSpace.CSpace);
            var entType = csdl.FirstOrDefault(x => x.MetadataProperties.Any(y => y.Name == "Name" && y.Value.ToString() == original.GetType().Name));
            var keyMembers = entType.MetadataProperties.FirstOrDefault(x => x.Name == "KeyMembers").Value;

            var rm = keyMembers as ReadOnlyMetadataCollection<EdmMember>;
            var keyPropsNames = rm.Select(x => x.Name).ToList();

            var sinlgleProps = candidate.GetType().GetProperties().Where(x => !x.PropertyType.Name.StartsWith("Entity")).ToList();
            if (copyScalarPropertiesNames != null) sinlgleProps = sinlgleProps.Where(x => copyScalarPropertiesNames.Contains(x.Name)).ToList();
            foreach (var prop in sinlgleProps)
            {
                var originalGet = prop.GetGetMethod();
                if (copyOnlySingleTypes && prop.PropertyType.Assembly!=typeof(System.Int32).Assembly) continue;
                MethodInfo originalDest;
                if (candidate.GetType() != original.GetType())
                {
                    var propOick = original.GetType().GetProperty(prop.Name);
                    if (propOick != null)
                        originalDest = propOick.GetSetMethod();
                    else
                        originalDest = null;
                }
                else
                    originalDest = prop.GetSetMethod();

                if ((copyKeyProps || !keyPropsNames.Contains(prop.Name)) && originalDest != null && originalGet != null)
                {
                    originalDest.Invoke(original, new object[] { originalGet.Invoke(candidate, new object[0]) });
                }
            }
            // Unless only scalars are requested, candidate is attached as Modified and its
            // EntityCollections are matched item by item. An item with no stored counterpart is
            // walked by RecursiveAttach, and the rest of that collection is skipped. A matched
            // item is attached as Modified; when attaching fails, its scalars are copied into the
            // tracked entity with the same key.
            if (!copySinlgePropertiesOnly)
            {
                var entityCollections = candidate.GetType().GetProperties().Where(x => x.PropertyType.Name.StartsWith("EntityCollection")).ToList();
                try
                {
                    cntx.Attach(candidate as EntityObject);
                }
                catch { }
                cntx.ObjectStateManager.ChangeObjectState(candidate, EntityState.Modified);
                foreach (var eCol in entityCollections)
                {
                    var candidateC = (eCol.GetGetMethod().Invoke(candidate, new object[0]) as IEnumerable);
                    var originalC = (eCol.GetGetMethod().Invoke(original, new object[0]) as IEnumerable);
                    if (originalC != null)
                    {
                        foreach (EntityObject ev in candidateC)
                        {
                            var cev = GetPreviusObject(ev, cntx, RC.Get<IDataMaterializer>().GetTableNameByEntityType(ev.GetType()));
                            if (cev == null)
                            {
                                RecursiveAttach(ev, cntx);
                                break;
                            }
                            else
                            {
                                if (ev.EntityState == EntityState.Detached || ev.EntityState == EntityState.Unchanged)
                                {
                                    try
                                    {
                                        cntx.Attach(ev);
                                        cntx.ObjectStateManager.ChangeObjectState(ev, EntityState.Modified);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            cev = cntx.ObjectStateManager.GetObjectStateEntry((ev as EntityObject).EntityKey).Entity as EntityObject;
                                            CopyTreeProperties(cev, ev, cntx, true, false, true,null);
                                        }
                                        catch (Exception ex) { RC.Get<ILog>().Error(ex, true); }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Empty by default. ParseRecievedData passes the received message and allowToMakeTemp
        /// true, while TransferFromTempData passes a null message and false. Replacing o with a
        /// byte array sends ParseRecievedData into the navigation branch.
        /// </summary>
        protected virtual void FixObjectData(ref object o, string tableName, string Id, ObjectContext cntx, TorsalinRawMessage torsalinMsg, bool allowToMakeTemp = true) { }

        /// <summary>
        /// Empty by default. It is called after an UpdateException from SaveChanges in
        /// ParseRecievedData and, for Fires objects, in SaveDataOnly.
        /// </summary>
        protected virtual void AfterSaveErrorFix(ref object o, string tableName, string Id, ObjectContext cntx) { }

        /// <summary>
        /// Copies o into its C_temp_ counterpart type, found by name in the context's assembly,
        /// including key values. tempedObjects maps (type, id) to copies under construction, so a
        /// child that reaches back to o gets the same copy. visitedTypes is copied for each branch
        /// so that references do not lead back to types already on the path.
        /// </summary>
        protected virtual object MakeTempObject(object o, ObjectContext cntx, IList<Type> visitedTypes, string abonentId)
        {
            var idProp = GetIdProp(cntx, o);
            var key = Tuple.Create(o.GetType(), idProp.GetGetMethod().Invoke(o, null));
            try
            {
                if (tempedObjects.ContainsKey(key)) return tempedObjects[key];
                ///Make new object
                var tempType = cntx.GetType().Assembly.GetTypes().FirstOrDefault(x => x.Name == "C_temp_" + o.GetType().Name);
                var res = Activator.CreateInstance(tempType);
                visitedTypes.Add(o.GetType());
                CopyTreeProperties(res, o, cntx, true, true, false,null);
                var newKey = GetIdProp(cntx, res).GetGetMethod().Invoke(res, null);
                // The cache key uses the copied id. When that id equals the original, this key
                // equals key, so the finally block removes the entry once this object's subtree is
                // built and the cache serves only the recursion.
                tempedObjects[Tuple.Create(o.GetType(), newKey)] = res;
                var tempEntiry = res as EntityObject;
                if (tempEntiry != null) tempEntiry.EntityKey = GetEntityKey(cntx, res);

                ///Copy collections
                var collectionsProps = o.GetType().GetProperties().
                           Where(x => x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection")).
                           ToList();
                foreach (var col in collectionsProps)
                {
                    var collection = (col.GetGetMethod().Invoke(o, new object[0]) as IEnumerable);
                    // A collection goes into the copy's property of the same name or, failing
                    // that, the one prefixed C_temp_. Items become temporary copies when their
                    // type's table is listed as a child in C_TempTable; otherwise they are added
                    // unchanged.
                    var resCol = res.GetType().GetProperty(col.Name);       //Может быть отдельное property для коллекций. Туда направить
                    resCol = resCol ?? res.GetType().GetProperty("C_temp_" + col.Name);
                    if (resCol != null)
                    {
                        var list = resCol.GetGetMethod().Invoke(res, new object[0]);
                        var addMethod = list.GetType().GetMethod("Add");
                        if (IsShouldBeTempedTemp(col.PropertyType.GetGenericArguments()[0]))
                        {
                            foreach (var item in collection)
                            {
                                var newItem = MakeTempObject(item, cntx, new List<Type>(visitedTypes), abonentId);
                                addMethod.Invoke(list, new object[] { newItem });
                            }
                        }
                        else
                        {
                            foreach (var item in collection)
                            {
                                addMethod.Invoke(list, new object[] { item });
                            }
                        }
                    }
                }
                ///Copy object props
                var entityObjectProps = o.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList();
                // References are followed only to types not yet on the path. A reference that can
                // be temped fills an empty target with its own copy. One whose value type differs
                // from the copy's property type is set to null with a warning, and OriginalValues
                // are cleared on self-tracking copies. A compatible one keeps its copied value,
                // with its own collections and references nulled while tracking is off.
                foreach (var prop in entityObjectProps)
                {
                    if (!visitedTypes.Contains(prop.PropertyType))
                    {
                        var source = prop.GetGetMethod().Invoke(o, new object[0]);
                        var resProp = res.GetType().GetProperty(prop.Name);
                        resProp = resProp ?? res.GetType().GetProperty("C_temp_" + prop.Name);
                        if (resProp != null)
                        {
                            if (IsShouldBeTempedTemp(prop.PropertyType))
                            {
                                if (resProp != null)
                                    if (source != null && resProp.GetGetMethod().Invoke(res, new object[0]) == null)
                                        resProp.GetSetMethod().Invoke(res, new object[] { MakeTempObject(source, cntx, new List<Type>(visitedTypes), abonentId) });
                            }
                            else
                            {
                                if (source != null && resProp.PropertyType != source.GetType())
                                {
                                    RC.Get<ILog>().Warn(string.Format("MakeTempObject объект {0} получен с ненулевым полем {1}, которое нельзя преобразовать во временный тип. Его значение выставлено в NULL", o, prop.Name), true);
                                    if (resProp != null)
                                    {
                                        resProp.GetSetMethod().Invoke(res, new object[] { null });
                                        if (tempEntiry == null) ((dynamic)res).ChangeTracker.OriginalValues.Clear();
                                    }
                                }
                                else
                                {
                                    if (source != null)
                                    {
                                        ((dynamic)source).ChangeTracker.ChangeTrackingEnabled = false;
                                        var collections = source.GetType().GetProperties().Where(x => x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection")).ToList();
                                        foreach (var col in collections)
                                        {
                                            var setter = col.GetSetMethod();
                                            if (setter != null)
                                                setter.Invoke(source, new object[] { null });
                                        }
                                        var objects = source.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList();
                                        foreach (var obj in objects)
                                        {
                                            var setter = obj.GetSetMethod();
                                            if (setter != null)
                                                setter.Invoke(source, new object[] { null });
                                        }
                                        ((dynamic)source).ChangeTracker.ChangeTrackingEnabled = true;
                                    }
                                }
                            }
                        }
                        else
                        {

                            // A reference with no matching property on the copy is dropped, with a
                            // warning when it holds a value.
                            if (source != null)
                            {
                                RC.Get<ILog>().Warn(string.Format("Не найдено свойство {0} у объекта типа {1}", prop.Name, res.GetType().Name), true);
                            }
                        }
                    }
                }
                return res;
            }
            catch { throw; }
            finally
            {
                if (tempedObjects.ContainsKey(key)) tempedObjects.Remove(key);
            }
        }

        /// <summary>
        /// True when the type's table name appears as a child table in the C_TempTable rows loaded
        /// by ParseRecievedData.
        /// </summary>
        protected bool IsShouldBeTempedTemp(Type t)
        {
            var tableName = RC.Get<IDataMaterializer>().GetTableNameByEntityType(t).ToString();
            var tempTable = tempTableNames.FirstOrDefault(x => x.cChildTableName == tableName);
            return !(tempTable == null);
        }

        /// <summary>
        /// Callers dispose the returned context with using.
        /// </summary>
        private ObjectContext CreateDataContext()
        {
            return RC.Get<IContextDataService>(YasenContextName).EfContextFactory.GetContext();
        }

        protected LinkingEntities CreateContext()
        {
            return RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetContext<LinkingEntities>();
        }

        /// <summary>
        /// Import rule for data from the source abonent: the fields of the table that DataProtect
        /// keeps from being overwritten for the abonent's group and the table's message type; null
        /// when nothing is protected.
        /// </summary>
        private Priravo.Server.Model.DumpRule GetDataImportRule(LinkingEntities linkingDC, TableName tableName, string keyId, int sourceAbonent)
        {
            // Abonents are matched by their number padded to five digits, so 42 becomes 00042. The
            // method returns null for an unknown abonent, one without a group, a table with no
            // message type, or no protected fields. Otherwise the rule holds one StringCollection
            // of field names under the table name.
            var source = sourceAbonent.ToString("00000");
            var abonent = linkingDC.Abonent.FirstOrDefault(x => x.cVip == source);
            var msgType = linkingDC.MessageType.FirstOrDefault(x => x.cTable == tableName.Name);
            if (abonent == null || !abonent.nGroupID.HasValue || msgType == null) return null;
            var group = abonent.nGroupID.Value;
            var fields = linkingDC.DataProtect.Where(x => x.nAbonentGroup == group && x.nMessageType == msgType.id).Select(x => x.cFieldName).ToArray();
            if (fields.Length == 0) return null;
            var rule = new Priravo.Server.Model.DumpRule();
            rule.ProtectedFields[tableName.Name] = new System.Collections.Specialized.StringCollection();
            rule.ProtectedFields[tableName.Name].AddRange(fields);
            return rule;
        }

        /// <summary>
        /// Creates or refreshes one incoming queue record per eligible login and returns them,
        /// without calling SaveChanges. The message type is found by table name, or by vipCode when
        /// one is given, and without a message type no record is made. Errors are logged and give
        /// null, as in the case with no logins.
        /// </summary>
        private IList<Queue> MakeQueueRecord(LinkingEntities linkingDC, TableName tableName, short? vipCode, string cKey, string KeyId2, int sourceAbonent, int channelId, bool isRefreshingOld, string changedFields = null)
        {
            var uiDataWorker = RC.Get<Yasen.Server.Linking.Interfaces.IUIDataMessageWorker>();
            try
            {
                MessageType msgType;
                if (!vipCode.HasValue)
                {
                    msgType = linkingDC.MessageType.FirstOrDefault(x => x.cTable == tableName.Name);
                }
                else msgType = linkingDC.MessageType.FirstOrDefault(x => x.nVipType == (int?)vipCode.Value);
                if (msgType == null) return null;
                var source = sourceAbonent.ToString("00000");
                Abonent abonent = linkingDC.Abonent.FirstOrDefault(x => x.cVip == source);
                // Eligible logins have both an abonent and a user id, are linked to some abonent
                // whose number shares the sender's first two digits, and last logged in under 180
                // days ago. That age test runs in memory after the query. Example: sender 1234
                // pads to 01234, so logins linked to any abonent starting with 01 qualify.
                var firstTwo = sourceAbonent.ToString("00000").Substring(0, 2);
                List<ServerLogin> abonents = linkingDC.ServerLogin.Include("ServerLoginAbonent.Abonent")
                                .Where(x => x.cAbonentID != null && x.cUserID != null && x.ServerLoginAbonent.Any(y => y.Abonent.cVip.Substring(0, 2) == firstTwo))
                                .ToList().Where(x => DateTime.Now.Subtract(x.dLastLogin).TotalDays < 180)
                                .ToList();
                if (abonents.Count > 0)
                {
                    var res = new List<Queue>();
                    foreach (var login in abonents)
                    {
                        // A login not yet linked to the sender gets a link with the next sort
                        // order: one past its largest, or 1 when it has none.
                        if (login.ServerLoginAbonent.FirstOrDefault(x => int.Parse(x.Abonent.cVip) == sourceAbonent) == null)
                        {
                            login.ServerLoginAbonent.Add(new ServerLoginAbonent
                            {
                                Abonent = abonent,
                                cServerLoginID = login.id,
                                idAbonent = abonent.id,
                                lState = true,
                                nSortOrder = Convert.ToByte(login.ServerLoginAbonent.Count > 0 ? login.ServerLoginAbonent.Max(x => x.nSortOrder) + 1 : 1),
                                ServerLogin = login,
                            });
                        }
                        // A queue is reused when it matches sender, key, second key (both null
                        // counts as a match), message type and login.
                        var queue = linkingDC.Queue.Include("QueueChannel").Include("ServerLogin").Include("MessageType").FirstOrDefault(x => x.cAbonent == source && x.bIncoming && x.cKeyID == cKey && (KeyId2 == null ? x.KeyId2 == null : x.KeyId2 == KeyId2) && x.nMessageType == (int)msgType.id && x.cServerLogin == login.id);
                        byte tryNumber = 0;
                        if (queue == null)
                        {
                            // Only the bkpoflight, gpsevent, gpspoint and _unstructureddata tables
                            // record the sender as cSourceAbonent.
                            var makeSourceAbonent = msgType.cTable.ToLower().Equals("bkpoflight") || msgType.cTable.ToLower().Equals("gpsevent") || msgType.cTable.ToLower().Equals("gpspoint") || msgType.cTable.ToLower().Equals("_unstructureddata");
                            queue = new Queue
                            {
                                bIncoming = true,
                                cAbonent = source,
                                cKeyID = cKey,
                                KeyId2 = KeyId2,
                                dDateAdd = DateTime.Now,
                                id = cGuid.Guid(),
                                MessageType = msgType,
                                ServerLogin = login,
                                cSourceAbonent = (makeSourceAbonent) ? source : null,
                            };
                            linkingDC.Queue.AddObject(queue);
                        }
                        else
                        {
                            // A reused queue gets the current time, keeps its highest try number
                            // and loses all its channels, so it ends up holding only the channel
                            // added below.
                            queue.dDateAdd = DateTime.Now;
                            tryNumber = queue.QueueChannel.Max(x => x.nTryNumber);
                            for (int i = 0; i < queue.QueueChannel.Count;i++ )
                            {
                                var quch = queue.QueueChannel[i];
                                linkingDC.QueueChannel.DeleteObject(quch);
                                if (queue.QueueChannel.Contains(quch)) queue.QueueChannel.Remove(quch);
                                i--;
                            }
                        }
                        // Try numbers count upward and stop at 255 so they fit the byte. A new
                        // queue starts at 1, and a queue whose channels reached 3 gets 4.
                        if (tryNumber < 255) tryNumber++;
                        // ChangedFields holds the compareObjects XML when the caller passed it,
                        // and null otherwise.
                        queue.QueueChannel.Add(new QueueChannel
                        {
                            id = cGuid.Guid(),
                            nChannelSubID = (byte)channelId,
                            dDate = DateTime.Now,
                            nStatus = 1,
                            nTryNumber = tryNumber,
                            ChangedFields = changedFields,
                        });
                        res.Add(queue);
                    }
                    return res;
                }
                else
                {
                    RC.Get<ILog>().Warn("MakeQueueRecord. Получено сообщение для текущего узла, однако оно никому не показано. Источник не найден среди ServerLoginAbonent", true);
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
            return null;
        }

        /// <summary>
        /// Метод для переноски объектов из слоя ФЗС в их собственные таблицы. Т.е. Это базоывй проект не умеет. Плюс, для нормальной обработки, нужно реализовать протоколы
        /// </summary>
        public void SaveDataOnly(object data)
        {
            // Attaches and saves data outside the message flow, using a message that carries only
            // the object. On OptimisticConcurrencyException, the store wins for deleted or
            // modified entries, added entries are detached, and all changes are accepted so the
            // context holds no pending work. An UpdateException reaches AfterSaveErrorFix only for
            // Fires objects and is otherwise swallowed.
            using (var cntx = CreateDataContext())
            using (var ldc = CreateContext())
            {
                bool isUpdate;
                internalAttach(cntx, ldc, new TorsalinRawMessage() { DataObject = data }, data, out isUpdate);

                try
                {
                    cntx.SaveChanges();
                }
                catch (System.Data.OptimisticConcurrencyException)   //Если объекта нет в базе, то SaveChanges выкинет OptimisticConccurencyException. Поэтому нужно, начисто обновить вссе объекты-родители
                {
                    if (cntx.ObjectStateManager.GetObjectStateEntry(data).State == EntityState.Deleted ||
                        cntx.ObjectStateManager.GetObjectStateEntry(data).State == EntityState.Modified)
                        cntx.Refresh(RefreshMode.StoreWins, data);
                    else if (cntx.ObjectStateManager.GetObjectStateEntry(data).State == EntityState.Added)
                        cntx.Detach(data);
                    cntx.AcceptAllChanges();
                }
                catch (System.Data.UpdateException)
                {
                    Data.Galretia.Model.Old.Fires f = data as Data.Galretia.Model.Old.Fires;
                    if (f != null)
                    {
                        AfterSaveErrorFix(ref data, "fires", f.id, cntx);   //Проверить, вдруг объект такой уже есть. Возможно такое, что при пересылке таблицы они иногда пересылаются не в правильном порядке, благодаря большому объему данных
                    }
                }
            }
        }
        /// <summary>
        /// Переносит данные из TempData в YASEN
        /// </summary>
        public virtual void TransferFromTempData(object data)
        {
            // This context only supplies the id and the table name for FixObjectData, which runs
            // with a null message and temporary copies disallowed. SaveDataOnly then opens its own
            // contexts to save.
            using (var cntx = CreateDataContext())
            {
                var idProp = GetIdProp(cntx, data);
                string id = idProp.GetGetMethod().Invoke(data, new object[0]).ToString();
                string tableName = (string)RC.Get<IDataMaterializer>().GetTableNameByEntityType(data.GetType());
                FixObjectData(ref data, tableName, id, cntx, null, false);
                SaveDataOnly(data);
            }
        }
    }
}
