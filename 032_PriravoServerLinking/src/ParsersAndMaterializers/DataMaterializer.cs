/*
 * Loads entities from an Entity Framework ObjectContext by table name and key, walking their
 * navigation properties so related rows are loaded too, and converts objects to and from
 * DataContract XML strings for linking. Table names are parsed once from the store SQL of the
 * context's query properties and cached in tableNameToType, which every lookup method fills lazily
 * under its SyncRoot lock. A per-table scope code read from SQL Server extended properties and
 * cached in tableType decides which relations the graph walk follows and what storage status a
 * type reports. Each public operation creates and disposes its own context through the supplied
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torsalin.ReferenceCollector;
using System.IO;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Interfaces;
using System.Reflection;
using System.Data.Metadata.Edm;
using System.Runtime.Serialization;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Data.Common;
using Torsalin.Exceptions;
using System.Data.Objects;
using Torsalin.Common.DataBase;
using System.Data.SqlClient;

namespace Priravo.Server.Linking.ParsersAndMaterializers
{
	public class DataMaterializer:IDataMaterializer,ILinkingDataSerializer
	{
		
		//////=========
		///<summary>
		///Конструктор, инициализирующий свойство EntitiesContext, которое используется при работе с Entity Framework
		///</summary>
		public DataMaterializer(Func<ObjectContext> getContextFunction)
		{			
			// The factory is invoked on every CreateContext call, so each operation below gets a
			// fresh context and disposes it itself; LoadPropertiesAndTableNames is the only method
			// that may receive a context from its caller.
			this.getContextFunction = getContextFunction;			
			
		}

		///<summary>
		///Метод, возвращающий контекст Entity
		///</summary>
		protected virtual ObjectContext CreateContext()
		{
			// Virtual, so a subclass can supply contexts without going through the factory.
			return getContextFunction();
		}
		

		#region IDataMaterializer implementation
		/// <summary>
		/// Метод извлечения данных из базы в виде объекта
		/// </summary>
		public object[] SerializeData(TableName tableName, string keyId)
		{
			// Wraps the single materialized entity in a one-element array; the key string is
			// converted as in the string overload of MaterializeData.
			return new object[] { MaterializeData(tableName, keyId) };
		}

		public object[] SerializeData(object data)
		{
			using (ObjectContext tContext = CreateContext())
			{
				// Objects from the context's own entity assembly, or from the assemblies of the
				// two raw message types, are passed through unchanged; everything else is turned
				// into XML.
				if (tContext.GetType().Assembly == data.GetType().Assembly || data.GetType().Assembly ==typeof(TorsalinRawTicket).Assembly || data.GetType().Assembly == typeof(TorsalinRawMessage).Assembly)
				{
					return new object[] { data };
				}
				// Known types from the helper let the serializer handle derived types in the
				// graph; Deserialize uses the same list, so both sides must see the same set.
				DataContractSerializer serializer = new DataContractSerializer(data.GetType(),RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes());
				using (MemoryStream ms = new MemoryStream())
				{
					serializer.WriteObject(ms, data);
					// The XML bytes become a string through the system default code page, and
					// Deserialize reverses this with the same encoding.
					return new object[] { Encoding.Default.GetString(ms.ToArray()) };
				}
			}
		}
        
		/// <summary>
		/// Метод извлечения данных из базы в виде объекта
		/// </summary>
		public virtual object MaterializeData(TableName tableName, Dictionary<string, object> keyValues)
		// где keyValues словарь, где ключ - имя свойства, 
		// в котором хранится первичный ключ id объекта-данных, value - значение ключа
		{ 
            ObjectContext tContext;
            // Context creation failures are wrapped in TorsalinException, apart from failures
            // during the lookup, which are logged below.
            try
            {                
                tContext = CreateContext();
            }
            catch (Exception e)
            {
                throw new TorsalinException("Ошибка получения контекста", e);
            }
            using (tContext)
            {                
                try
                {
                    // The lock on visitedObjects serializes whole materializations, because the
                    // graph walk records instances in this shared list and clears it only after
                    // finishing.
                    lock (visitedObjects)
                    {
                        lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
                        {
                            // The table map is built lazily on the first call, using the context
                            // that is already open instead of opening a second one.
                            if (tableNameToType.Count == 0)
                                LoadPropertiesAndTableNames(tContext);
                        }
                        // Получить имя коллекции объекта в кэше, используя его тип
                        string collectionName = tContext.GetType().GetProperties().Where(x => x.PropertyType.IsGenericType).FirstOrDefault(x => x.PropertyType.GetGenericArguments()[0] == tableNameToType[(string)tableName]).Name;
                        object obj = null;
                        // Собираем все первичные ключи
                        EntityKey key = null;
                        // EntityKey needs the qualified set name 'Container.Set' and the key
                        // dictionary; with container Model and set Orders this is 'Model.Orders'.
                        key = new EntityKey(tContext.DefaultContainerName + "." + collectionName, keyValues);
                        // Registers the CLR types of the entity's assembly with the metadata
                        // workspace before the lookup, so the key can be mapped to a CLR type.
                        tContext.MetadataWorkspace.LoadFromAssembly(tableNameToType[(string)tableName].Assembly);
                        // TryGetObjectByKey returns false instead of throwing when no row matches,
                        // leaving obj null.
                        tContext.TryGetObjectByKey(key, out obj);                        
                        if (obj != null)
                        {
                            // The walk loads related objects while the context is still open; the
                            // new empty type list starts the path-based type check at the root.
                            CheckObjectForeignKeys(obj, tContext, new List<Type>());
                            // Clearing after each walk lets the next call visit the same instances
                            // again.
                            visitedObjects.Clear();
                        }
                        else
                        {
                            throw new ObjectNotFoundException();
                        }
                        return obj;
                    }
                }
                catch (ObjectNotFoundException)
                {
                    // Missing rows surface as ObjectNotFoundException and are rethrown without
                    // logging, while any other failure is logged before being rethrown.
                    throw;
                }                
                catch (Exception e)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                    throw;
                }
            }
		}

		/// <summary>
		/// Метод извлечения данных из базы в виде объекта
		/// </summary>
		public virtual object MaterializeData(TableName tableName, string keyId)
		{
            ObjectContext tContext;
            try
            {                
                tContext = CreateContext();
            }
            catch (Exception e)
            {
                throw new TorsalinException("Ошибка получения контекста", e);
            }
            using (tContext)            
            {                
                lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
                {
                    if (tableNameToType.Count == 0)
                         LoadPropertiesAndTableNames(tContext);
                }
                // получить первичный ключ объекта
                var entTypes = tContext.MetadataWorkspace.GetItemCollection(DataSpace.CSpace).OfType<EntityType>();
                // The entity type is found in conceptual metadata by matching only the simple CLR
                // name mapped to the table.
                var x = entTypes.FirstOrDefault(y => y.Name == tableNameToType[(string)tableName].Name);
                // Only the first key member is used, so the string form suits single-column keys.
                ReadOnlyMetadataCollection<EdmMember> keyMembers = x.KeyMembers;                
                // Получить тип первичного ключа из полученного свойства объекта
                Type keyType = (keyMembers[0].TypeUsage.EdmType as PrimitiveType).ClrEquivalentType;                
                // Поместить в словарь пару имя свойства/значение
                Dictionary<string, object> keyValues = new Dictionary<string, object>();
                // Guid keys need Guid.Parse because Convert.ChangeType cannot turn a string into a
                // Guid; other keys go through ChangeType, e.g. "42" with an Int32 key yields 42,
                // and a non-numeric string throws FormatException.
                if (keyType == typeof(Guid))
                    keyValues[keyMembers[0].Name] = Guid.Parse(keyId);
                else
                    keyValues[keyMembers[0].Name] = Convert.ChangeType(keyId, keyType);
                // Delegates to the dictionary overload, which opens its own second context while
                // this one stays open until that call returns.
                return MaterializeData(tableName, keyValues);
            }
		}
		#endregion
		
		/// <summary>
		/// Recursively loads the navigation properties of o so its related graph is materialized.
		/// visitedObjects stops repeated visits of one instance across the whole walk, visitedType
		/// stops descent into a type already on the current path, and scope carries the root's
		/// table code down, so every nested comparison is made against the root. Only objects whose
		/// table code is D, L or S are expanded; others are recorded but not walked.
		/// </summary>
		private void CheckObjectForeignKeys(object o, ObjectContext context, List<Type> visitedType, string scope = null)
		{
			if (visitedObjects.Contains(o)) return;
			visitedObjects.Add(o);
			// The type check runs after the instance is recorded, so an object of a repeated type
			// is still marked visited.
			if (visitedType.Contains(o.GetType())) return;
			// A copy per call keeps sibling branches from seeing each other's types.
			List<Type> newVisitedType = visitedType.ToList();
			newVisitedType.Add(o.GetType());
			// The table code comes from a reverse lookup of the object's type in the table map.
			string tableTypeCode = GetTableType((TableName)tableNameToType.FirstOrDefault(x => x.Value == o.GetType()).Key.ToString(), context);
			if (scope == null) scope = tableTypeCode;
			if (tableTypeCode == "D" || tableTypeCode == "L" || tableTypeCode == "S")
			{
				#region Multiple
				// Collection navigations are recognized by type name prefix, covering both
				// EntityCollection and TrackableCollection properties.
				List<PropertyInfo> nestedCollectionsProps = o.GetType().GetProperties().
					Where(x => x.PropertyType.Name.StartsWith("EntityCollection") || x.PropertyType.Name.StartsWith("TrackableCollection")).ToList();
				foreach (PropertyInfo navProp in nestedCollectionsProps)
				{
					string tableTypeCodeNestedObj = GetTableType((TableName)tableNameToType.FirstOrDefault(x => x.Value == navProp.PropertyType.GetGenericArguments()[0]).Key.ToString(), context);
					// Collections whose element table is D or L are considered, and every
					// collection of an S-coded object.
					if (tableTypeCodeNestedObj == "D" || tableTypeCodeNestedObj == "L" || tableTypeCode == "S" /*для каскадного удаления*/)
					{
						Type collElemType = navProp.PropertyType.GetGenericArguments()[0]; // Правда класс, а не коллекция
						// The association used is the first conceptual association whose end names
						// match both the parent and element type names.
						var associations = context.MetadataWorkspace.GetItemCollection(DataSpace.CSpace).OfType<AssociationType>().FirstOrDefault(x => x.AssociationEndMembers
							.Any(a => a.Name == o.GetType().Name) && x.AssociationEndMembers.Any(a => a.Name == collElemType.Name));
						bool hasCascadeDelete = false;
						// A referential constraint whose principal role is the parent decides by
						// its delete rule: only Cascade allows loading the children.
						if (associations.ReferentialConstraints.Count > 0 && associations.ReferentialConstraints[0].FromRole.Name == o.GetType().Name)
						{
							if (associations.ReferentialConstraints[0].FromRole.DeleteBehavior == OperationAction.Cascade)
							{
								hasCascadeDelete = true;
							}
						}
						else if (associations.ReferentialConstraints.Count == 0 && this.CompareScopes(scope, tableTypeCodeNestedObj) >= 0) // Конец сцены не будет локальнее, чем начало
						{
							// Without any referential constraint the children are loaded when
							// CompareScopes of root scope and child code is not negative, e.g.
							// root D with child G gives 1 and is followed, root G with child D
							// gives -1 and is not.
							hasCascadeDelete = true;
						}
						if (hasCascadeDelete)
						{
							if (!visitedType.Contains(navProp.PropertyType.GetGenericArguments()[0]))
							{
								try
								{
									// LoadProperty queries the store for the collection; the
									// loaded items are then walked with the extended type path.
									context.LoadProperty(o, navProp.Name);
									var nestedObjColl = (navProp.GetGetMethod().Invoke(o, new object[] { }) as System.Collections.IEnumerable);
									foreach (object nestedObj in nestedObjColl)
									{
										CheckObjectForeignKeys(nestedObj, context, newVisitedType, scope);
									}
								}
								catch (InvalidOperationException)
								{
									//Такой ситуации не может быть!!! т.к. она исключается запросом
								}
								catch (EntityException e)
								{
									// A SqlException numbered 208 is swallowed, so this navigation
									// is skipped; other entity exceptions propagate.
									if (e.InnerException is System.Data.SqlClient.SqlException && (e.InnerException as System.Data.SqlClient.SqlException).Number == 208)
									{
									}
									else
										throw;
								}
								catch
								{
									throw;
								}
							}
						}
					}
				}
				#endregion
				#region Single
				// Single references are properties whose type derives directly from EntityObject
				// or implements an interface named IObjectWithChangeTracker.
				List<PropertyInfo> nestedObjectsProps = o.GetType().GetProperties().
					Where(x => x.PropertyType.BaseType.Name == "EntityObject" || x.PropertyType.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker")).ToList();
				foreach (PropertyInfo singlProp in nestedObjectsProps)
				{
					string tableTypeCodeNestedObj = GetTableType((TableName)tableNameToType.FirstOrDefault(x => x.Value == singlProp.PropertyType).Key.ToString(), context);
					if (tableTypeCodeNestedObj == "D" || tableTypeCodeNestedObj == "L" || tableTypeCodeNestedObj == null || tableTypeCode == "S" /*для каскадного удаления*/)
					{
						// Besides the table code, a single reference is followed only if its scope
						// is not more local than the root's.
						if (CompareScopes(scope, tableTypeCodeNestedObj) >= 0) // Конец сцены не будет локальнее, чем начало
						{
							if (!visitedType.Contains(singlProp.PropertyType))
							{
								try
								{									
									context.LoadProperty(o, singlProp.Name);
									object nestedObj = singlProp.GetGetMethod().Invoke(o, new object[] { });
									if (nestedObj != null)
									{
										CheckObjectForeignKeys(nestedObj, context, visitedType, scope);
									}
								}
								catch (InvalidOperationException)
								{
									//Такой ситуации не может быть!!! т.к. она исключается запросом
								}
								catch (EntityException e)
								{
									// Same handling as for collections: number 208 skips this
									// reference.
									if (e.InnerException is System.Data.SqlClient.SqlException && (e.InnerException as System.Data.SqlClient.SqlException).Number == 208)
									{
										//In no deep sync
									}
									else
										throw;
								}
								catch
								{
									throw;
								}
							}
						}
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Orders scope codes G, L, D from most global to most local, treating S as D. Returns 0
		/// for equal codes, -1 when one is more global than two, and 1 when two is more global;
		/// other codes, e.g. D against an unknown X, fall through to 0.
		/// </summary>
		private int CompareScopes(string one, string two)
		{
			if (one == "S") one = "D";
			if (two == "S") two = "D";
			if (one == two) return 0;
			if (one == "G") return -1;
			if (two == "G") return 1;
			if (one == "L") return -1;
			if (two == "L") return 1;
			return 0;
		}


		/// <summary>
		/// Cache of scope codes per table, filled on first query and never refreshed; access is
		/// locked on the cache.
		/// </summary>
		Dictionary<string, string> tableType = new Dictionary<string, string>();
		/// <summary>
		/// Reads the table's code from the SQL Server extended property TableType on the object
		/// with the table's Name; a table without it gets D. The lock keeps the check and the
		/// insert atomic across threads.
		/// </summary>
		private string GetTableType(TableName tableName, ObjectContext context)
		{
			lock (tableType)
			{
			if (tableType.ContainsKey((string)tableName)) return tableType[(string)tableName];
			string result = context.ExecuteStoreQuery<string>(
				@"select ep.Value from sys.extended_properties ep
						left join sys.objects o on o.object_id = ep.major_id
						where o.name = @name and ep.Name = 'TableType'", new SqlParameter("@name", tableName.Name ?? string.Empty)).FirstOrDefault();
			if (result == null)
			{				
				result = "D";
			}			
			tableType[(string)tableName] = result;
			return result;
			}
		}

		#region private fields
		private Func<ObjectContext> getContextFunction;
		/// <summary>
		/// Maps the table name text parsed from store SQL to the entity CLR type; an empty map
		/// means not loaded yet, which every reader checks.
		/// </summary>
		private Dictionary<string, Type> tableNameToType = new Dictionary<string, Type>();
		/// <summary>
		/// Maps the Name of the TableName built from each parsed name to that TableName; filled in
		/// the same pass as the type map.
		/// </summary>
		private Dictionary<string, TableName> tableNameShortStringToTableName = new Dictionary<string, TableName>();
		#endregion

		public void LoadPropertiesAndTableNames(ObjectContext cntx = null) // порядок имен важен — имя таблицы л.б. указано первым. Выбирается первое
		{
			lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
			{
				if (tableNameToType.Count == 0)
				{
					ObjectContext tContext = cntx ?? CreateContext();
					try
					{
						// Query properties are those whose type's base type name starts with
						// ObjectQuery.
						List<PropertyInfo> collectionProps = tContext.GetType().GetProperties().Where(x => x.PropertyType.BaseType.Name.StartsWith("ObjectQuery")).ToList();
						foreach (PropertyInfo prop in collectionProps)
						{
							object q = prop.GetGetMethod().Invoke(tContext, new object[] { });
							// ToTraceString gives the store SQL for the whole set, from which the
							// table name is cut.
							string sql = (string)q.GetType().GetMethod("ToTraceString").Invoke(q, new object[] { });
							// Получить имя таблицы
							string name = sql;
							// E.g. in 'SELECT ... FROM [dbo].[Orders] AS [Extent1]' the name
							// starts five characters after the last FROM, past 'FROM ', and ends
							// one character before AS, giving '[dbo].[Orders]'.
							int mbFInd = sql.LastIndexOf("FROM"); // Ищем последнее по вхождению FROM
							int mbSec = sql.IndexOf("AS", mbFInd + 2);
							name = sql.Substring(mbFInd + 5, mbSec - mbFInd - 6);
							// A later property with the same parsed name overwrites the earlier
							// type.
							tableNameToType[name] = prop.PropertyType.GetGenericArguments()[0];
							TableName tn = new TableName(name);
							tableNameShortStringToTableName[tn.Name] = tn;
						}
					}
					catch
					{
						throw;
					}
					finally
					{
						// Only a context created here is disposed; a passed-in context stays owned
						// by the caller.
						if (cntx == null) tContext.Dispose();
					}
				}
			}
		}

		public TableName GetTableNameByEntityType(Type type)
		{
			lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
			{
				if (tableNameToType.Count == 0) LoadPropertiesAndTableNames(null);
			// Reverse lookup by type; an unmapped type yields the default pair, whose null key is
			// cast to TableName.
			KeyValuePair<string, Type> pair = tableNameToType.FirstOrDefault(x => x.Value == type);
			return (TableName)pair.Key;
			}
		}

		public Type GetTypeByTableName(TableName tableName)
		{
			lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
			{
				if (tableNameToType.Count == 0) LoadPropertiesAndTableNames(null);
			// An unknown name throws KeyNotFoundException.
			return tableNameToType[(string)tableName];
		}
		}

		public TableName GetTableNameByName(string name)
		{
			lock (((System.Collections.ICollection)tableNameToType).SyncRoot)
			{
				if (tableNameShortStringToTableName.Count == 0) LoadPropertiesAndTableNames(null);
			// Lookup uses the short Name form and throws KeyNotFoundException for an unknown name;
			// the type map's lock guards it because both maps are filled together.
			return tableNameShortStringToTableName[name];
			}
		}

		public Type SerializedElementType
		{
			// Serialized elements are plain objects, either entities or XML strings.
			get { return typeof(Object); }
		}
		

		public PropertyInfo[] GetKeyProperties(Type type)
		{
            ObjectContext tContext;
            try
            {
                tContext = CreateContext();
            }
            catch (Exception e)
            {
                throw new TorsalinException("Ошибка получения контекста", e);
            }
            using (tContext)            
            {                
                // получить первичный ключ объекта
                var entTypes = tContext.MetadataWorkspace.GetItemCollection(DataSpace.CSpace).OfType<EntityType>();
                // Matches the conceptual entity type by simple name and maps each key member to
                // the CLR property of the same name, in metadata key order; a missing property
                // gives a null entry.
                var x = entTypes.FirstOrDefault(y => y.Name == type.Name);
                ReadOnlyMetadataCollection<EdmMember> keyMembers = x.KeyMembers;
                return keyMembers.Select(m => type.GetProperty(m.Name)).ToArray();                
            }

		}

		/// <summary>
		/// Instances already walked by CheckObjectForeignKeys in the current materialization; also
		/// the lock object that serializes materializations.
		/// </summary>
		private List<object> visitedObjects = new List<object>();

		#region ILinkingDataSerializer implementation
		public object Deserialize(object source, string typeFullName)
		{
            ObjectContext tContext;
            try
            {
                tContext = CreateContext();
            }
            catch (Exception e)
            {
                throw new TorsalinException("Ошибка получения контекста", e);
            }
            using (tContext)            
            {                
                var xml = source as string;
                var helper = RC.Get<IRawMessageKnownTypeHelper>();
                if (xml != null)
                {
                    // The type is taken from the known types by full name first, then from
                    // Type.GetType.
                    var type = helper.GetKnownTypes().FirstOrDefault(x => x.FullName == typeFullName) ?? System.Type.GetType(typeFullName);
                    DataContractSerializer serializer = new DataContractSerializer(type, helper.GetKnownTypes());
                    using (MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(xml)))
                    {
                        return serializer.ReadObject(ms);
                    }
                }
                else if (source != null && helper.GetKnownTypes().Contains(source.GetType()))
                {
                    return source;
                }
                else if (source.GetType().Assembly == tContext.GetType().Assembly)
                { //Из дочернего контейнера иногда приходит контейнер родительский
                    return source;
                }
                throw new NotSupportedException();
            }
		}

		public object[] SerializeData(TableName tableName, Dictionary<string, object> keyValues)
		{
			// Same as the string overload but takes an explicit key dictionary, so composite keys
			// can be given.
			return new[]{ MaterializeData(tableName, keyValues)};
		}
		#endregion
		

		public EntityStorageStatusEnum GetEntityStorageStatus(Type t)
		{
			using (ObjectContext tContext = CreateContext())
			{
				// Maps the type's table code: G is GlobalDictionary, L is LocalDictionary, and D,
				// S or any other code is Data.
				string tableTypeCode = GetTableType(this.GetTableNameByEntityType(t), tContext);
				switch (tableTypeCode)
				{
					case "G":
						return EntityStorageStatusEnum.GlobalDictionary;							
					case "L":
						return EntityStorageStatusEnum.LocalDictionary;
					default:
						return EntityStorageStatusEnum.Data;
				}
			}
		}
	}
}
