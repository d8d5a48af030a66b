/*
 * Compares two objects by reflection and returns an ObjectDifference describing what changed, or
 * null when nothing is reported. FindDifferences is the entry point: it fills in defaults for
 * every optional argument and then hands everything to ScanObject, which lives in another part of
 * this partial class. Those defaults are a list of excluded types, an empty list of excluded
 * objects, a scan tree built from the DodProvider object definition, and lists of primitive field
 * names. scanCollections handles one list-valued property: items present on only one side become
 * Remove or Add entries, and elements paired by position are compared through ScanObject. The
 * exclusion lists, scan tree and field-name collections are passed on as the same instances, so an
 * exclusion added while building the tree is seen by the whole scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.Logging;
using Torsalin.MetaData.Configuration;
using Ionic.Zip;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.Report;
using Torsalin.MetaData;
using Torsalin.MetaData.Interfaces;
using System.Linq.Expressions;
using Torsalin.MetaData.Helpers;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Security.Cryptography;
using Torsalin.Processing;
using System.Management;
using System.Net.NetworkInformation;
namespace Torsalin.Processing
{
    /// <summary>
    /// Класс поиска различий между объектами
    /// </summary>
    public partial class ObjectsDifferenceFinder
    {
        /// <summary>
        /// Используя рефлексию ищет различия между объектами если типы объектов не совпадают, то исследуются их общие свойства
        /// </summary>
        /// <param name="original"> исходная модель данных</param>
        /// <param name="modified"> модифицированная модель данных</param>
        /// <returns></returns>
        public static ObjectDifference FindDifferences(
            object original,
            //исходная модель данных
            object modified,
            //модифицированная модель данных 
            bool onlyDodProperties,
            ScanTypesList scanTypesAsTree = null,
            IList<Type> typesNotToScan = null,
            IList<object> objectsNotToScan = null,
            Dictionary<string, List<string>> badFieldsDictionary = null,
            List<string> badFieldsForCurrent = null)
        //флаг, указывающий, что разница ищется только по свойствам, для которых определено DOD


        {
            // Running counter passed by reference into ScanObject; it starts at zero for each
            // top-level comparison.
            int count = 0;
            // сравниваемых объектов

            if (modified == null)
            {
                // Without a modified object there is nothing to compare, so no difference object
                // is produced.
                return null;
            }
            // The default exclusion list is used only when the caller passes none; a
            // caller-supplied list is used as is and may still be extended while the scan tree is
            // built below.
            if (typesNotToScan == null)
            {
                typesNotToScan = new List<Type>();
                typesNotToScan.Add(typeof(SsmModification));
                typesNotToScan.Add(typeof(SsmChangeType));
                typesNotToScan.Add(typeof(SsmComment));
                typesNotToScan.Add(typeof(SsmChangedObject));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Eli.EliTemplate));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Eli.Entity.EliTemplateEntity));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Entity.ModificationRule));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Entity.ModificationRuleCondition));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Entity.ModificationRuleSelector));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Entity.ModificationRuleValue));
                typesNotToScan.Add(typeof(ClearedLogItem));
                typesNotToScan.Add(typeof(ConfigurationRow));
                typesNotToScan.Add(typeof(ItemType));
                typesNotToScan.Add(typeof(MenuElement));
                typesNotToScan.Add(typeof(Torsalin.MetaData.Configuration.Entity.ModificationScript));
            }
            if (objectsNotToScan == null)
            {
                objectsNotToScan = new List<object>();
            }

            // The definition is looked up by the runtime type of original, not of modified, so the
            // two objects may be of different types.
            ObjectDefinition dod = DodProvider.GetObjectDefinition(original.GetType());
            
            // When the definition names a parent property for child objects, the definition of
            // that parent property's type is used for the rest of the comparison instead.
            if (dod != null && dod.ChildObjectParentProperty != null)
            {
                dod = DodProvider.GetObjectDefinition(dod.ChildObjectParentProperty.PropertyType);
            }
            // The scan tree is built only when the caller supplies none and a definition exists;
            // it starts with the modified object's type and then gains entries from each child
            // property that has a native type.
            if (scanTypesAsTree == null && dod != null && modified != null)
            {
                scanTypesAsTree = new ScanTypesList();
                scanTypesAsTree.Add(modified.GetType());
                foreach (var prop in dod.Properties.Where(x => x.NativeType != null && x.PropertyType == "child"))
                {
                    var subDOD = DodProvider.GetObjectDefinition(DodProvider.GetNativeType(prop));
                    if (subDOD != null)
                    {
                        // Properties without a native type are treated here as primitives; their
                        // PropertyInfo objects are the candidates for the scan tree.
                        List<PropertyInfo> subPrimitives = subDOD.Properties.Where(x => x.NativeType == null).Select(x => x.PropertyInfo).ToList();
                        foreach (var subProp in subPrimitives.ToList())
                        {
                            var setMethod = subProp.GetSetMethod(true);
                            // Skips properties that cannot be written from this assembly's point
                            // of view: no setter, a private setter, a protected one (IsFamily) or
                            // a private protected one (IsFamilyAndAssembly); internal and
                            // protected internal setters pass.
                            if (subProp.CanWrite == false || setMethod == null || setMethod.IsPrivate
                                ||  setMethod.IsFamily || setMethod.IsFamilyAndAssembly)
                            {
                                continue;
                            }
                            if (prop.IsCollection)
                            {
                                // For collection child properties each primitive's type is
                                // registered under the collection's type; if AddType reports
                                // failure, the collection type is added to the exclusion list
                                // once, guarded by the Contains check against duplicates.
                                if (!scanTypesAsTree.AddType(prop.Type, subProp.PropertyType))
                                {
                                    if (!typesNotToScan.Contains(prop.Type))
                                    {
                                        typesNotToScan.Add(prop.Type);
                                    }
                                }
                                continue;
                            };
                            // Reached only for non-collection child properties; the removal
                            // affects the list, not the copy made by ToList that the loop
                            // enumerates, so iteration is not disturbed.
                            subPrimitives.Remove(subProp);
                        }
                    }
                }
            }

            // An empty dictionary is treated like a missing one and rebuilt from scratch; keys are
            // full type names and values are lists of property names.
            if (badFieldsDictionary == null || badFieldsDictionary.Count() == 0)
            {
                badFieldsDictionary = new Dictionary<string, List<string>>();
                badFieldsDictionary.Add(original.GetType().FullName, new List<string>());
                string sourceNode = original.GetType().FullName;
                ObjectDefinition dodFordictionary = DodProvider.GetObjectDefinition(original.GetType());
                // The name is parsed only when the definition for original's own type is the one
                // chosen above, that is, when no parent redirection happened; otherwise
                // typeFullName stays null and the dictionary keeps just the empty entry for
                // original's type.
                string typeFullName = dodFordictionary == dod ?  TypesHelper.ParseTypeName(sourceNode) : null;
                if (typeFullName != null)
                {
                    foreach (var prop in dodFordictionary.Properties)
                    {
                        if (prop.PropertyType == "primitive")
                        {
                            // For example, with a parsed name A.B and a primitive property Owner,
                            // the source type name is checked against A.B+OwnerLink,
                            // A.B+OwnerTreeItem, A.B.OwnerLink and A.B.OwnerTreeItem.
                            if (sourceNode == typeFullName + "+" + prop.Name + "Link" ||
                                sourceNode == typeFullName + "+" + prop.Name + "TreeItem" || sourceNode == typeFullName + "." + prop.Name + "Link" || sourceNode == typeFullName + "." + prop.Name + "TreeItem")
                            {
                                badFieldsDictionary[sourceNode].Add(prop.Name);
                            }
                            else
                            {
                                badFieldsDictionary[original.GetType().FullName].Add(prop.Name);
                            }
                        }
                        else if (prop.PropertyType == "child" && prop.NativeType != null)
                        {
                            // Both branches leave an empty list under the child type's name, so a
                            // type reached through several properties ends with a single empty
                            // entry and Add never throws on a duplicate key.
                            if (!badFieldsDictionary.ContainsKey(prop.NativeType.FullName))
                            {
                                badFieldsDictionary.Add(prop.NativeType.FullName, new List<string>());
                            }
                            else
                            {
                                badFieldsDictionary[prop.NativeType.FullName] = new List<string>();
                            }
                        }
                        else if (prop.PropertyType == "parent" && prop.NativeTypes != null)
                        {
                            // Parent properties can name several native types; each gets its own
                            // empty entry by the same add-or-reset rule.
                            foreach (var nativeType in prop.NativeTypes)
                            {
                                if (!badFieldsDictionary.ContainsKey(nativeType.FullName))
                                {
                                    badFieldsDictionary.Add(nativeType.FullName, new List<string>());
                                }
                                else
                                {
                                    badFieldsDictionary[nativeType.FullName] = new List<string>();
                                }
                            }
                        }
                    }
                }
            }

            // When not supplied, the list holds the names of every primitive property of the
            // chosen definition, and stays empty if there is no definition.
            if (badFieldsForCurrent == null)
            {
                badFieldsForCurrent = new List<string>();
                if (dod != null)
                {
                    foreach (var prop in dod.Properties)
                    {
                        if (prop.PropertyType == "primitive")
                        {
                            badFieldsForCurrent.Add(prop.Name);
                        }
                    }
                }   
            }
            //строим список различий, только если содержат различия, все положим в результат
            var result = ScanObject(original, modified, dod, 0, ref count, onlyDodProperties, scanTypesAsTree, typesNotToScan, objectsNotToScan, badFieldsDictionary, badFieldsForCurrent);

            // The scan result is returned only if it is an ObjectDifference; any other result type
            // yields null through the as cast.
            if (result != null)
                return result as ObjectDifference;
            return null;
        }

        /// <summary>
        /// Сравнение коллекций
        /// </summary>
        /// <param name="original">свойство объекта исходных данных</param>
        /// <param name="modified">свойство объекта модифицированного</param>
        /// <param name="cm">исходный объект</param>
        /// <returns></returns>
        private static CollectionPropertyDifference scanCollections(
            object original,
            //свойство объекта исходных данных
            object modified,
            //свойство объекта модифицированных данных
            object cm,
            //исходный объект
            bool onlyDodProperties,
            //флаг указывающий, что разница ищется только по свойствам, для которых определено DOD
            ScanTypesList scanTypesAsTree = null,
            //перечень типов, которые нужно сканировать
            IList<Type> typesNotToScan = null,
            IList<object> objectsNotToScan = null,
            Dictionary<string, List<string>> badFieldsDictionary = null,
            List<string> badFieldsForCurrent = null)
        {
            //объект в котором будем хранить результаты сравнения
            CollectionPropertyDifference result = null;
            //исходные поля
            var prop = original as PropertyInfo;
            //обьект сравнения оригинального и модифицированного списков
            ArrayDifferenceFinder df = new ArrayDifferenceFinder();
            //приводим полученный объект к масиву (так как исходно этот свойство описано как список)
            var itemsOriginal = ((IList)(prop.GetValue(cm, null))).ToArray();
            //приводим полученный объект к масиву (так как исходно этот свойство описано как список)
            var itemsModified = ((IList)prop.GetValue(modified, null)).ToArray();

            //выясняем какие элементы удалены
            var removedItems = df.Difference(itemsModified, itemsOriginal);
            //выясняем какие элементы добавлены
            var addedItems = df.Difference(itemsOriginal, itemsModified);


            //если есть различия по спискам (количества элементов или по наличия элементов), то создаем объект с результатами сравнения
            if (removedItems.Any() || addedItems.Any() || itemsModified != itemsOriginal)
            {
                // The list is read through PropertyInfo.GetValue on both owners, so the same
                // property must exist on cm's and modified's types, and both values must be IList.
                result = new CollectionPropertyDifference { PropertyName = prop.Name };
                // original is the PropertyInfo here, so OriginalType is taken from the owner cm,
                // while CurrentType is the modified owner's type.
                result.OriginalType = cm.GetType();
                result.CurrentType = modified.GetType();
                //обработка добавленных и удаленных элементов
                foreach (var item in removedItems)
                {
                    // Each item that Difference returned for the modified-versus-original call is
                    // recorded as a removal, carrying its own id from GetObjectId.
                    result.Add(new ObjectDifference(item, PropertyAction.Remove, prop.Name)
                    {
                        OriginalType = cm.GetType(),
                        CurrentType = modified.GetType(),
                        CurrentObjectId = GetObjectId(item)
                    });
                }
                // Items from the reverse call are recorded as additions in the same form.
                foreach (var item in addedItems)
                {
                    result.Add(new ObjectDifference(item, PropertyAction.Add, prop.Name)
                    {
                        OriginalType = cm.GetType(),
                        CurrentType = modified.GetType(),
                        CurrentObjectId = GetObjectId(item)
                    });
                }
                //обработка списков, которые остались неизменными
                int count = 0;
                // Fresh enumerators are taken over the property values rather than the arrays, so
                // elements are compared strictly by position.
                var enumOriginal = (IEnumerator)((IList)prop.GetValue(cm, null)).GetEnumerator();
                var enumModified = ((IList)prop.GetValue(modified, null)).GetEnumerator();
                // Pairing stops at the shorter list; for example, 3 original and 5 modified
                // elements give 3 element comparisons, while the extra 2 can only appear through
                // the Add entries above.
                while (enumOriginal.MoveNext() && enumModified.MoveNext())
                {
                    // No object definition is passed for elements, so ScanObject works on each
                    // element pair without one.
                    var diff = ScanObject(enumOriginal.Current, enumModified.Current, null, count, ref count, onlyDodProperties, scanTypesAsTree, typesNotToScan, objectsNotToScan, badFieldsDictionary, badFieldsForCurrent);
                    if (diff != null)
                    {
                        // Element differences are wrapped with the property name and the owners'
                        // types so they can be told apart from Add and Remove entries.
                        result.Add(new ObjectDifference(diff, prop.Name)
                        {
                            OriginalType = cm.GetType(),
                            CurrentType = modified.GetType()
                        });
                    }
                }

                // A collection result with no recorded changes is discarded, so callers receive
                // null rather than an empty difference.
                if (!result.Changes.Any())
                {
                    result = null;
                }
            }

            return result;
        }
    }
}
