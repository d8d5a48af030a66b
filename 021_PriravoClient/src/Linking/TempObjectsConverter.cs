/*
 * Converts Entity Framework entity graphs between regular entity classes and their "C_temp_"-named
 * counterparts by reflection. MakeTempObject and UnMakeTempObject each create the counterpart type
 * found in the context's assembly and copy scalar and key values through CopyTreeProperties. Each
 * then sets an EntityKey from metadata and walks collection and reference navigation properties,
 * recursing into related objects whose type must also be converted. The tempedObjects dictionary,
 * keyed by source type and key value, hands back a counterpart still under construction, and a
 * per-path list of visited types limits reference recursion, so cyclic graphs end. Key properties
 * and entity sets are resolved by name from the conceptual model of the ObjectContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using Data.Linking.Model.Old;
using Torsalin.Common;
using Torsalin.ReferenceCollector;

namespace Priravo.Client.Linking
{
    /// <summary>
    /// Nested conversions share this instance's tempedObjects, so an object already being converted
    /// is recognised only within the same converter instance.
    /// </summary>
    public class TempObjectsConverter
    {
        /// <summary>
        /// Factory invoked only by UnMakeTempObject when no context is passed; the context it
        /// returns is disposed at the end of that call.
        /// </summary>
        private Func<LinkingEntities> CreateContext { get; set; }
        /*Используем класс по типу кэша. Если данные создание временного объекта уже идет, то уже нет необходимости его создавать.
         * к примеру, при создании временного объекта дерева произойдет попытка создания объекта свойства, который уже создаетсядля объекта дерева       
        */
        private Dictionary<object, object> tempedObjects = new Dictionary<object, object>();
        /// <summary>
        /// The factory is stored, not invoked; each outermost UnMakeTempObject call without a
        /// context calls it once.
        /// </summary>
        public TempObjectsConverter(Func<LinkingEntities> contextGetFunction)
        {
            this.CreateContext = contextGetFunction;
        }

        /// <summary>
        /// Looks up the conceptual-model entity type whose name equals the CLR type name and
        /// returns the CLR property named like its first key member, so with a composite key only
        /// the first member is used. If no entity type has that name, FirstOrDefault yields null
        /// and reading KeyMembers throws.
        /// </summary>
        PropertyInfo GetIdProp(ObjectContext context, Type type)
        {
            var keyMembers = context.MetadataWorkspace
                .GetItemCollection(System.Data.Metadata.Edm.DataSpace.CSpace)
                .OfType<System.Data.Metadata.Edm.EntityType>().FirstOrDefault(x => x.Name == type.Name)
                .KeyMembers;
            // Null when the class has no property named like the key member; callers then fail on
            // GetGetMethod.
            var idProp = type.GetProperties().FirstOrDefault(x => x.Name == keyMembers[0].Name);
            return idProp;
        }
        PropertyInfo GetIdProp(ObjectContext context, object o)
        {
            //в этом варианте не работают типы производные и базовые. Если соли выявится ошибка, следует использовать функцию со входным параметром тип.
            return GetIdProp(context, o.GetType());
        }
        /// <summary>
        /// Converts a temp object back to the entity type whose name is the temp name with
        /// "C_temp_" removed, e.g. C_temp_Tree becomes Tree. cntx and visitedTypes are optional
        /// only for the outermost call; recursive calls pass both, so the whole graph shares one
        /// context.
        /// </summary>
        public object UnMakeTempObject(object o, ObjectContext cntx = null, IList<Type> visitedTypes = null)
        {
            // Records whether this call owns the context, so the finally block disposes only a
            // context created here.
            var isNewContext = false;
            if (visitedTypes==null)
            {
                visitedTypes = new List<Type>();
            }
            if (cntx == null)
            {
                cntx = CreateContext();
                isNewContext = true;
            }

            // Key value of the source object; with its type it forms the cache key, e.g.
            // (C_temp_Tree, 5). Tuple equality compares the boxed id by value.
            var idValue = GetIdProp(cntx, o).GetGetMethod().Invoke(o, new object[] { });
            var cacheKey = Tuple.Create(o.GetType(), idValue);
            try
            {
                // A hit means this object is an ancestor still being converted higher up the
                // recursion; its unfinished counterpart is returned instead of recursing again.
                if (tempedObjects.ContainsKey(cacheKey))
                {
                    return tempedObjects[cacheKey];
                }

                // Searches all types in the context's assembly by simple name; if none matches,
                // CreateInstance receives null and throws.
                var newObj = Activator.CreateInstance(cntx.GetType().Assembly.GetTypes().FirstOrDefault(x => x.Name == (o.GetType().Name.Replace("C_temp_", ""))));

                // Added before recursion so reference properties of descendants that point back to
                // this type are skipped.
                visitedTypes.Add(o.GetType());
                // The flags are copySinlgePropertiesOnly and copyKeyProps: scalars including key
                // values are copied and navigation properties are not. The key must be on newObj
                // before its id and EntityKey are read below.
                CopyTreeProperties(newObj, o, cntx, true, true);
                var newValue = GetIdProp(cntx, newObj).GetGetMethod().Invoke(newObj, new object[] { });
                // Stored under the new object's id; since keys were just copied this normally
                // equals cacheKey, which the finally block removes, so an entry lives only while
                // its object's subgraph is converted.
                tempedObjects[Tuple.Create(o.GetType(), newValue)] = newObj;

                var asEo = newObj as EntityObject;
                if (asEo != null)
                {
                    // CreateEntityKey builds the key from the copied key values, giving newObj the
                    // identity of the row it mirrors.
                    asEo.EntityKey = GetEntityKey(cntx, newObj);
                }
                // Collection navigation properties are recognised by type name prefix, covering
                // both EntityCollection and self-tracking TrackableCollection.
                foreach (var pO in o.GetType().GetProperties().Where(x => (x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection"))).ToList())
                {
                    IEnumerable propValue = pO.GetGetMethod().Invoke(o, new object[] { }) as IEnumerable;
                    System.Reflection.PropertyInfo pN = newObj.GetType().GetProperty(pO.Name);
                    //Старый способ модификации имени
                    pN = pN ?? newObj.GetType().GetProperty(pO.Name.Replace("C_temp_", ""));

                    // With no matching property on newObj the collection is skipped without a log
                    // entry, unlike the reference pass below.
                    if (pN != null)
                    {
                        var propNValue = pN.GetGetMethod().Invoke(newObj, new object[] { });
                        // Add is resolved on the runtime collection type, so the target collection
                        // must already be instantiated by newObj.
                        var propNAdd = propNValue.GetType().GetMethod("Add");

                        // The element type decides: temp elements are converted recursively,
                        // others are added as the same instances.
                        if (IsTemped(pO.PropertyType.GetGenericArguments()[0]))
                        {
                            foreach (var pOValue in propValue)
                            {
                                // Each child gets its own copy of visitedTypes, so types are
                                // tracked per path from the root and sibling branches do not block
                                // one another.
                                propNAdd.Invoke(propNValue, new object[] { UnMakeTempObject(pOValue, cntx,new List<Type>(visitedTypes)) });
                            }
                        }
                        else
                        {
                            foreach (var pOValue in propValue)
                            {
                                propNAdd.Invoke(propNValue, new object[] { pOValue });
                            }
                        }
                    }
                }
                // Reference navigation properties: types whose direct base is EntityObject or that
                // implement IObjectWithChangeTracker.
                foreach (var pO in o.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList())
                {
                    // A property whose type is already on the current path, e.g. a child's
                    // reference back to its parent's type, is left unset on newObj.
                    if (visitedTypes.Contains(pO.PropertyType))
                        continue;
                    var pOValue = pO.GetGetMethod().Invoke(o, new object[] { });
                    var pN = newObj.GetType().GetProperty(pO.Name);
                    //Старый способ модификации имени
                    pN = pN ?? newObj.GetType().GetProperty(pO.Name.Replace("C_temp_", ""));
                    if (pN != null)
                    {
                        // Temp-typed references are converted recursively, but only into a
                        // still-null target, so a value already set, for instance through the
                        // collection pass above, is kept.
                        if (IsTemped(pO.PropertyType))
                        {
                            if (pOValue != null && pN != null && pN.GetGetMethod().Invoke(newObj, new object[] { }) == null)
                            {
                                pN.GetSetMethod().Invoke(newObj, new object[] { UnMakeTempObject(pOValue, cntx, new List<Type>(visitedTypes)) });
                            }
                        }
                        else
                        {
                            if (pOValue != null)
                            {
                                //если значение свойства найдено в энтитиконтексте и тип его отличается от типа свойства временного объекта, то значение обнуляем, соли это нельзя сделать при создании объекта которыйсовпадает по свойствам
                                if (pN.PropertyType!=pOValue.GetType())
                                {
                                    // The value's runtime type differs from the target property
                                    // type, so it is not carried over: the target is nulled and,
                                    // for a self-tracking newObj, its tracker's original values
                                    // are cleared after that assignment.
                                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(String.Format("MakeTempObject объект {0} получен с ненулевым полем {1}, которое нельзя преобразовать во временный тип. Его значение выставлено в NULL", o, pO.Name), true);
                                    if (pN != null)
                                    {
                                        pN.GetSetMethod().Invoke(newObj, new object[1] { null });
                                        if (asEo==null)
                                        {
                                            (newObj as dynamic).ChangeTracker.OriginalValues.Clear();
                                        }
                                    }
                                }
                                else
                                {
                                    (pOValue as dynamic).ChangeTracker.ChangeTrackingEnabled = false;
                                    // With tracking switched off, every settable collection and
                                    // reference property of the related value is set to null,
                                    // stripping its navigation graph; this changes the object
                                    // reachable from o itself.
                                    foreach (var pOSubValue in pOValue.GetType().GetProperties().Where(x => (x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection"))).ToList())
                                    {
                                        var s = pOSubValue.GetSetMethod();
                                        if (s != null)
                                        {
                                            s.Invoke(pOValue, new object[1] { null }); //false не всегда можно вызвать( например при создании коллекции с сущностями, не присутствующими в контексте), остается только очищать коллекции
                                        }
                                    }
                                    foreach (var pOSubValue in pOValue.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList())
                                    {
                                        var s = pOSubValue.GetSetMethod();
                                        if (s != null)
                                        {
                                            s.Invoke(pOValue, new object[1] { null });
                                        }
                                    }
                                    (pOValue as dynamic).ChangeTracker.ChangeTrackingEnabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (pOValue != null)
                        {
                            // Logged only when the source holds a value that has no property to go
                            // to on newObj.
                            RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(String.Format("Не найдено свойство {0} у объекта типа {1}", pO.Name, newObj.GetType().Name), true);
                        }

                    }
                }

                return newObj;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and on exceptions, so an aborted conversion leaves no entry
                // under this key.
                if (tempedObjects.ContainsKey(cacheKey))
                {
                    tempedObjects.Remove(cacheKey);
                }
                // Only a context created at the top of this call is disposed; recursive calls and
                // callers that passed a context keep theirs open.
                if (isNewContext)
                {
                    cntx.Dispose();
                }
            }
        }

        /// <summary>
        /// Mirror of UnMakeTempObject: builds the type named "C_temp_" plus the source type name
        /// and converts related objects whose table is listed in C_TempTable. The context and
        /// visitedTypes must be supplied, and the context is never disposed here.
        /// </summary>
        protected object MakeTempObject(object o, ObjectContext cntx, IList<Type> visitedTypes)
        {
            var idValue = GetIdProp(cntx, o).GetGetMethod().Invoke(o, new object[] { });
            var cacheKey = Tuple.Create(o.GetType(), idValue);
            try
            {
                if (tempedObjects.ContainsKey(cacheKey))
                {
                    return tempedObjects[cacheKey];
                }

                // If the assembly has no C_temp_ type for this name, CreateInstance receives null
                // and throws.
                var newObj = Activator.CreateInstance(cntx.GetType().Assembly.GetTypes().FirstOrDefault(x => x.Name == "C_temp_" + o.GetType().Name));

                visitedTypes.Add(o.GetType());
                CopyTreeProperties(newObj, o, cntx, true, true);
                var newValue = GetIdProp(cntx, newObj).GetGetMethod().Invoke(newObj, new object[] { });
                tempedObjects[Tuple.Create(o.GetType(), newValue)] = newObj;

                var asEo = newObj as EntityObject;
                if (asEo != null)
                {
                    asEo.EntityKey = GetEntityKey(cntx, newObj);
                }
                foreach (var pO in o.GetType().GetProperties().Where(x => (x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection"))).ToList())
                {
                    IEnumerable propValue = pO.GetGetMethod().Invoke(o, new object[] { }) as IEnumerable;
                    System.Reflection.PropertyInfo pN = newObj.GetType().GetProperty(pO.Name);
                    // Falls back to the target property carrying the prefix, e.g. Nodes becomes
                    // C_temp_Nodes.
                    pN = pN ?? newObj.GetType().GetProperty("C_temp_" + pO.Name);

                    if (pN != null)
                    {
                        var propNValue = pN.GetGetMethod().Invoke(newObj, new object[] { });
                        var propNAdd = propNValue.GetType().GetMethod("Add");

                        // Recursion is decided by the C_TempTable lookup, which runs a query for
                        // each collection property.
                        if (IsShouldBeTempedTemp(pO.PropertyType.GetGenericArguments()[0]))
                        {
                            foreach (var pOValue in propValue)
                            {
                                propNAdd.Invoke(propNValue, new object[] { MakeTempObject(pOValue, cntx, new List<Type>(visitedTypes)) });
                            }

                        }
                        else
                        {
                            foreach (var pOValue in propValue)
                            {
                                propNAdd.Invoke(propNValue, new object[] { pOValue });
                            }
                        }
                    }
                }

                foreach (var pO in o.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList())
                {
                    if (visitedTypes.Contains(pO.PropertyType))
                        continue;
                    var pOValue = pO.GetGetMethod().Invoke(o, new object[] { });
                    System.Reflection.PropertyInfo pN = newObj.GetType().GetProperty(pO.Name);
                    pN = pN ?? newObj.GetType().GetProperty("C_temp_" + pO.Name);
                    if (pN != null)
                    {
                        // Same rule as in UnMakeTempObject: the converted value goes only into a
                        // still-null target.
                        if (IsShouldBeTempedTemp(pO.PropertyType))
                        {
                            if (pOValue != null && pN != null && pN.GetGetMethod().Invoke(newObj, new object[] { }) == null)
                            {
                                pN.GetSetMethod().Invoke(newObj, new object[] { MakeTempObject(pOValue, cntx, new List<Type>(visitedTypes)) });
                            }
                        }
                        else
                        {
                            if (pOValue != null)
                            {
                                //если значение свойства найдено в энтитиконтексте и тип его отличается от типа свойства временного объекта, то значение обнуляем, соли это нельзя сделать при создании объекта которыйсовпадает по свойствам
                                if (pN.PropertyType != pOValue.GetType())
                                {
                                    // Same handling as in UnMakeTempObject: log, null the target,
                                    // clear original values of a self-tracking newObj.
                                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(String.Format("MakeTempObject объект {0} получен с ненулевым полем {1}, которое нельзя преобразовать во временный тип. Его значение выставлено в NULL", o, pO.Name), true);
                                    if (pN != null)
                                    {
                                        pN.GetSetMethod().Invoke(newObj, new object[1] { null });
                                        if (asEo==null)
                                        {
                                            (newObj as dynamic).ChangeTracker.OriginalValues.Clear();
                                        }
                                   
                                    }
                                }
                                else
                                {
                                    (pOValue as dynamic).ChangeTracker.ChangeTrackingEnabled = false;
                                    // As in UnMakeTempObject, the related value is stripped of its
                                    // collections and references while tracking is off.
                                    foreach (var pOSubValue in pOValue.GetType().GetProperties().Where(x => (x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection"))).ToList())
                                    {
                                        var s = pOSubValue.GetSetMethod();
                                        if (s != null)
                                        {
                                            s.Invoke(pOValue, new object[1] { null });
                                        }
                                    }
                                    foreach (var pOSubValue in pOValue.GetType().GetProperties().Where(x => (x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker"))).ToList())
                                    {
                                        var s = pOSubValue.GetSetMethod();
                                        if (s != null)
                                        {
                                            s.Invoke(pOValue, new object[1] { null });
                                        }
                                    }
                                    (pOValue as dynamic).ChangeTracker.ChangeTrackingEnabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (pOValue != null)
                        {
                            RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(String.Format("Не найдено свойство {0} у объекта типа {1}", pO.Name, newObj.GetType().Name), true);
                        }

                    }
                }
                return newObj;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Removes only this object's cache entry; there is no context to dispose because
                // the caller owns it.
                if (tempedObjects.ContainsKey(cacheKey))
                {
                    tempedObjects.Remove(cacheKey);
                }
            }
        }

        /// <summary>
        /// True when at least one C_TempTable row names this type's table in cChildTableName, e.g.
        /// C_Tree gives table Tree; Take(1) keeps the query to a single row.
        /// </summary>
        protected bool IsShouldBeTempedTemp(Type t)
        {
            var contextC = RC.GetContext<LinkingEntities>();
            var tableName = tableNameByType(t).ToString();
            var result = contextC.GetList<C_TempTable>(q => q.Where(x => x.cChildTableName == tableName).Take(1)).FirstOrDefault() != null;
            return result;
        }
        //Цель использования этой функции  пока не ясна, применять по возможности.
        protected bool IsTemped(Type t)
        {
            // True for types named C_temp_... or temp_..., since only a leading "C_" is stripped
            // first: C_temp_Tree gives temp_Tree.
            return tableNameByType(t).StartsWith("temp_");
        }
        private string tableNameByType(Type t)
        {
            // Strips a leading "C_" only: C_Tree gives Tree, Tree stays Tree, C_temp_Tree gives
            // temp_Tree.
            return t.Name.StartsWith("C_") ? t.Name.Substring(2) : t.Name;
        }
        /// <summary>
        /// Finds, in the default conceptual container, the entity set whose element type has the
        /// entity's CLR type name and builds a key from the entity's current key values. A class
        /// that is not itself an entity set's element type finds no set, so entitySetBase is null
        /// then.
        /// </summary>
        public EntityKey GetEntityKey(ObjectContext context, Object entity)
        {
            var container = context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, System.Data.Metadata.Edm.DataSpace.CSpace);
            if (container == null)
            {
                return null;
            }

            var entitySetBase = container.BaseEntitySets.Where(item =>
                item.ElementType.Name.Equals(entity.GetType().Name)).FirstOrDefault();

            return context.CreateEntityKey(entitySetBase.Name, entity);
        }

        /// <summary>
        /// Копирует все простые свойства по указанным вариантам
        /// </summary>
        /// <param name="original">Свойство с оригинального объекта</param>
        /// <param name="candidate">Значение из кандидата на сохранение</param>
        /// <param name="cntx">Контекст EF</param>
        /// <param name="copyKeyProps">Копировать ключевые Поля если это не навигационное свойство</param>
        /// <param name="copyOnlySingleTypes">Копировать только Простые типы</param>
        /// <param name="copyScalarPropertiesNames">Ограничивает отбор свойств для копирования только сиписком имен</param>
        private void CopyTreeProperties(object original, object candidate, ObjectContext cntx, bool copySinlgePropertiesOnly = false, bool copyKeyProps = false
            , bool copyOnlySingleTypes = false, string[] copyScalarPropertiesNames = null)
        {
            //извлечение списка полей явлвающихся ключами. Это нужно чтоб в клиенте убедиться что все свойства ключи - связанные по значению
            var metadata = cntx.MetadataWorkspace.GetItems(System.Data.Metadata.Edm.DataSpace.CSpace)//MembersMaps
                .FirstOrDefault(x => x.MetadataProperties.Any(y => y.Name == "Name" && y.Value.ToString() == original.GetType().Name))
                .MetadataProperties.FirstOrDefault(x => x.Name == "KeyMembers").Value as System.Data.Metadata.Edm.ReadOnlyMetadataCollection<System.Data.Metadata.Edm.EdmMember>;
            // Key member names of the target type; unless copyKeyProps is set, these properties
            // are skipped below.
            var keyPropsList = metadata.Select(x => x.Name).ToList();
            //получение свойств не являющихся связями (простые типы)
            var originalProps = candidate.GetType().GetProperties().Where(x => !x.PropertyType.Name.StartsWith("Entity")).ToList();
            // Optional whitelist by property name, applied after the "Entity" prefix filter, which
            // already drops EntityKey, EntityState, EntityCollection and EntityReference
            // properties.
            if (copyScalarPropertiesNames != null)
            {
                originalProps = originalProps.Where(x => copyScalarPropertiesNames.Contains(x.Name)).ToList();
            }
            // Also drops TrackableCollection, EntityObject-derived and IObjectWithChangeTracker
            // properties, leaving scalar-like values; both converters pass true.
            if (copySinlgePropertiesOnly)
            {
                originalProps = originalProps.Where(x => !x.PropertyType.Name.StartsWith("TrackableCollection") && !(x.PropertyType.BaseType != null && x.PropertyType.BaseType.Name == "EntityObject") && !x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker")).ToList();
            }
            foreach (System.Reflection.PropertyInfo prop in originalProps)
            {
                MethodInfo orGet = prop.GetGetMethod();

                // copyOnlySingleTypes limits copying to types from the core library assembly such
                // as int, string, DateTime or Guid; enums and complex types from other assemblies
                // are then skipped.
                if (!copyOnlySingleTypes || prop.PropertyType.Assembly == typeof(int).Assembly)
                {
                    MethodInfo tagtSet;
                    // When converting, source and target are different classes, so the setter is
                    // found on the target by the same name; a target without that property or
                    // without a setter is skipped.
                    if (candidate.GetType() != original.GetType())
                    {
                        PropertyInfo targetSetProp = original.GetType().GetProperty(prop.Name);
                        if (targetSetProp != null)
                            tagtSet = targetSetProp.GetSetMethod();
                        else
                            tagtSet = null;
                    }
                    else
                        tagtSet = prop.GetSetMethod();

                    // The value read from candidate is written to original, so original is the
                    // destination despite its name.
                    if (copyKeyProps || (!keyPropsList.Contains(prop.Name)))
                    {
                        if ((tagtSet != null) && (orGet != null))
                            tagtSet.Invoke(original, new object[] { orGet.Invoke(candidate, new object[] { }) });
                    }
                }
            }

        }
    }
}
