/*
 * Turns a data-source definition into a value, inside a SecureServiceContext built for the
 * resolved type and the current user's identity. The DataContext branch runs a named query,
 * narrows it first by the definition's restrictions and then by the caller's extra filters, and
 * reduces the rows according to DataReturnType. The default return type gathers rows while
 * checking that they share one data version, with a fallback to the current or parent version. In
 * migration or version-configuring mode, placeholder rows may be appended. For a Delete operation,
 * the readable stored entities are deleted and the result becomes 0. The two InvokeMethod
 * overloads bind definition parameters to a reflected method by count and convert each value to
 * its parameter type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic;
using System.Reflection;
using System.Data.Entity;
using Torsalin.Common.Utils.DataAccess;
using Torsalin.Interfaces;
using Torsalin.Interfaces.Data;
using Torsalin.Server.DataAccess;
using Torsalin.Server.Utils;
using Torsalin.Server.Utils.DataAccess;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DataProviders;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Interfaces.DataProviders;
using Torsalin.MetaData.Version;
using Torsalin.Server.Utils.Security;
using Torsalin.Common.Querying.Queries;
using Torsalin.Server.Entities.Security;
using System.Data.Objects;

namespace Torsalin.Server.MetaData.Helpers
{
    public partial class DataSourceEvaluator : IDataSourceEvaluator
    {
        /// <summary>
        /// Resolves a data-source definition. Static reads a member or calls a method, Dynamic
        /// calls a method on the definition's type, and DataContext runs a named query with
        /// filters and version fallback. Other source types return null.
        /// </summary>
        public object GetDataByDefinition(IDataDefinition dataDef, object dataObject = null, FilterGroup extraFilters = null)
        {
            // The cast fails with InvalidCastException for any IDataDefinition that is not a
            // DataSourceDefinition.
            DataSourceDefinition definition = (DataSourceDefinition)dataDef;
            object result = null;

            var dataVersionObject = dataObject;

            var basicDataVersionObject = dataVersionObject as IDataObjectBasic;
            // The type name is resolved once to test whether it is an ObjectContext, and that flag
            // is passed to the second Resolve. Everything below runs inside this context, which is
            // disposed on every return, including the early return for Role.
            var sourceType = TypeResolver.Instance.Resolve(definition.TypeName, typeof(ObjectContext).IsAssignableFromExt(TypeResolver.Instance.Resolve(definition.TypeName)));
            using (var serviceContext = new SecureServiceContext(sourceType, new SubjectIdentity(KnownEntities.Instance.CurrentUserIdentity), false))
            {
                if (definition.SourceType == DataSourceDefinition.SourceTypeEnum.Static)
                {
                    // The first non-empty name wins, checked in this order: property, then field,
                    // then method. These paths load the type with Type.GetType rather than
                    // TypeResolver and read static members, since the target passed is null; a
                    // method call gets basicDataVersionObject as its target.
                    if (!String.IsNullOrEmpty(definition.PropertyName))
                        result = GetPropertyValue(Type.GetType(definition.TypeName), definition.PropertyName, null);
                    else if (!String.IsNullOrEmpty(definition.FieldName))
                        result = GetFieldValue(Type.GetType(definition.TypeName), definition.FieldName, null);
                    else if (!String.IsNullOrEmpty(definition.MethodName))
                        result = InvokeMethod(Type.GetType(definition.TypeName), definition.MethodName, basicDataVersionObject, definition.MethodParameters);
                }
                else if (definition.SourceType == DataSourceDefinition.SourceTypeEnum.Dynamic)
                {

                    // The created object becomes the target of the method call. The method is
                    // looked up on the created object's type and takes its parameter values from the
                    // data object.
                    var obj = serviceContext.Context.CreateObject(Type.GetType(definition.TypeName));
                    // Without an IDataObjectBasic data object or a method name, the Dynamic source
                    // returns null even though an object was created.
                    if (basicDataVersionObject != null && !String.IsNullOrEmpty(definition.MethodName))
                        result = InvokeMethod(obj.GetType(), definition.MethodName, obj, definition.MethodParameters, dataVersionObject);
                }
                else if (definition.SourceType == DataSourceDefinition.SourceTypeEnum.DataContext)
                {
                    var queryable = serviceContext.CreateNamedQuery(definition.NamedQueryName);
                    if (definition.UseVersion)
                    {
                        // With UseVersion, the version navigation property is loaded together with
                        // the rows.
                        queryable = queryable.Include(ObjectVersion.VersionProperty);
                    }
                    // An entity of the query's element type is created so that its EntityKey
                    // supplies the container-qualified type name used to look up the current data
                    // version. Types listed in virtualObjects get Guid.Empty instead.
                    var entity = (EntityObject)serviceContext.Context.CreateObject(queryable.ElementType);
                    entity.DataVersionId = (virtualObjects.Contains(definition.TypeName)) ? Guid.Empty : GetCurrentDataVersion(entity.EntityKey.EntityContainerName + '.' + entity.EntityKey.EntityType.Name).Id;

                    List<IDataDefinition> parameters = definition.MethodParameters != null ? definition.MethodParameters.ToList() : new List<IDataDefinition>();

                    dynamic resultQuery = null;

                    try
                    {
                        // Failures are logged with the inner exception's message, and then
                        // rethrown with the original stack trace.
                        resultQuery = queryable.Execute(parameters);
                    }
                    catch (Exception ex)
                    {
                        App.Debug("Execute named query error: {0}", ex.Message + (ex.InnerException != null ? "; InnerError: " + ex.InnerException.Message : String.Empty));

                        throw;
                    }

                    // Restrictions are applied before the caller's extraFilters, so each narrows
                    // the query the previous one produced.
                    FilterGroup filters = definition.Restrictions.ToFilterGroup(serviceContext.Context);

                    if (filters != null)
                        resultQuery = filters.FilterObjectSet(resultQuery, serviceContext.Context);

                    if (extraFilters != null)
                        resultQuery = extraFilters.FilterObjectSet(resultQuery, serviceContext.Context);

                    switch (definition.DataReturnType)
                    {
                        // One and First behave the same: the first row, or null when the query is
                        // empty. One does not check whether further rows exist.
                        case DataSourceDefinition.DataReturnTypes.One: //первый из выборки
                            {
                                var enumerator = ((IEnumerable)resultQuery).GetEnumerator();
                                if (enumerator.MoveNext())
                                {
                                    result = enumerator.Current;
                                }
                            }
                            break;
                        case DataSourceDefinition.DataReturnTypes.First: //первый из выборки
                            {
                                var enumerator = ((IEnumerable)resultQuery).GetEnumerator();
                                if (enumerator.MoveNext())
                                {
                                    result = enumerator.Current;
                                }
                            }
                            break;
                        // Counting enumerates every row on the client. Example: three rows give
                        // the boxed int 3, and an empty query gives 0.
                        case DataSourceDefinition.DataReturnTypes.Count: //кол-во
                            {
                                var enumerator = ((IEnumerable)resultQuery).GetEnumerator();
                                int count = 0;
                                while (enumerator.MoveNext())
                                {
                                    count++;
                                }
                                result = count;
                            }


                            break;
                        // Last reads the query to its end and keeps the final row. It returns null
                        // when there are no rows.
                        case DataSourceDefinition.DataReturnTypes.Last: //последний
                            {
                                var enumerator = ((IEnumerable)resultQuery).GetEnumerator();

                                object last = null;
                                while (enumerator.MoveNext())
                                    last = enumerator.Current;

                                result = last;

                            }
                            break;
                        // Every row is cast to EntityObject, so a row of any other type throws
                        // InvalidCastException.
                        case DataSourceDefinition.DataReturnTypes.List:
                            var list = new List<EntityObject>();
                            foreach (var p in resultQuery as IEnumerable)
                                list.Add((EntityObject)p);
                            result = list;
                            break;
                        // The first versioned row sets wrapper.DataVersion and starts the result
                        // list. Later rows are appended, and a versioned row whose version fails
                        // IsIn against it throws. Example: rows A and B both on v1 give [A, B].
                        // Unversioned rows seen before the first versioned row are dropped.
                        default: //default - все
                            var wrapper = new DataVersionedObject();

                            while (wrapper.DataVersion == null && result == null)
                            {
                                var enumerator = ((IEnumerable)resultQuery).GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    IDataVersionedObject obj = null;
                                    if (result != null && result is IEnumerable)
                                    {
                                        ((IList)result).Add(enumerator.Current);
                                        obj = enumerator.Current as IDataVersionedObject;
                                        if (obj != null)
                                        {
                                            if (wrapper.DataVersion == null)
                                                wrapper.DataVersion = obj.DataVersion;
                                            else if (!wrapper.DataVersion.IsIn(obj.DataVersion)) throw new Exception("Error while getting data - some versions do not belong to the basic version");
                                        }
                                    }
                                    else
                                    {
                                        obj = enumerator.Current as IDataVersionedObject;
                                        if (obj != null)
                                        {
                                            if (wrapper.DataVersion == null)
                                            {
                                                wrapper.DataVersion = obj.DataVersion;
                                            }
                                            else if (!wrapper.DataVersion.IsIn(obj.DataVersion)) throw new Exception("Error while getting data - some versions do not belong to the basic version");

                                            result = new List<object> { enumerator.Current };
                                        }
                                    }
                                }
                                // When no row carried a data version, the result is an empty list
                                // and the loop ends.
                                if (wrapper.DataVersion == null)
                                {
                                    result = new List<object>();
                                    break;
                                }
                                // When result is still null here: the Common version ends the
                                // search, the Work version moves to the entity type's current data
                                // version, and any other version moves to its parent.
                                if (result == null)
                                {
                                    if (wrapper.DataVersion.DataVersionTypeId == DataVersionTypeEnum.Common.EnumToGuid())
                                        break;

                                    IDataVersionType dataVersionType = (wrapper.DataVersion.DataVersionTypeId == DataVersionTypeEnum.Work.EnumToGuid())
                                        ? GetCurrentDataVersion(entity.EntityKey.EntityContainerName + '.' + entity.EntityKey.EntityType.Name)
                                        : DataVersion.Get(wrapper.DataVersion.ParentId);

                                    // take data from parent
                                    queryable = serviceContext.CreateNamedQuery(definition.NamedQueryName);
                                    entity = (EntityObject)serviceContext.Context.CreateObject(queryable.ElementType);
                                    entity.DataVersionId = dataVersionType.Id;

                                    var objType = entity.GetType();
                                    // Each DataVersionId parameter is retargeted to the chosen
                                    // version. Starting at the entity type, the loop follows the
                                    // first property whose type equals param.PropertyType until
                                    // the type name matches param.TypeName, with or without the
                                    // Security namespace prefix. It throws if no such property
                                    // exists, or if it reaches a type deriving directly from
                                    // object after the first step. The parameter then becomes Id =
                                    // version id.
                                    foreach (var param in parameters)
                                    {
                                        if (param.PropertyName == "DataVersionId")
                                        {
                                            PropertyInfo[] objInfo;
                                            PropertyInfo info;
                                            int cntr = 0;

                                            while (!((param.TypeName == objType.FullName) || (param.TypeName == "Torsalin.Server.Entities.Security." + objType.FullName)))
                                            {
                                                if (cntr > 0 && objType.BaseType == typeof(object))
                                                    throw new InvalidOperationException(String.Format("Property {0} not found in object {1}", param.PropertyName, basicDataVersionObject.ObjectDef.Name));

                                                objInfo = objType.GetProperties();
                                                info = objInfo.Where(o => o.PropertyType == param.PropertyType).FirstOrDefaultExt();

                                                if (info == null) throw new InvalidOperationException(String.Format("Property {0} not found in object {1}", param.PropertyName, basicDataVersionObject.ObjectDef.Name));

                                                objType = info.PropertyType;
                                                cntr++;
                                            }
                                            param.PropertyValue = dataVersionType.Id;
                                            param.PropertyName = "Id";
                                        }
                                    }

                                    // The rewritten parameters and the same two filter stages are
                                    // applied to the re-run query, which feeds the next pass of
                                    // the outer loop.
                                    resultQuery = queryable.Execute(parameters);

                                    filters = definition.Restrictions.ToFilterGroup(serviceContext.Context);
                                    if (filters != null)
                                        resultQuery = filters.FilterObjectSet(resultQuery, serviceContext.Context);

                                    if (extraFilters != null)
                                        resultQuery = extraFilters.FilterObjectSet(resultQuery, serviceContext.Context);
                                }
                            }

                            // In migration mode, or when the current user is configuring versions,
                            // Role results are returned at once, which skips the operation step
                            // below.
                            if (ServerConfigurationSection.GetMigrationMode() || VersionerService.GetCurrentUserConfigureVersionMode())
                            {
                                if (definition.TypeName == "Torsalin.Server.Entities.Security.Role")
                                    return result;

                                bool isEntityId = false;
                                bool isCatalogueId = false;

                                // Placeholders are considered only when exactly one parameter has
                                // the DataSchemeObjectVersion type name. Its value must parse as a
                                // Guid, or Guid.Parse throws FormatException.
                                var escapedParameters = (definition.MethodParameters ?? Enumerable.Empty<IDataDefinition>()).Where(p => p.TypeName == "Torsalin.Server.MetaData.Helpers.DataSchemeObjectVersion").ToList();
                                if (escapedParameters.Count == 1)
                                {
                                    if (Guid.Parse(escapedParameters[0].PropertyValue.ToString()) == VariousUtils.SchemeObjectVersionEntityId)
                                        isEntityId = true;
                                    else if (GuidEntities.Any(id => Guid.Parse(escapedParameters[0].PropertyValue.ToString()) == id))
                                        isCatalogueId = true;
                                }

                                // The entity placeholder is added only to an empty list. The
                                // catalogue placeholder is always appended, whether the list is
                                // empty or not.
                                var resList = result as IList;
                                if (resList != null)
                                {
                                    if (resList.Count == 0)
                                    {
                                        if (isEntityId)
                                            resList.Add(new DataSchemeObject() {Caption = "Любой объект процесса"});
                                        else if (isCatalogueId)
                                            resList.Add(new DataSchemeObject() {Caption = "Все объекты"});
                                    }
                                    else if (isCatalogueId)
                                        resList.Add(new DataSchemeObject() { Caption = "Все объекты" });
                                }
                            }
                            break;
                    }

                    // Any operation other than SingleSelect flattens the result into
                    // EntityObjects. It then keeps only those that are ForReading and not new,
                    // taking the context from the first of them.
                    if (definition.OperationType != DataSourceDefinition.OperationTypeEnum.SingleSelect)
                    {
                        var list = new List<EntityObject>();

                        if (result is IEnumerable<EntityObject>)
                            list = (result as IEnumerable<EntityObject>).ToList();
                        else
                        if (result is IEnumerable)
                            foreach (var o in (result as IEnumerable).OfType<EntityObject>())
                            {
                                list.Add(o);
                            }

                        if (list.Count > 0)
                        {
                            var objs = list.Where(o => o.ForReading && !o.IsNew).ToList();

                            if (objs.Count > 0)
                            {
                                var context = ((SecureObjectContext)(objs[0]).Context);

                                // Delete removes each kept entity, saves once and replaces the
                                // result with 0. Other operation types leave the result as it was.
                                if (definition.OperationType == DataSourceDefinition.OperationTypeEnum.Delete)
                                {
                                    foreach (var o in objs)
                                        context.DeleteObject(o);

                                    context.SaveChanges();
                                    result = 0;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the first public method with the given name and the same number of parameters;
        /// GetMethods returns methods in no guaranteed order, so overloads that share a count are
        /// ambiguous. Values come from GetValueFromDefinition(null). A value already of the
        /// parameter type is passed unchanged, an enum target goes through Enum.ToObject, and
        /// anything else goes through Convert.ChangeType. Example: "42" for an int parameter
        /// becomes 42.
        /// </summary>
        private object InvokeMethod(Type type, String methodName, object obj, IEnumerable<IDataDefinition> parameters)
        {
            parameters = parameters ?? Enumerable.Empty<IDataDefinition>();
            var method = type.GetMethods().Where(m => m.Name == methodName && m.GetParameters().Length == parameters.Count()).FirstOrDefaultExt();
            if (method == null) throw new InvalidOperationException(String.Format("Method {0} with {1} parameters not found in type {2}", methodName, parameters.Count(), type.Name));
            var param = method.GetParameters();
            var paramValues = parameters.Select((p, i) =>
                                                    {
                                                        var v = p.GetValueFromDefinition(null);

                                                        if (param[i].ParameterType.IsInstanceOfType(v))
                                                            return v;

                                                        if (param[i].ParameterType.IsEnum)
                                                            return Enum.ToObject(param[i].ParameterType, v);
                                                        return Convert.ChangeType(v, param[i].ParameterType);
                                                    }).ToArray();
            return method.Invoke(obj, paramValues);
        }

        /// <summary>
        /// Same binding as the overload above, except that each parameter value is read against
        /// dataobj, so values can come from the data object's properties.
        /// </summary>
        private object InvokeMethod(Type type, String methodName, object obj, IEnumerable<IDataDefinition> parameters, object dataobj)
        {
            parameters = parameters ?? Enumerable.Empty<IDataDefinition>();
            var method = type.GetMethods().Where(m => m.Name == methodName && m.GetParameters().Length == parameters.Count()).FirstOrDefaultExt();
            if (method == null) throw new InvalidOperationException(String.Format("Method {0} with {1} parameters not found in type {2}", methodName, parameters.Count(), type.Name));
            var param = method.GetParameters();
            var paramValues = parameters.Select((p, i) =>
                                                {
                                                    var v = p.GetValueFromDefinition(dataobj);

                                                    if (param[i].ParameterType.IsInstanceOfType(v))
                                                        return v;
                                                    if (param[i].ParameterType.IsEnum)
                                                        return Enum.ToObject(param[i].ParameterType, v);
                                                    return Convert.ChangeType(v, param[i].ParameterType);
                                                }).ToArray();
            return method.Invoke(obj, paramValues);
        }


        /// <summary>
        /// Callers pass a null target, so only a static property can be read. A missing property
        /// throws InvalidOperationException with the type name.
        /// </summary>
        private object GetPropertyValue(Type type, String propertyName, object obj)
        {
            var property = type.GetProperty(propertyName);
            if (property == null) throw new InvalidOperationException(String.Format("Property {0} not found in type {1}", propertyName, type.Name));
            return property.GetValue(obj, null);
        }

        /// <summary>
        /// Callers pass a null target, so only a static public field can be read. A missing field
        /// throws InvalidOperationException.
        /// </summary>
        private object GetFieldValue(Type type, String filedName, object obj)
        {
            var fileld = type.GetField(filedName);
            if (fileld == null) throw new InvalidOperationException(String.Format("Field {0} not found in type {1}", filedName, type.Name));
            return fileld.GetValue(obj);
        }
    }
}
