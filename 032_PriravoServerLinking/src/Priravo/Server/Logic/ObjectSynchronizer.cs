/*
 * Copies one reference table of entity type T from a source repository into a target repository.
 * The same query expression runs against both sides. Each incoming record is matched against
 * target rows by a caller-supplied comparer, given a usable primary key, and marked Added or
 * Modified. Its reference fields are then rewritten from remote ids to local ids before it is
 * saved. The remote-to-local id map (idCache) lives for the lifetime of the instance and is keyed
 * by short type name. Tables that others refer to must therefore be synchronized earlier through
 * the same instance for those references to resolve. Errors accumulate per object name, and
 * HasError and GetErrorText read them; progress goes to SendProgress as 0, 20, 20–40 while
 * processing, then 40–100 while saving.
 */
using System;
using System.Data.Objects;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using Torsalin.Snap;
using Torsalin.Exceptions;

namespace Priravo.Server.Logic
{
    /// <summary>
    /// 
    /// Синхронизация объекта справочника
    /// 
    /// </summary>
    public class ObjectSynchronizer
    {
        /// <summary>
        /// Supplies both the source and target data for the query expressions, and performs each
        /// Save.
        /// </summary>
        private IObjectSynchronizerDataProvider dataProvider;

        /// <summary>
        /// Логгер
        /// </summary>
        private Logger log;

        /// <summary>
        /// Делегат для отправки сообщения клиенту
        /// </summary>
        public Action<string, bool> SendMessage = null;

        /// <summary>
        /// Делегат для отправки прогресса клиенту
        /// </summary>
        public Action<int> SendProgress = null;

        /// <summary>
        /// Делегат для получения первичного ключа объекта
        /// </summary>
        public Func<object, PropertyInfo> GetPrimaryKeyMethod = null;

        /// <summary>
        /// Признак наличия ошибок при синхронизации
        /// </summary>
        public bool HasError
        {
            get
            {
                // True once any object name has at least one message; nothing in this class
                // removes entries, so errors from every SyncDictionary call on this instance add
                // up here.
                return errors.Any();
            }
        }

        /// <summary>
        /// Ошибки при синхронизации
        /// </summary>
        private Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Кэширование id объектов {имяТаблицы, {внешнийId, локальныйId}}
        /// </summary>
        private readonly Dictionary<string, Dictionary<object, object>> idCache = new Dictionary<string, Dictionary<object, object>>();

        /// <summary>
        /// 
        /// Конструктор
        /// 
        /// </summary>
        /// <param name="dataProvider">Объект взаимодействия с данными</param>
        /// <param name="log">Логгер</param>
        public ObjectSynchronizer (IObjectSynchronizerDataProvider dataProvider, Logger log)
        {
            // Both references are stored as given. GetPrimaryKeyMethod must still be assigned
            // before SyncDictionary, or every sync ends in the "primary key not found" error.
            this.dataProvider = dataProvider;
            this.log = log;
        }

