/*
 * Turns XML configuration elements into data source definitions, which describe where a property
 * or parameter gets its value, what shape the result has and which filters and queries apply.
 * GetDataSource does the work: it first picks a source type from a child element name, then either
 * accepts only filter children (for parent collection and owner sources) or walks every child
 * element, setting fields by tag name and collecting filter groups. It then fills in result types,
 * checks required fields, and may swap the result for a property data definition. GetParameters,
 * GetFilter and DefaultRuleParser are thin entry points that pass their nodes into GetDataSource
 * or FillFilterGroup.
 */
using Torsalin.MetaData.Interfaces;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration;
using System.Xml.Linq;
using Torsalin.MetaData.Querying;
using System.Xml;
using NLog;
using Torsalin.Common;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public static partial class DataSourceReader
    {
        /// <summary>
        /// typeOfDodObject sets the element type for collection and owner results, while
        /// typeOfDodProperty is used only for current_property_value. Throws when a tag is unknown,
        /// when a required attribute or model is missing, or when a row number is not an integer.
        /// </summary>
        public static IDataDefinition GetDataSource(XElement dsNode, Type typeOfDodObject, Type typeOfDodProperty)
        {
            DataSourceDefinition retDef = null;
            // The lambda compares a child element's local name, ignoring case, against each
            // SourceTypeEnum name, so an element named "owner" selects Owner. The break leaves
            // only the enum loop.
            dsNode.Elements().ForFirstOrOnce(x =>
            {
                foreach (DataSourceDefinition.SourceTypeEnum enumVal in Enum.GetValues(typeof(DataSourceDefinition.SourceTypeEnum)))
                {
                    if (String.Equals(x.Name.LocalName, enumVal.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        retDef = new DataSourceDefinition();
                        retDef.TypeOfSource = enumVal;
                        break;
                    }
                }
            });
            // When no child name matched an enum value, the source starts as a plain DataSource,
            // which later needs a modelname.
            if (retDef == null)
            {
                retDef = new DataSourceDefinition();
                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.DataSource;
            }
            // These two source types need no model or table, so every child must be in filter
            // format, and a single other child makes the whole definition fail.
            if (retDef.TypeOfSource == DataSourceDefinition.SourceTypeEnum.ParentCollection || retDef.TypeOfSource == DataSourceDefinition.SourceTypeEnum.Owner)
            {
                //Only thing that makes sence is filter (all other properties are not neded)
                System.Collections.Generic.List<XElement> notExpectedP = dsNode.Elements().Where(x => !IsInFilterFormat(x)).ToList();
                if (notExpectedP.Count > 0)
                {
                    // Aggregate joins the offending tag names with commas. It is safe here because
                    // the list was just checked to be non-empty.
                    throw new NotSupportedException("For DataSources with Type ParentCollection and Owner only filters are supported! This datasource type does not support this:" + notExpectedP.Select(x => x.Name.LocalName).Aggregate((x, y) => x + ", " + y));
                }
                if (retDef.TypeOfSource == DataSourceDefinition.SourceTypeEnum.ParentCollection)
                {
                    retDef.ResultType = DataSourceDefinition.ResultTypes.List;
                    retDef.EndType = typeof(IList<>).MakeGenericType(typeOfDodObject);
                }
                if (retDef.TypeOfSource == DataSourceDefinition.SourceTypeEnum.Owner)
                {
                    retDef.ResultType = DataSourceDefinition.ResultTypes.Element;
                    retDef.EndType = typeOfDodObject;
                }
            }
            else
            {
                // The first delegate handles tags by lowercased name. The second delegate builds a
                // filter group from an element in filter format.
                dsNode.Elements().ForEach((x) =>
                {
                    switch (x.Name.LocalName.ToLower())
                    {
                        case "format":
                            {
                                // The element's text is passed unchanged to ValueFormatDefinition.
                                retDef.TargetFormat = new ValueFormatDefinition(x.Value);
                                break;
                            }
                        case "objectdefinition":
                            {
                                // The name attribute is checked here, and the ObjectDefinition
                                // check further down repeats it for sources that reach that type
                                // another way.
                                XAttribute objNameAtt = x.Attribute("name");
                                if (objNameAtt == null)
                                {
                                    throw new Exception("Attribute name for tag ObjectDefinition is obligatory");
                                }
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.ObjectDefinition;
                                retDef.ObjectDefinitionName = objNameAtt.Value;
                                break;
                            }

                        // Several tags below write TypeOfSource, ResultType and EndType, so when
                        // more than one appears, the one the delegate sees last sets them.
                        case "filter_parent":
                            {
                                retDef.ResultType = DataSourceDefinition.ResultTypes.List;
                                retDef.EndType = typeof(IList<>).MakeGenericType(typeOfDodObject);
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.ParentCollection;
                                break;
                            }

                        case "element_parent":
                            {
                                retDef.ResultType = DataSourceDefinition.ResultTypes.Element;
                                retDef.EndType = typeOfDodObject;
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.Owner;
                                break;
                            }

                        case "modelname":
                            {
                                // The name must resolve to a type and then to a MetaLib object
                                // definition. Later, that definition replaces EndType for
                                // DataSource sources.
                                retDef.SourceObjectName = x.Value;
                                Type modelType = ExpressionHelpers.GetTypeForName(x.Value);
                                if (modelType == null)
                                {
                                    throw new Exception("Cant find DOD with name: " + x.Value);
                                }
                                retDef.MetaDefForSourceObjectName = MetaLib.Instance.GetObjectDefinition(modelType, false);
                                break;
                            }

                        // These tags are accepted without effect on the definition. Without these
                        // cases they would reach the default branch and throw
                        // NotSupportedException.
                        case "sameresult":
                            break;

                        case "cached":

                            break;

                        case "filter":

                            break;

                        case "found":

                            break;

                        case "start_row":
                            {
                                // int.Parse throws on non-numeric or out-of-range text, which
                                // aborts the whole read.
                                retDef.PageStart = int.Parse(x.Value);
                                break;
                            }

                        case "end_row":
                            {
                                retDef.PageEnd = int.Parse(x.Value);
                                break;
                            }

                        case "tablename":
                            {
                                // Setting a table name makes the source a DataSource again, even
                                // after an earlier tag chose another type, but it keeps any
                                // ResultType and EndType set earlier.
                                retDef.SourceTableName = x.Value;
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.DataSource;
                                break;
                            }

                        case "filter_current":
                            {
                                retDef.ResultType = DataSourceDefinition.ResultTypes.List;
                                retDef.EndType = typeof(IList<>).MakeGenericType(typeOfDodObject);
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.CurrentCollection;
                                break;
                            }
                        case "element_current":
                            {
                                retDef.ResultType = DataSourceDefinition.ResultTypes.Element;
                                retDef.EndType = typeof(IList<>).MakeGenericType(typeOfDodObject);
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.CurrentCollection;
                                break;
                            }
                        case "current_property_value":
                            {
                                retDef.ResultType = DataSourceDefinition.ResultTypes.Element;
                                retDef.TypeOfSource = DataSourceDefinition.SourceTypeEnum.PropertyValue;
                                // EndType is the property's own type. When called from
                                // GetParameters this is typeof(void).
                                retDef.EndType = typeOfDodProperty;
                                break;
                            }

                        case "queries":
                            {
                                // Each child of the queries element is parsed as its own request
                                // message and appended in document order.
                                System.Collections.Generic.List<XElement> queries = x.Elements().ToList();

                                queries.ForEach((y) => retDef.Querries.Add(IOHelpers.ParseRequestMessage(y)));
                                break;
                            }

                        default:
                            {
                                throw new NotSupportedException("Can not understand node: " + x.Name.LocalName);
                            }
                    }
                },
                       (x) =>
                       {
                           if (IsInFilterFormat(x))
                           {
                               // A fresh And group is created for every filter-format element, so
                               // when several appear only the last group stays on retDef.Filter.
                               retDef.Filter = new DataSourceFilterGroupDefinition(DataSourceFilterGroupDefinition.GroupCombineType.And);
                               FillFilterGroup(x, null, retDef.Filter, retDef);
                           }

                       });

                // Fallback for sources that set no EndType: a List result becomes non-generic
                // IList, and anything else becomes Object. For example, a bare modelname with no
                // type-setting tag reaches the later DataSource override instead of keeping this
                // value.
                if (retDef.EndType == null)
                {
                    if (retDef.ResultType == DataSourceDefinition.ResultTypes.List)
                    {
                        retDef.EndType = typeof(IList);
                    }
                    else
                    {
                        retDef.EndType = typeof(Object);
                    }
                }
                // This runs after the fallback, so for a DataSource with a model the result is
                // always a typed list. A modelname of a type whose system type is T yields
                // IList<T>, replacing any earlier EndType.
                if (retDef.MetaDefForSourceObjectName != null)
                {
                    //TypeOfSource set means resulttype and endtype are set by specific sources
                    if (retDef.TypeOfSource == DataSourceDefinition.SourceTypeEnum.DataSource)
                    {
                        retDef.ResultType = DataSourceDefinition.ResultTypes.List;
                        retDef.EndType = typeof(IList<>).MakeGenericType(retDef.MetaDefForSourceObjectName.GetSystemType());
                    }
                }

                // Final checks run only for the two types that need extra input. Other source
                // types are returned without further validation.
                switch (retDef.TypeOfSource)
                {
                    case DataSourceDefinition.SourceTypeEnum.DataSource:
                        {
                            if (retDef.MetaDefForSourceObjectName == null)
                            {
                                throw new System.Exception("No modelname attribute found which is required for DataSource!");
                            }
                            break;
                        }
                    case DataSourceDefinition.SourceTypeEnum.ObjectDefinition:
                        {
                            if (retDef.ObjectDefinitionName == null)
                            {
                                throw new System.Exception("No name attribute found which is required for ObjectDefinition!");
                            }
                            break;
                        }
                }
            }
            // When the definition can be expressed as a property data definition, that object is
            // returned in its place. Otherwise the DataSourceDefinition itself is returned.
            IDataDefinition ipType = retDef.AsIPropertyDataDefinition();
            if (ipType != null)
            {
                retDef = null;
                return ipType;
            }
            else
            {
                return retDef;
            }
        }
        /// <summary>
        /// Each child of paramsNode becomes one data source, in document order. Passing
        /// typeof(void) as the property type means current_property_value parameters end with
        /// EndType void.
        /// </summary>
        public static List<IDataDefinition> GetParameters(XElement paramsNode, Type typeOfCurrentObject)
        {
            var retList = new List<IDataDefinition>();
            foreach (XElement x in paramsNode.Elements())
            {
                retList.Add(GetDataSource(x, typeOfCurrentObject, typeof(void)));
            }
            return retList;
        }
        /// <summary>
        /// Both arguments are cast from Object, so a non-XElement node or a non-string name throws
        /// InvalidCastException before the lookup.
        /// </summary>
        private static string getObligatoryAttribute(Object dsNode, Object atrName)
        {
            var atr = ((XElement)dsNode).Attribute((String)atrName);
            if (atr == null)
            {
                // A missing attribute is reported as an XmlException naming both the attribute and
                // the element.
                throw new XmlException("Attribute " + (string)atrName + " is required for element " + ((XElement)dsNode).Name.LocalName);
            }
            else
            {
                return atr.Value;
            }
        }
        /// <summary>
        /// Builds a filter group from a filter node without an owning data source, so
        /// FillFilterGroup receives null for it and the current object type instead.
        /// </summary>
        public static DataSourceFilterGroupDefinition GetFilter(XElement filterNode, Type typeOfCurrentObject)
        {
            var typeAttr = filterNode.Attribute("type");
            DataSourceFilterGroupDefinition.GroupCombineType? type = null;
            if (typeAttr != null)
            {
                // Enum.Parse here matches case-sensitively and throws ArgumentException on an
                // unknown combine type. When the attribute is missing, a null type is passed to
                // the group constructor.
                type = (DataSourceFilterGroupDefinition.GroupCombineType)Enum.Parse(typeof(DataSourceFilterGroupDefinition.GroupCombineType), typeAttr.Value);
            }
            var retGroup = new DataSourceFilterGroupDefinition(type);
            FillFilterGroup(filterNode, null, retGroup, null, typeOfCurrentObject);
            return retGroup;
        }
    }
    internal class DefaultRuleParser
    {
        /// <summary>
        /// Only the first child of propNode is read, and First throws InvalidOperationException
        /// when there is none. The object type and property type are passed in swapped parameter
        /// order to match GetDataSource.
        /// </summary>
        public IDataDefinition ParseDefaultRule(XElement propNode, Type PropType, Type typeOfCurrentObject)
        {
            return DataSourceReader.GetDataSource(propNode.Elements().First(), typeOfCurrentObject, PropType);
        }
    }
}
