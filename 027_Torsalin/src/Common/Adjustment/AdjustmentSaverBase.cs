/*
 * Maps the public properties of an object to key-value records that a subclass reads from and
 * writes to storage, holding each value as JSON text. Fill and Save both reflect over the instance
 * into an ObjectProperties description first. They then load candidate records through LoadFromDb
 * and narrow them by key, subsystem, user and hardware. Fill picks one record per property by
 * closest scope and sets the property from its deserialized value. Save serializes the current
 * value of each property it does not skip onto a matching or new record and passes the batch to
 * SaveToDb. Loaded records are changed in place (IsNew, Value), so the objects LoadFromDb returned
 * are the ones SaveToDb later receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torsalin.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Common;

namespace Torsalin.Common.Adjustment
{
    /// <summary>
    /// Subclasses supply only storage: LoadFromDb returns candidate records and SaveToDb persists a
    /// batch, while all matching, reflection and JSON conversion happen in this class.
    /// </summary>
    public abstract class AdjustmentSaverBase : IAdjustmentSaver
    {
        private readonly ILog logger;

        /// <summary>
        /// Static, so these fields are shared by every instance of every subclass; the static
        /// constructor creates them once before first use.
        /// </summary>
        private readonly static Dictionary<string, Assembly> ResolvedLinkedTypes;
        private readonly static object lockObject;

        /// <summary>
        /// Sparar propertydatan till databasen
        /// </summary>
        protected abstract void SaveToDb(List<AdjustmentDatabaseRecord> propertiesToSave);

        /// <summary>
        /// Läs alla properties som används av detta object
        /// </summary>
        protected abstract IEnumerable<AdjustmentDatabaseRecord> LoadFromDb(string subSystemKey, string keyName, Guid? userId, string hardwareId);

        static AdjustmentSaverBase()
        {
            ResolvedLinkedTypes = new Dictionary<string, Assembly>();
            lockObject = new object();
        }

        protected AdjustmentSaverBase()
        {
        }

        /// <summary>
        /// As a type-resolve handler, returning null means this handler supplies no assembly for
        /// the requested type.
        /// </summary>
        private static Assembly CurrentDomain_TypeResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }

        /// <summary>
        /// Fyll objektet med databasedata
        /// </summary>
        /// <param name="AdjustmentControl">Instansen som ska fyllas med data</param>
        public void Fill(object AdjustmentControl, Guid? userId = null, string hardwareId = null)
        {
            // Fill and Save share this reflection step, so a property is described the same way
            // whether it is read or written.
            var myObject = GetObjectProperties(AdjustmentControl);
            FillObject(myObject, userId, hardwareId);
        }

        /// <summary>
        /// Sparar instansens properties om möjligt
        /// </summary>
        /// <param name="AdjustmentControl">Instansen som ska sparas</param>
        public void Save(object AdjustmentControl, Guid? userId = null, string hardwareId = null)
        {
            var myObject = GetObjectProperties(AdjustmentControl);
            SaveObject(myObject, userId, hardwareId);
        }

        /// <summary>
        /// Narrows scope step by step: exact user and hardware, then any record of that user, then
        /// any of that hardware, then any record with the key. Each Find takes the first match in
        /// list order. Example: records for Width in order (U,H), (U,null), (null,null); a call
        /// with user U and hardware X finds no exact match and returns (U,H) from the user step.
        /// </summary>
        private AdjustmentDatabaseRecord GetRecordFromDatabase(ObjectProperty myProperty, IEnumerable<AdjustmentDatabaseRecord> preLoadedData, Guid? userId = null, string hardwareId = null)
        {
            // ToList copies only the list, so setting IsNew below changes the caller's record
            // objects.
            var propDefs = preLoadedData.ToList();

            // A record whose KeyName, user and hardware match exactly is returned here, before
            // the broader user and hardware checks below.
            var record = propDefs.Find(x => myProperty.KeyName == x.KeyName && x.UserId == userId && x.HardwareId == hardwareId);
            if (record != null)
            {
                record.IsNew = false;
                return record;
            }

            // lägg till användare
            if (userId != null)
            {
                // This lookup and the two below are reached only when no record matches the exact
                // scope.
                record = propDefs.Find(x => myProperty.KeyName == x.KeyName && userId.Value == x.UserId);
                if (record != null)
                {
                    record.IsNew = false;
                    return record;
                }
            }

            // lägg till hardware ändring
            if (hardwareId != null)
            {
                // Reached when no user was given or no record carries that user.
                record = propDefs.Find(x => myProperty.KeyName == x.KeyName && hardwareId == x.HardwareId);
                if (record != null)
                {
                    record.IsNew = false;
                    return record;
                }
            }

            // Ignores user and hardware; null comes back when no record has the key, and Fill then
            // leaves the property unchanged.
            record = propDefs.Find(x => myProperty.KeyName == x.KeyName);
            if (record != null)
                record.IsNew = false;
            return record;
        }

        /// <summary>
        /// Builds the working set for one instance by asking LoadFromDb with the saver's class name
        /// as subsystem and the instance's class name as key, then collecting records in several
        /// passes. The passes overlap, so one record can be added more than once; later Find calls
        /// return the first copy.
        /// </summary>
        private List<AdjustmentDatabaseRecord> getRecordsFromDatabase(ObjectProperties objectProperties, Guid? userId = null, string hardwareId = null)
        {
            var propDefs = LoadFromDb(objectProperties.SubSystem, objectProperties.Instance.GetType().Name, userId, hardwareId).ToList();

            // Applies only to a SubSystem-typed object: records under this saver's subsystem keyed
            // by the instance's class name. For any other type the list starts empty.
            var dbRecords = propDefs.FindAll(x => (objectProperties.Type == AdjustmentType.SubSystem && x.SubSystem == objectProperties.SubSystem && x.KeyName == objectProperties.Instance.GetType().Name));

            // None replaces that list with every loaded record keyed by the class name, in any
            // subsystem.
            if (objectProperties.Type == AdjustmentType.None)
            {
                dbRecords = propDefs.FindAll(x => (x.KeyName == objectProperties.Instance.GetType().Name));
            }

            // lägg till användare
            if (userId != null)
            {
                // Records keyed by the class name for this user, in any subsystem and on any
                // hardware.
                var ur = propDefs.FindAll(x => x.KeyName == objectProperties.Instance.GetType().Name && userId == x.UserId);
                dbRecords.AddRange(ur);
            }

            // lägg till hardware ändring
            if(hardwareId != null)
            {
                var hr = propDefs.FindAll(x => x.KeyName == objectProperties.Instance.GetType().Name && hardwareId == x.HardwareId);
                dbRecords.AddRange(hr);
            }

            // lägg till hardware och user ändring
            if(hardwareId != null && userId != null)
            {
                var hur = propDefs.FindAll(x => x.KeyName == objectProperties.Instance.GetType().Name && hardwareId == x.HardwareId && userId == x.UserId);
                dbRecords.AddRange(hur);
            }

            // Makes sure that every property name with a loaded record has one in the result, so
            // GetRecordFromDatabase can find it later.
            foreach (var property in objectProperties.Properties)
            {
                // For a SubSystem-typed object the record must also carry the property's
                // subsystem, which is the saver's class name.
                var data = dbRecords.Find(x => x.KeyName == property.KeyName && (objectProperties.Type != AdjustmentType.SubSystem || x.SubSystem == property.SubSystem));
                if (data == null)
                {
                    // Falls back over all loaded records and takes the first whose key is the
                    // property name, whatever its subsystem, user or hardware.
                    data = propDefs.Find(x => (x.KeyName == property.KeyName) || (x.KeyName == property.KeyName && property.SubSystem == objectProperties.SubSystem));

                    if (data != null)
                    {
                        data.IsNew = false;
                        dbRecords.Add(data);
                    }
                }
                else
                {
                    data.IsNew = false;
                }
            }

            return dbRecords;
        }

        /// <summary>
        /// Properties without a record, or whose record has a null Value, keep their current value.
        /// Each property has its own try, so one failed conversion does not stop the rest.
        /// </summary>
        private void FillObject(ObjectProperties myObject, Guid? userId = null, string hardwareId = null)
        {
            var dbRecords = getRecordsFromDatabase(myObject, userId, hardwareId);
            // With no records at all the instance is left untouched.
            if (dbRecords == null || !dbRecords.Any())
                return;

            foreach (var property in myObject.Properties)
            {
                try
                {
                    var data = GetRecordFromDatabase(property, dbRecords, userId, hardwareId);

                    if (data != null)
                    {
                        if (data.Value != null)
                        {
                            // TypeName holds the assembly-qualified name that SaveObject wrote;
                            // Type.GetType returns null when it cannot resolve that name.
                            var type = Type.GetType(data.TypeName);
                            // The JSON of a StringCollection is read as a string array, and a
                            // StringCollection is rebuilt from it below when the target property
                            // has that type.
                            if (type == typeof(System.Collections.Specialized.StringCollection))
                            {
                                type = typeof(string[]);
                            }

                            var objValue = Newtonsoft.Json.JsonConvert.DeserializeObject(data.Value, type);

                            // A property that is itself string[] takes the array directly in the
                            // else branch.
                            if (type == typeof(string[]) && property.Info.PropertyType == typeof(System.Collections.Specialized.StringCollection))
                            {
                                /* hack to fix stringCollection */
                                var coll = new System.Collections.Specialized.StringCollection();
                                coll.AddRange(objValue as string[]);
                                property.Info.SetValue(myObject.Instance, coll, null);
                            }
                            else
                            {
                                property.Info.SetValue(myObject.Instance, objValue, null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logging is wrapped as well, so an error raised while logging cannot escape
                    // Fill.
                    try
                    {
                        if (this.logger != null)
                            this.logger.Error(ex);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Takes every public property of the runtime type. Attributes are read with inherit set to
        /// false, so an attribute on a base class or on an overridden member is not seen.
        /// </summary>
        private AdjustmentSaverBase.ObjectProperties GetObjectProperties(object instance)
        {
            var baseType = AdjustmentType.None;
            var type = instance.GetType();
            var list = new List<ObjectProperty>();

            var att1 = Attribute.GetCustomAttribute(type, typeof(AdjustmentAttribute), false) as AdjustmentAttribute;
            if (att1 != null)
            {
                baseType = att1.Type;
            }

            foreach (var pi in type.GetProperties())
            {
                // An attribute on the property wins over the class-level one; with neither, the
                // type is None.
                var propType = Attribute.GetCustomAttribute(pi, typeof(AdjustmentAttribute), false) as AdjustmentAttribute;

                var myType = AdjustmentType.None;
                // GetType() here runs on the saver, so the property's SubSystem is the saver's
                // class name, not the instance's.
                var prop = new ObjectProperty(pi, GetType().Name);

                if (propType != null)
                {
                    myType = propType.Type;
                }
                else
                {
                    myType = baseType;

                }
                prop.Type = myType;

                list.Add(prop);
            }

            // Generic type names end in a backtick and arity, so this matches AdjustmentControl<T>
            // for any T. Properties assignable to IEnumerable<object> are dropped: a List<string>
            // property is excluded, but a string property (IEnumerable<char>) is kept. The added
            // entries get no Type from any attribute.
            if (type.Name.StartsWith("AdjustmentControl`1"))
            {
                // dynamic binds at run time; an instance without a GetProperties method fails here
                // with a binder exception.
                var control = instance as dynamic;  // all "AdjustmentControl<T>"
                var properties = (from x in (IEnumerable<PropertyInfo>)control.GetProperties()
                                  where typeof(IEnumerable<Object>).IsAssignableFrom(x.PropertyType) == false
                                  select new ObjectProperty(x, GetType().Name));

                list.AddRange(properties);
            }
            // SubSystem is the saver's class name and Type is the class-level attribute value.
            // When the instance has no AdjustmentAttribute, Type is None.
            return new ObjectProperties(instance)
            {
                SubSystem = GetType().Name,
                Type = baseType,
                Properties = list,
            };
        }



        /// <summary>
        /// Serializes every property of the object to JSON and sets it on the matching record. New
        /// and existing records are passed to SaveToDb.
        /// </summary>
        private void SaveObject(ObjectProperties myObject, Guid? userId = null, string hardwareId = null)
        {
            var objectProperties = getRecordsFromDatabase(myObject, userId, hardwareId);

            var list = new List<AdjustmentDatabaseRecord>();
            foreach (var propDefs in myObject.Properties)
            {
                // A property's own type takes precedence; None on the property falls back to the
                // object's class-level type.
                var type = propDefs.Type != AdjustmentType.None ? propDefs.Type : myObject.Type;
                var subSystem = myObject.SubSystem;

                // Dont save global properties to specific user or hardware
                if(type == AdjustmentType.Global)
                {
                    // Example: Save(obj, userId: U) skips every Global property, while Save(obj)
                    // writes each one under [GLOBAL].
                    if (hardwareId != null || userId != null)
                        continue;

                    subSystem = "[GLOBAL]";
                }
                // Dont save local properties to other users
                else if (type == AdjustmentType.Local && propDefs.Info.Name != "TestHardwareMode")
                {
                    // Local properties are written only when a user is given. The property named
                    // TestHardwareMode bypasses this branch and keeps the saver's subsystem.
                    if (userId == null)
                        continue;

                    subSystem = "[GLOBAL]";
                }

                var propName = propDefs.Info.Name;
                // Matches by key name only, so an existing record keeps its own SubSystem, UserId,
                // HardwareId and TypeName, and only its Value is overwritten.
                var dbRecord = objectProperties.Find(x => x.KeyName == propName);
                if (dbRecord == null)
                {
                    dbRecord = new AdjustmentDatabaseRecord();
                    dbRecord.IsNew = true;
                    dbRecord.KeyName = propName;
                    dbRecord.SubSystem = subSystem;
                    // FillObject later passes this assembly-qualified name to Type.GetType.
                    dbRecord.TypeName = propDefs.Info.PropertyType.AssemblyQualifiedName;

                    // Global records keep a null user and a null hardware.
                    if (type != AdjustmentType.Global)
                    {
                        dbRecord.UserId = userId;
                        dbRecord.HardwareId = hardwareId;
                    }
                }

                // The value is read by reflection at save time; a null value becomes the JSON text
                // null, which Fill turns back into null.
                var ser = Newtonsoft.Json.JsonConvert.SerializeObject(propDefs.Info.GetValue(myObject.Instance, null));

                dbRecord.Value = ser;
                propDefs.Value = ser;
                list.Add(dbRecord);
            }

            // Existing records, which had their Value changed above, are in this list as well.
            SaveToDb(list);
        }

        #region "Datastorage"

        /// <summary>
        /// One stored setting: the JSON Value plus the TypeName needed to read it back, scoped by
        /// SubSystem, UserId and HardwareId. IsNew is true only for records created in SaveObject;
        /// records matched during loading are set to false.
        /// </summary>
        protected class AdjustmentDatabaseRecord
        {
            public Guid AdjustmentId { get; set; }

            public string KeyName { get; set; }

            public string SubSystem { get; set; }

            public string TypeName { get; set; }

            public Guid? UserId { get; set; }

            public String Value { get; set; }

            public string HardwareId { get; set; }

            public bool IsNew { get; set; }
        }

        #endregion

        #region "Object modell"

        /// <summary>
        /// Reflection result for one instance: the instance itself, its subsystem, its class-level
        /// type and its property list.
        /// </summary>
        private class ObjectProperties
        {
            private object instance;
            private string subSystem;
            private AdjustmentType type;
            private List<ObjectProperty> properties;

            public ObjectProperties(object instance)
            {
                this.Instance = instance;
            }

            public object Instance
            {
                get { return this.instance; }
                private set { this.instance = value; }
            }
            public string SubSystem
            {
                get { return this.subSystem; }
                set { this.subSystem = value; }
            }
            public AdjustmentType Type
            {
                get { return this.type; }
                set { this.type = value; }
            }
            public List<ObjectProperty> Properties
            {
                get { return this.properties; }
                set { this.properties = value; }
            }

            /// <summary>
            /// Creates the list on first use, because the constructor leaves it null.
            /// </summary>
            public void AddProperty(ObjectProperty property)
            {
                if (this.properties == null)
                {
                    this.properties = new List<ObjectProperty>();
                }

                this.Properties.Add(property);
            }
        }

        /// <summary>
        /// One reflected property; records are matched on its KeyName, which starts as the property
        /// name.
        /// </summary>
        private class ObjectProperty
        {
            public ObjectProperty(PropertyInfo info, string subSystem)
            {
                this.Info = info;
                this.SubSystem = subSystem;
                // A null info gives a null KeyName instead of throwing.
                this.KeyName = info != null ? info.Name : null;
            }

            private string subSystem;
            private string keyName;
            private object value;
            private AdjustmentType type;
            private PropertyInfo propertyInfo;
            
            public string SubSystem
            {
                get { return this.subSystem; }
                set { this.subSystem = value; }
            }
            public string KeyName
            {
                get { return this.keyName; }
                set { this.keyName = value; }
            }
            public object Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
            public AdjustmentType Type
            {
                get { return this.type; }
                set { this.type = value; }
            }
            public PropertyInfo Info
            {
                get { return this.propertyInfo; }
                set { this.propertyInfo = value; }
            }

        }

        #endregion
    }
}