        /// <summary>
        /// 
        /// Синхронизация объекта справочника
        /// 
        /// </summary>
        /// <param name="getDataQuery">Запрос на получение данных</param>
        /// <param name="comparer">Компаратор для сравнения объектов</param>
        /// <param name="dependencyFields">Поля объекта, где хранятся id зависимых объектов</param>
        /// <param name="objectName">Название объекта справочника для сообщений</param>
        /// <param name="actionForExcess">Действия для лишних объектов</param>
        public void SyncDictionary<T> (
            Expression<Func<ObjectQuery<T>, IQueryable<T>>> getDataQuery,
            Func<T, T, bool> comparer,
            string[,] dependencyFields,
            string objectName,
            Action<IList<T>, IList<T>, Func<T, T, bool>> actionForExcess = null)
            where T : class, IObjectWithChangeTracker
        {
            // This outer catch turns any failure outside the per-item handlers into one logged
            // error under objectName, so the method never throws to its caller.
            try
            {
                SendToClientMessage(string.Format("{0}: загрузка...", objectName), false);
                SendToClientProgress(0);

                // The whole source set is loaded into memory. When it is empty the method returns
                // at once: no idCache entry is created for T, no summary is logged, and
                // actionForExcess is not called.
                List<T> downloadedList = dataProvider.GetDataFromSourceRepository<T>(getDataQuery).ToList();
                if (downloadedList.Count == 0)
                    return;

                // The same query is run on the target; this list is the pool the comparer searches
                // and is later passed to actionForExcess.
                IList<T> existsList = dataProvider.GetDataFromTargetRepository<T>(getDataQuery);

                // The key property is resolved once from the first downloaded item and then reused
                // for every item of the list.
                PropertyInfo primaryKeyProp = GetPrimaryKey(downloadedList.FirstOrDefault());
                if (primaryKeyProp == null)
                    throw new TorsalinException(String.Format("Не найден первичный ключ у объекта {0}", typeof(T).Name));

                SendToClientMessage(string.Format("{0}: обработка...", objectName), false);
                SendToClientProgress(20);

                List<T> readyForSaveList = new List<T>();
                List<T> dependencyList = new List<T>(); // Новые записи, для которых нужно обработать зависимости
                // Each item adds delta exactly once, in either the first or the deferred pass, so
                // 10 items give 2.0 each and move progress from 20 to 40; items that throw add
                // nothing.
                double delta = 20.0 / downloadedList.Count;
                double progress = 20.0;

                foreach (T downloadedItem in downloadedList)
                {
                    try
                    {
                        // The key is read before any rekeying, so idCache is keyed by the id the
                        // source uses and other tables can look it up by their stored references.
                        object remoteEntityId = primaryKeyProp.GetValue(downloadedItem, null);
                        //Ищем объект со всеми совпадающими свойствами
                        T existsItem = existsList.FirstOrDefault(x => comparer(x, downloadedItem));
                        // No target row matches every compared property, so the item will be
                        // inserted.
                        if (existsItem == null)
                        {
                            //Если объект не найден, ищем его по внешнему первичному ключу
                            Expression<Func<ObjectQuery<T>, IQueryable<T>>> getSelectByPrimaryKeyQuery = GetSelectByPrimaryKeyQuery(primaryKeyProp, downloadedItem);
                            // Checks whether the target already holds a different row under the
                            // same key value. If it does, the incoming item gets a fresh key so
                            // that its insert does not collide with that row.
                            IList<T> existsList2 = dataProvider.GetDataFromTargetRepository<T>(getSelectByPrimaryKeyQuery) ?? new List<T>();
                            T existsItem2 = existsList2.FirstOrDefault();
                            if (existsItem2 != null)
                            {
                                //Если объект найден по внешнему первичному ключу, то этот ключ "заменяем" на новый
                                object newPrimaryKeyId = GetNewPkId(primaryKeyProp);
                                // GetNewPkId only produces keys for string and Guid properties. An
                                // integer key that collides therefore ends here, and the item is
                                // logged and skipped through the TorsalinException handler.
                                if (newPrimaryKeyId == null)
                                    throw new TorsalinException("Не удалось сгенерить новый id");

                                //Для того, чтобы не сбилось состояние объекта, сбрасываем ChangeTracker и устанавливаем значение PK
                                downloadedItem.StopTracking();
                                primaryKeyProp.SetValue(downloadedItem, newPrimaryKeyId, null);
                                downloadedItem.StartTracking();
                            }
                            //Помечаем как добавляемый
                            downloadedItem.ChangeTracker.State = ObjectState.Added;
                        }
                        else
                        {
                            object existsItemId = primaryKeyProp.GetValue(existsItem, null);
                            // The matched target row keeps its own key; copying it into the
                            // incoming item makes the Modified save update that row rather than
                            // the source's id. Example: remote id 5 matching local row 12 is saved
                            // as 12.
                            if (!remoteEntityId.Equals(existsItemId))
                            {
                                //Все совпадает, но id различны - обновляем его в присланном объекте
                                downloadedItem.StopTracking();
                                primaryKeyProp.SetValue(downloadedItem, existsItemId, null);
                                downloadedItem.StartTracking();
                            }
                            //Помечаем как обновляемый
                            downloadedItem.ChangeTracker.State = ObjectState.Modified;
                        }

                        //Сопоставление id
                        AddEntityIdInCache(remoteEntityId, downloadedItem, primaryKeyProp);

                        // By this point the item's id mapping is already in idCache. The original
                        // reference values are captured first because SetRelatedFieldsValues
                        // overwrites them with local ids. Restoring them lets the deferred pass
                        // look them up again by remote id.
                        object[] sourceRelatedValues = GetRelatedFieldsSourceValues(downloadedItem, dependencyFields);
                        // True only when the referenced type is cached but a particular remote id
                        // is not yet. That is the case for a T row that references a later T row,
                        // which the second pass can then resolve.
                        bool hasNotFoundRelatedFields = SetRelatedFieldsValues(downloadedItem, dependencyFields);

                        //Если есть не найденные зависимости, то сохранить объект позже
                        if (hasNotFoundRelatedFields)
                        {
                            RestoreRelatedFieldsSourceValues(downloadedItem, dependencyFields, sourceRelatedValues);
                            dependencyList.Add(downloadedItem);
                            // Deferred items skip the progress step here; the second pass adds
                            // their share.
                            continue;
                        }

                        progress += delta;
                        SendToClientProgress((int)progress);

                        readyForSaveList.Add(downloadedItem);
                    }
                    catch (UIException ex)
                    {
                        // UIException carries a user-facing UIMessage, which goes into the error
                        // list, while the technical message goes to the log; the item is dropped
                        // and is not saved.
                        log.Error(String.Format("Ошибка обработки объекта {0}. {1}", objectName, ex.Message));
                        AddError(String.Format("{0}. Не все записи были обработаны. См. лог", ex.UIMessage), objectName);
                        continue;
                    }
                    catch (TorsalinException exi)
                    {
                        // AddError ignores a text already recorded for this objectName, so many
                        // failing items leave one message.
                        log.Error(String.Format("Ошибка обработки объекта {0}. {1}", objectName, exi.Message));
                        AddError("Не все записи были обработаны. См. лог", objectName);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // Unexpected exceptions are logged with their stack, and processing
                        // continues with the next item.
                        log.Error(String.Format("Ошибка обработки объекта {0}", objectName), ex);
                        AddError("Ошибка обработки. См. лог", objectName);
                        continue;
                    }
                }

                //Обработка зависимостей новых записей
                foreach (T downloadedItem in dependencyList)
                {
                    // Every first-pass item has now put its id into idCache. A reference that
                    // still fails is reported, but the item is saved anyway: resolved fields hold
                    // local ids and unresolved ones keep their remote values.
                    bool hasNotFoundRelatedFields = SetRelatedFieldsValues(downloadedItem, dependencyFields);

                    if (hasNotFoundRelatedFields)
                    {
                        AddError("Не найдены некоторые связи с другими объектами (в рамках указанного года)", objectName);
                        log.Error(String.Format("Для справочника {0} не найдены некоторые связи", objectName));
                    }

                    progress += delta;
                    SendToClientProgress((int)progress);

                    readyForSaveList.Add(downloadedItem);
                }

                SendToClientMessage(string.Format("{0}: сохранение...", objectName), false);

                // The save phase spans 40 to 100 but divides by the downloaded count. With 8 of 10
                // items ready, each step is 6 and the bar stops at 88.
                delta = 60.0 / downloadedList.Count;
                progress = 40.0;

                int addCount = 0;
                int updateCount = 0;
                int errorCount = 0;

                foreach (T readyForSaveItem in readyForSaveList)
                {
                    try
                    {
                        // Only Added or Modified items are saved; any other state is skipped
                        // without a progress step.
                        if (readyForSaveItem.ChangeTracker.State != ObjectState.Added && readyForSaveItem.ChangeTracker.State != ObjectState.Modified)
                            continue;

                        // Each item is saved separately, so one failure does not stop the others.
                        dataProvider.Save(readyForSaveItem);

                        // The Added/Modified count uses the state as it reads after Save returns.
                        if (readyForSaveItem.ChangeTracker.State == ObjectState.Added)
                            addCount++;  
                        else
                            updateCount++;
                    }
                    catch (Exception ex)
                    {
                        // Save failures are only counted here; a single aggregated message is
                        // added to errors after the loop.
                        log.Error("Ошибка сохранения", ex);
                        errorCount++;
                    }

                    progress += delta;
                    SendToClientProgress((int)progress);
                }

                //Обработка лишних записей
                try
                {
                    // The callback gets the processed list, the target rows read at the start, and
                    // the comparer. Its failure is recorded without undoing saves already made.
                    if (actionForExcess != null)
                        actionForExcess(readyForSaveList, existsList, comparer);
                }
                catch (Exception ex)
                {
                    log.Error(String.Format("Ошибка синхронизации объекта {0} - неудачная обработка лишних записей.", objectName), ex);
                    AddError("Ошибка обработки. См. лог", objectName);
                }

                if (errorCount > 0)
                    AddError("Не все записи были обработаны. См. лог", objectName);

                // Example summary: 10 received, 6 added, 3 updated, 1 failed, with the error part
                // appended. Items dropped during processing appear in no count, so the parts can
                // sum to less than the total.
                string addUpdateDeleteErrors = errorCount > 0 ? string.Format(", ошибки при сохранении - {0}", errorCount) : String.Empty;
                string logText = string.Format("принято - {0} (добавлено - {1}, обновлено - {2}{3})", downloadedList.Count, addCount, updateCount, addUpdateDeleteErrors);

                this.log.Info(objectName + ": " + logText);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Ошибка синхронизации объекта {0}", objectName), ex);
                AddError("Ошибка обработки. См. лог", objectName);
            }
        }

        /// <summary>
        /// 
        /// Получение строки с ошибками
        /// 
        /// </summary>
        public string GetErrorText()
        {
            // With no errors only the header is returned. Each object name then gets one "name -
            // messages" line, and the first follows the header on the same line.
            var result = new System.Text.StringBuilder("Синхронизация завершена с ошибками: ");
            foreach(KeyValuePair<string, List<string>> pair in errors)
            {
                var messages = new System.Text.StringBuilder();
                foreach(string str in pair.Value)
                {
                    messages.Append(str);
                    // The condition holds for every message inside the loop, so a separator
                    // follows each one; the trim below removes the trailing one.
                    if (pair.Value.Count > 0)
                        messages.Append(", ");
                }
                result.AppendLine(string.Format("{0} - {1}", pair.Key, messages.ToString().TrimEnd(new char[] { ' ', ',' })));
            }
            return result.ToString();
        }

        /// <summary>
        /// Сгенерить новый идентификатор для объекта
        /// </summary>
        private object GetNewPkId (PropertyInfo primaryKeyProperty)
        {
            // Only string and Guid keys can be replaced; string keys take their value from the
            // library's generator, and any other key type yields null.
            if (primaryKeyProperty.PropertyType == typeof(string))
            {
                return Torsalin.Common.Data.cGuid.Guid();
            }
            else if (primaryKeyProperty.PropertyType == typeof(Guid))
            {
                return Guid.NewGuid();
            }
            else
                return null;
        }

        /// <summary>
        /// Отправка сообщения клиенту
        /// </summary>
        private void SendToClientMessage(string message, bool isCritical)
        {
            // Without a subscriber, messages are silently dropped.
            if (SendMessage != null)
                SendMessage(message, isCritical);
        }

        /// <summary>
        /// Отправка прогресса клиенту
        /// </summary>
        private void SendToClientProgress(int progress)
        {
            // Without a subscriber, progress updates are silently dropped.
            if (SendProgress != null)
                SendProgress(progress);
        }

        /// <summary>
        /// Вызов делегата для получения первичного ключа объекта
        /// </summary>
        private PropertyInfo GetPrimaryKey(object obj)
        {
            // Receives the item instance, so the callback may inspect its runtime type.
            if (GetPrimaryKeyMethod != null)   
                return GetPrimaryKeyMethod(obj);

            return null;
        }

        /// <summary>
        /// 
        /// Получить PropertyInfo по имени свойства объекта
        /// 
        /// </summary>
        private PropertyInfo GetPropertyInfoByName(object obj, string propertyName)
        {
            // Exact, case-sensitive match on public properties; null when none matches. Every
            // field name in dependencyFields must therefore be a public property of T, because
            // callers use the result directly.
            return obj.GetType().GetProperties().FirstOrDefault(x => x.Name == propertyName);
        }

        /// <summary>
        /// Получить исходные значения связанных полей объекта
        /// </summary>
        private object[] GetRelatedFieldsSourceValues<T>(T obj, string[,] dependencyFields)
        {
            if (dependencyFields == null)
                return null;

            // dependencyFields has one row per reference: column 0 is the referenced type name and
            // column 1 is the id field on T. A 2×2 array yields two values.
            object[] values = new object[dependencyFields.GetUpperBound(0) + 1];
            for (int i = 0; i < values.Length; i++)
                values[i] = GetPropertyInfoByName(obj, dependencyFields[i, 1]).GetValue(obj, null);
            return values;
        }

        /// <summary>
        /// Восстановить исходные значения связанных полей объекта
        /// </summary>
        private void RestoreRelatedFieldsSourceValues<T>(T obj, string[,] dependencyFields, object[] values)
        {
            if (dependencyFields == null || values == null)
                return;

            // Writes back in the same row order used when the values were captured.
            for (int i = 0; i < values.Length; i++)
                GetPropertyInfoByName(obj, dependencyFields[i, 1]).SetValue(obj, values[i], null);
        }

        /// <summary>
        /// 
        /// Добавить внешний и локальный id в кэш
        /// 
        /// </summary>
        /// <param name="remoteEntityId">Внешний id</param>
        /// <param name="localEntity">Объект из локальной БД</param>
        /// <param name="primaryKeyPropertyInfo">Первичный ключ</param>
        private void AddEntityIdInCache<T>(dynamic remoteEntityId, T localEntity, PropertyInfo primaryKeyPropertyInfo)
        {
            // Read after any rekeying, so the cache maps the source id to the key the item will
            // actually be saved with.
            object localEntityId = primaryKeyPropertyInfo.GetValue(localEntity, null);

            string localEntityName = typeof(T).Name;

            // The short type name used here is what column 0 of dependencyFields must contain for
            // other tables to find these ids.
            if (!idCache.ContainsKey(localEntityName))
                idCache.Add(localEntityName, new Dictionary<object, object>());

            // A repeated remote id keeps its first mapping and is only logged, not added to the
            // error list.
            if (idCache[localEntityName].ContainsKey(remoteEntityId))
                log.Error(String.Format("Попытка добавить повторяющийся идентификатор объекта. Тип объекта: {0}. RemoteId: {1}", localEntityName, remoteEntityId));
            else
                idCache[localEntityName].Add(remoteEntityId, localEntityId);
        }

        /// <summary>
        /// 
        /// Получить локальный id объекта по внешнему id
        /// 
        /// </summary>
        /// <param name="entityName">Имя объекта</param>
        /// <param name="remoteEntityId">Внешний id</param>
        /// <returns>Локальный id объекта</returns>
        public dynamic GetLocalIdForEntity(string entityName, dynamic remoteEntityId)
        {
            // A blank name is rejected. A null remote id is returned as null, so empty references
            // pass through.
            if (string.IsNullOrWhiteSpace(entityName))
                throw new ArgumentNullException("entityName");

            if (remoteEntityId == null)
                return null;

            // A missing type or id raises UIException, with a user message plus a technical one
            // naming the entity and id.
            if (idCache.ContainsKey(entityName) && idCache[entityName].ContainsKey(remoteEntityId))
                return idCache[entityName][remoteEntityId];

            throw new UIException(typeof(UIException), "Не найдены некоторые связи с другими объектами (в рамках указанного года, признака активности, ...)",
                string.Format("Ошибка поиска локального id в кэше для сущности {0}. Удаленный id: {1}", entityName, remoteEntityId));
        }

        /// <summary>
        /// 
        /// Получить список внешних id по имени объекта
        /// 
        /// </summary>
        /// <param name="entityName">Имя объекта</param>
        /// <returns>Список id</returns>
        public List<object> GetRemoteIdsForEntity(string entityName)
        {
            // Returns a copy of the remote ids cached for that type name.
            if (string.IsNullOrWhiteSpace(entityName))
                throw new ArgumentNullException("entityName");

            if (idCache.ContainsKey(entityName))
            {
                return idCache[entityName].Keys.ToList();
            }

            // Also thrown when that table was synchronized with an empty source, because the early
            // return creates no cache entry.
            throw new TorsalinException(String.Format("Ошибка поиска списка внешних id в кэше для сущности {0}", entityName));
        }


        /// <summary>
        /// 
        /// Установка значений связанных полей объекта
        /// 
        /// </summary>
        /// <param name="obj">Сохраняемый объект</param>
        /// <param name="dependencyFields">Массив названий зависимых полей</param>
        /// <returns>Признак, что остались не найденные зависимости</returns>
        private bool SetRelatedFieldsValues<T>(T obj, string[,] dependencyFields)
        {
            bool hasNotFoundRelatedFields = false;

            if (dependencyFields != null)
            {
                for (int i = 0; i <= dependencyFields.GetUpperBound(0); i++)
                {
                    string entityName = dependencyFields[i, 0];
                    string remoteIdFieldName = dependencyFields[i, 1];
                    dynamic remoteEntityId;

                    PropertyInfo remoteIdFieldPropertyInfo = GetPropertyInfoByName(obj, remoteIdFieldName);
                    // The current value is the source's id for the referenced row.
                    remoteEntityId = remoteIdFieldPropertyInfo.GetValue(obj, null);

                    // A null reference needs no mapping and is left as it is.
                    if (remoteEntityId == null)
                        continue;

                    // Finds properties whose type name equals the referenced type name, excluding
                    // change trackers and System types. These are the object references that sit
                    // next to the id field.
                    List<PropertyInfo> complexPropsInfo = obj.GetType().GetProperties().Where(w =>
                        w.PropertyType.BaseType != null
                        && !w.PropertyType.BaseType.IsValueType
                        && !w.PropertyType.BaseType.IsGenericType
                        && !w.PropertyType.Name.Equals("ObjectChangeTracker")
                        && w.PropertyType.Name.Equals(entityName)
                        && w.PropertyType.Namespace != "System"
                        ).ToList();

                    foreach (var pin in complexPropsInfo)
                    {
                        // These object references are set to null for every non-null reference,
                        // found or not. The id field then carries the link on its own.
                        obj.GetType().GetProperties().First(f => f.Name.Equals(pin.Name)).SetValue(obj, null, null);
                    }

                    // If the referenced type has no cache entry at all, the field keeps its remote
                    // value and is not flagged. Example: with cache Region {5→12}, RegionId 5
                    // becomes 12, while 7 stays 7 and sets the flag.
                    if (idCache.ContainsKey(entityName))
                    {
                        if (idCache[entityName].ContainsKey(remoteEntityId))
                        {
                            remoteIdFieldPropertyInfo.SetValue(obj, idCache[entityName][remoteEntityId], null);
                        }
                        else
                        {
                            hasNotFoundRelatedFields = true;
                        }
                    }
                }
            }

            return hasNotFoundRelatedFields;
        }

        /// <summary>
        /// Добавить ошибку для объекта
        /// </summary>
        /// <param name="errorText">Текст ошибки</param>
        /// <param name="objectName">Имя объекта</param>
        public void AddError(string errorText, string objectName)
        {
            // Errors are grouped by object name, and identical texts are stored once per name.
            if (!errors.ContainsKey(objectName))
                errors.Add(objectName, new List<string>());

            if (!errors[objectName].Contains(errorText))
                errors[objectName].Add(errorText);
        }

        /// <summary>
        /// Получить запрос выборки объекта по первичному ключу
        /// </summary>
        private Expression<Func<ObjectQuery<T>, IQueryable<T>>> GetSelectByPrimaryKeyQuery<T>(PropertyInfo primaryKeyProp, T downloadedItem)
        {
            // Builds z => Queryable.Where(z, x => value == x.Key), in the same expression shape as
            // getDataQuery, so the data provider can run it against the target.
            var x = Expression.Parameter(typeof(T), "x");
            var primaryKeyValue = primaryKeyProp.GetValue(downloadedItem, null);
            var primaryKeyPropName = primaryKeyProp.Name;

            var objectQueryType = typeof(ObjectQuery<>);
            objectQueryType = objectQueryType.MakeGenericType(typeof(T));
            var y = Expression.Parameter(objectQueryType, "z");

            // Takes the first Where method after ordering by parameter count, then closes it over
            // T.
            var method = typeof(Queryable).GetMethods().Where(m => m.Name == "Where").OrderBy(m => m.GetParameters().Length).First();
            method = method.MakeGenericMethod(typeof(T));

            var mExpression = Expression.Call(
                null,
                method,
                y,
                Expression.Lambda(Expression.Equal(Expression.Constant(primaryKeyValue), Expression.Property(x, primaryKeyPropName)), x)
            );

            // The lambda's parameter is ObjectQuery<T> and its body returns IQueryable<T>, which
            // gives it the delegate type that the cast names.
            return Expression.Lambda(
                mExpression,
                y) as Expression<Func<ObjectQuery<T>, IQueryable<T>>>;
        }
    }
}
