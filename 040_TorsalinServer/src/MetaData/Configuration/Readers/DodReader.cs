/*
 * Builds an ObjectDefinition from one XML definition element. ReadDod creates the object, then
 * fillCommonParams sets its scalar settings and fillProperties adds its properties and keys
 * through the two public static builders, which other callers can also use with a different
 * reflected type. Every attribute read goes through getAt, which takes an attribute or else a
 * same-named child element, expands config macros and trims. The static builders deserialize each
 * Property element with XSerializer after rewriting its text in place, and merge entries that
 * redefine earlier ones. fillValidators, fillMethods and fillTriggers read their own sections into
 * the definition's collections in the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Configuration;
using System.Xml.Linq;
using System.Reflection;
using Torsalin.MetaData.Dod;
using Torsalin.MetaData.Configuration.Parsers;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using System.Collections;
using Torsalin.MetaData.Runtime;
using Torsalin.MetaData.Helpers;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    /// <summary>
    /// Holds no fields. Instance methods exist mainly to reach getAt, so the static key builder
    /// creates a throwaway instance to call it.
    /// </summary>
    public class DodReader
    {
        public DodReader()
        {
        }

        
        /// <summary>
        /// Common settings are filled before properties and keys. A missing CacheType throws
        /// ApplicationException from fillCommonParams, so no definition comes back in that case.
        /// </summary>
        public ObjectDefinition ReadDod(XElement node)
        {
            var retObj = new ObjectDefinition();

            fillCommonParams(node, ref retObj);

            fillProperties(node,  ref retObj );

            return retObj;
        }

        /// <summary>
        /// Each value comes from getAt, so it may be given as an attribute or as a child element.
        /// Anything absent is null, and anything present is macro-expanded and trimmed.
        /// </summary>
        void fillCommonParams(XElement dodNode, ref ObjectDefinition retObj) {

            retObj.Name = getAt(dodNode, "Name");
            string table = getAt(dodNode, "Table");
            retObj.Mask = getAt(dodNode, "Mask");
            retObj.NameProperty = getAt(dodNode, "NameProperty");

            // Table is assigned only when non-blank; otherwise the value the new object already
            // holds is kept.
            if (!string.IsNullOrWhiteSpace(table)) { 
                retObj.Table = table;
            }

            // A missing or blank Mask becomes "1", and a missing or blank NameProperty becomes
            // "Code".
            if (string.IsNullOrWhiteSpace(retObj.Mask)){ 
                retObj.Mask = "1";
            }

            if (string.IsNullOrWhiteSpace(retObj.NameProperty))
            {
                retObj.NameProperty = "Code";
            }
            retObj.Lock = getAt(dodNode, "Lock");
            retObj.Scope = getAt(dodNode, "Scope");
            retObj.Notify = getAt(dodNode, "Notify");

            retObj.BaseOn = getAt(dodNode, "BaseOn");
            retObj.PersistType = getAt(dodNode, "PersistType");

            // The flag is true only for the text "true" in any letter case. Missing values, "yes"
            // and "1" all give false.
            string temp = getAt(dodNode, "IsBinarySerializable");
            if (temp != null && temp.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                retObj.IsBinarySerializable = true;
            }
            else
            {
                retObj.IsBinarySerializable = false;
            }

            // This flag uses the opposite default: only "false" in any case turns it off, and
            // missing or any other text leaves it true.
            temp = getAt(dodNode, "IsRefBize");
            if (temp != null && temp.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                retObj.IsRefBize = false;
            }
            else
            {
                retObj.IsRefBize = true;
            }

            retObj.CacheType = getAt(dodNode, "CacheType");

            // Only null is rejected here. CacheType="" trims to an empty string and passes.
            if (retObj.CacheType == null)
            {
                throw new ApplicationException("CacheType not set for DOD " + retObj.Name);
            }

            retObj.CacheParameters = getAt(dodNode, "CacheParameters");

            // CacheOptimistic and CacheIgnoreParameters below follow the same true-only-for-"true"
            // rule as IsBinarySerializable.
            temp = getAt(dodNode, "CacheOptimistic");
            if (temp != null && temp.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                retObj.CacheOptimistic = true;
            }
            else
            {
                retObj.CacheOptimistic = false;
            }

            temp = getAt(dodNode, "CacheIgnoreParameters");
            if (temp != null && temp.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                retObj.CacheIgnoreParameters = true;
            }
            else
            {
                retObj.CacheIgnoreParameters = false;
            }
        }

        /// <summary>
        /// Only the first Properties, AllowInnerProperties and Keys children are used. The
        /// allowInnerProperties argument is a default that a present AllowInnerProperties element
        /// overrides.
        /// </summary>
        void fillProperties(XElement dodNode, ref ObjectDefinition dod, bool allowInnerProperties = false)
        {

            XElement  propsElement = (from x in dodNode.Elements("Properties")
                                                select x).FirstOrDefault();
            XElement allowInnerPropertiesElement = (from x in dodNode.Elements("AllowInnerProperties")
                                       select x).FirstOrDefault();
            if (allowInnerPropertiesElement != null && allowInnerPropertiesElement.Value != null)
            {
                // XElement.Value is never null, so the check above only tests that the element
                // exists. Convert.ToBoolean accepts "true" or "false" in any case and throws
                // FormatException for an empty element or text such as "1".
                allowInnerProperties = System.Convert.ToBoolean(allowInnerPropertiesElement.Value);
            }
            // typeof(ObjectDefinition) is passed here; the properties builder swaps it for
            // ObjectBase when it looks up members by reflection.
            var lstProps = GetObjectDefinitionProperties(propsElement, typeof(ObjectDefinition), allowInnerProperties);
            if (lstProps != null)
            {
                dod.Properties.AddRange(lstProps);
            }


            XElement keysElement = (from x in dodNode.Elements("Keys")
                                    select x).FirstOrDefault();

            IList<IList<ObjectDefinitionProperty>> lstKeys = GetObjectDefinitionKeys(keysElement, typeof(ObjectDefinition), allowInnerProperties);
            // GetObjectDefinitionKeys never returns null. Each inner list becomes its own
            // ObjectDefinitionKey, in document order.
            if (lstKeys.Count() > 0)
            {
                dod.Keys.AddRange((lstKeys.Select(it => { return new ObjectDefinitionKey(it); })));
            }
           
        }

        /// <summary>
        /// Each Property element is deserialized and merged into the running list in document
        /// order, so a later element can replace, absorb or suppress an earlier one. Inner-property
        /// marking, when enabled, is applied to each new entry after the merge.
        /// </summary>
        public static IList<ObjectDefinitionProperty> GetObjectDefinitionProperties( XElement propsElement, Type objectType, bool allowInnerProperties = false)
        {
            if (propsElement == null)
            {
                // This returns null rather than an empty list. Callers such as fillProperties must
                // check for null before passing the result on.
                return null;
            }
                        
            IList<XElement> lstPropertiesNode = propsElement.Elements("Property").ToList();
            IList<ObjectDefinitionProperty> lstProperties = new List<ObjectDefinitionProperty>();

            ObjectDefinitionProperty prointer = new ObjectDefinitionProperty();
            foreach (var prop in lstPropertiesNode)
            {
                // This rewrites the XML element in place. Each text node of the element and its
                // children is replaced by the expanded, trimmed text, so the caller's tree is
                // changed before deserialization while child elements are kept.
                foreach (var text in prop.DescendantNodes().OfType<XText>().ToList())
                {
                    text.Value = Utility.ReplaceConfigMacros(text.Value).Trim();
                }

                // A serializer is built for every Property element, not once per call.
                XSerializer serializer = XSerializerBuilder.Create(typeof(ObjectDefinitionProperty));
                // The element already has a parent, so LINQ to XML puts a copy into the new
                // document. The caller's tree keeps the text rewritten above, while reading works
                // on the copy.
                XDocument doc = new XDocument(prop);

                ObjectDefinitionProperty obdProp = (ObjectDefinitionProperty)serializer.Read(doc.CreateReader(), prointer);

                // An earlier entry whose PropertyName equals the new entry's OriginNativeProperty
                // is the one being redefined.
                var sourceProperty = lstProperties.FirstOrDefault(it => { return it.PropertyName == obdProp.OriginNativeProperty; });

                // The earlier entry is passed to SetOriginProperty with the new one and removed
                // from the list. The new entry takes its place only if the branch below adds it.
                if (sourceProperty != null && sourceProperty != obdProp)
                {
                    sourceProperty.SetOriginProperty(obdProp);
                    lstProperties.Remove(sourceProperty);
                }

                //Для свойств объявленных в родительских DOD но для данного доступны в режиме WRITE переоопределяем доступ ReadOnly в WRITE 
                if (obdProp.TypeAccess == "WRITE")
                {
                    // Only the first READONLY entry with the same NodeName is removed, so a WRITE
                    // entry then meets no READONLY rival in the check below.
                    sourceProperty = lstProperties.FirstOrDefault(it => { return it.NodeName == obdProp.NodeName && it.TypeAccess == "READONLY"; });
                    if (sourceProperty != null)
                    {
                        lstProperties.Remove(sourceProperty);
                    }
                }
                // This branch applies to an entry that has a NodeName and no CalculateRule, and
                // whose PropertyName is not named in any sibling's PropertyDotNetType child text.
                // A missing PropertyDotNetType child casts to null and does not match.
                if (!String.IsNullOrEmpty(obdProp.NodeName)
                    && obdProp.CalculateRule == null
                    && lstPropertiesNode.FirstOrDefault(it => { return String.Equals((string)it.Element("PropertyDotNetType"), obdProp.PropertyName); }) == null)
                {
                    // If no READONLY entry shares the NodeName, calculated stays true and the new
                    // entry is added.
                    ObjectDefinitionProperty definitionProperty = lstProperties.FirstOrDefault(it => { return it.NodeName == obdProp.NodeName && it.TypeAccess == "READONLY"; });

                    bool calculated = true;
                    // Example: a READONLY "Amount" with a CalculateRule is followed by a plain
                    // "Amount". The READONLY one is removed and the plain one added. If the
                    // READONLY one had no rule, the new entry would be dropped and the old one
                    // kept.
                    if (definitionProperty != null)
                    {
                        calculated = definitionProperty.CalculateRule != null;
                    }
                    if (calculated)
                    {
                        if (definitionProperty != null && definitionProperty.TypeAccess == "READONLY")
                        {
                            lstProperties.Remove(definitionProperty);
                        }
                        lstProperties.Add(obdProp);
                    }
                }
                else
                {
                    lstProperties.Add(obdProp);
                }
                
                // This runs only when objectType implements IObjectBase. Otherwise no
                // inner-property marking happens.
                if ((allowInnerProperties == true) && objectType.FindInterfaces((typeObject, criteria) => { return typeObject == typeof(IObjectBase); }, null).Count() > 0)
                    {
                        // Members of an ObjectDefinition are looked up on ObjectBase instead; any
                        // other type is reflected directly.
                        Type lookupObject = objectType == typeof(ObjectDefinition) ? typeof(ObjectBase) : objectType;
                        PropertyInfo member = lookupObject.GetProperty(obdProp.PropertyName);
                        if (member != null)
                        {
                            Type PropType = member.PropertyType;
                            // A collection property is reduced to its element type. A generic type
                            // takes its first type argument, so List<T> gives T and
                            // Dictionary<K,V> gives K. An array gives its element type. Any other
                            // enumerable, string included, gives null and is never marked inner.
                            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(member.PropertyType))
                            {
                                bool IsGeneric = PropType.IsGenericType;
                                if (IsGeneric )
                                {
                                    PropType = PropType.GetGenericArguments().First();
                                }
                                else if (PropType.IsArray)
                                {
                                    PropType = PropType.GetElementType();
                                }
                                else
                                {
                                    PropType = null;
                                }
                            }
                            if (PropType != null)
                            {
                                // The property is marked inner when the resolved type implements
                                // IObjectKeyBase or IObjectBase. The type's full name then
                                // replaces whatever PropertyDotNetType the XML gave.
                                if (PropType.FindInterfaces((typeObject, criteria) =>
                                   {
                                       return typeObject == typeof(IObjectKeyBase) || typeObject == typeof(IObjectBase);
                                   }, null).Count() > 0)
                                {
                                    obdProp.PropertyDotNetType = PropType.FullName;
                                    obdProp.IsInnerProperty = true;
                                 }
                            }
                        }
                    }
            }
            return lstProperties;
        }



        /// <summary>
        /// Returns an empty list, never null, when there is no Keys element. It gives one inner
        /// list per Key element that yields at least one property.
        /// </summary>
        public static IList<IList<ObjectDefinitionProperty>> GetObjectDefinitionKeys(XElement keysElement, Type objectType, bool allowInnerProperties = false)
        {
            IList<IList<ObjectDefinitionProperty>> lstRetKeys = new List<IList<ObjectDefinitionProperty>>();

            if (keysElement == null)
            {
                return lstRetKeys;
            }

            IList<XElement> lstOfKeyItems = keysElement.Elements("Key").ToList();

            foreach (var keyItems in lstOfKeyItems)
            {
                IList<XElement> lstKeyProperties = keyItems.Elements("Property").ToList();
                IList<ObjectDefinitionProperty> lstProperties = new List<ObjectDefinitionProperty>();

                ObjectDefinitionProperty prointer = new ObjectDefinitionProperty();
                foreach (var prop in lstKeyProperties)
                {
                    foreach (var text in prop.DescendantNodes().OfType<XText>().ToList())
                    {
                        text.Value = Utility.ReplaceConfigMacros(text.Value).Trim();
                    }

                    XSerializer serializer = XSerializerBuilder.Create(typeof(ObjectDefinitionProperty));
                    XDocument doc = new XDocument(prop);

                    ObjectDefinitionProperty obdProp = (ObjectDefinitionProperty)serializer.Read(doc.CreateReader(), prointer);

                    // A match copies the new entry's TypeAccess and IsNaturalKeyPart onto the
                    // earlier entry and clears its OriginNativeProperty. The new entry itself is
                    // not added to the list.
                    var sourceProperty = lstProperties.FirstOrDefault(it => { return it.PropertyName == obdProp.OriginNativeProperty; });
                    if (sourceProperty != null)
                    {
                        sourceProperty.TypeAccess = obdProp.TypeAccess;
                        sourceProperty.IsNaturalKeyPart = obdProp.IsNaturalKeyPart;

                        sourceProperty.OriginNativeProperty = null;
                        lstProperties.Remove(obdProp);
                    }
                    else
                    {
                        // A key property without a NodeName uses its PropertyName as the node
                        // name.
                        if (String.IsNullOrEmpty(obdProp.NodeName))
                        {
                            obdProp.NodeName = obdProp.PropertyName;
                        }
                        lstProperties.Add(obdProp);
                    }

                    // Unlike the properties builder, objectType is reflected as given, with no
                    // ObjectBase substitution. A call with typeof(ObjectDefinition) therefore
                    // looks up members on ObjectDefinition itself.
                    if (allowInnerProperties == true && objectType.FindInterfaces((typeObject, criteria) => { return typeObject == typeof(IObjectBase); }, null).Count() > 0)
                    {
                        PropertyInfo member = objectType.GetProperty(obdProp.PropertyName);
                        if (member != null)
                        {
                            Type PropType = member.PropertyType;
                            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(member.PropertyType))
                            {
                                bool IsGeneric = PropType.IsGenericType;
                                if (IsGeneric)
                                {
                                    PropType = PropType.GetGenericArguments().First();
                                }
                                else if (PropType.IsArray)
                                {
                                    PropType = PropType.GetElementType();
                                }
                                else
                                {
                                    PropType = null;
                                }
                            }
                            if (PropType != null && PropType.FindInterfaces((typeObject, criteria) =>
                            {
                                return typeObject == typeof(IObjectKeyBase) || typeObject == typeof(IObjectBase);
                            }, null).Count() > 0)
                            {
                                obdProp.PropertyDotNetType = PropType.FullName;
                                obdProp.IsInnerProperty = true;
                            }
                        }
                    }
                }

                // A Key element with no Property children produces no list and is skipped.
                if (lstProperties.Count() > 0)
                {
                    ObjectDefinitionKey retKeys = new ObjectDefinitionKey(lstProperties);
                    // getAt is an instance method, so a new reader is created to call it from this
                    // static context.
                    DodReader reader = new DodReader();
                    retKeys.DataBaseObjectName = reader.getAt(keyItems, "DatabaseObject");
                    retKeys.RuleName = reader.getAt(keyItems, "Rule");

                    // IsDefault is true only for "true" in any case; missing or other text gives
                    // false.
                    if (!String.IsNullOrEmpty(reader.getAt(keyItems, "IsDefault")) && "true".Equals(reader.getAt(keyItems, "IsDefault"), StringComparison.OrdinalIgnoreCase))
                    {
                        retKeys.IsDefault = true;
                    }
                    else
                    {
                        retKeys.IsDefault = false;
                    }

                    // Only the property list is returned. fillProperties wraps each list in its
                    // own ObjectDefinitionKey.
                    lstRetKeys.Add(lstProperties);
                }

            }
            return lstRetKeys;
        }

        /// <summary>
        /// Text is read with val as errorNode, so a validator without Text throws MetaDataException
        /// naming the element. TransId is optional and becomes null when missing.
        /// </summary>
        void fillValidators(XElement dodNode, ref ObjectDefinition dod)
        {
            XElement valElement = (from x in dodNode.Elements("Validators")
                                   select x).FirstOrDefault();

            if (valElement == null)
            {
                return;
            }

            IList<XElement> lstValidator = valElement.Elements("Validator").ToList();
            foreach (var val in lstValidator)
            {
                string name = getAt(val, "Name");
                string text = getAt(val, "Text", val);
                string condition = getAt(val, "UseOnMode");
                ObjectDefinitionValidatorWrapper valWrapper;
                // The comparison ignores case, and anything other than WRITE or ALL, including a
                // missing UseOnMode, maps to READ. The two accepted values are then parsed
                // case-insensitively into ValidatorUseOn.
                if (String.Compare(condition, "WRITE", true) != 0 &&
                    String.Compare(condition, "ALL", true) != 0)
                {
                    valWrapper = new ObjectDefinitionValidatorWrapper() { Name = name, Text = text, UseOnMode = ValidatorUseOn.READ, TransId = getAt(val, "TransId", null) };
                }
                else
                {
                    valWrapper = new ObjectDefinitionValidatorWrapper() { Name = name, Text = text, UseOnMode = (ValidatorUseOn)Enum.Parse(typeof(ValidatorUseOn), condition, true), TransId = getAt(val, "TransId", null) };
                }

                dod.Validators.Add(valWrapper);
            }

        }

        void fillMethods(XElement dodNode, ref ObjectDefinition dod)
        {
            XElement methElement = (from x in dodNode.Elements("Methods")
                                    select x).FirstOrDefault();

            if (methElement == null)
            {
                return;
            }

            IList<XElement> lstMethod = methElement.Elements("Method").ToList();
            foreach (var meth in lstMethod)
            {

                string typeRaw = getAt(meth, "Type");

                // Every method starts as Custom; the switch below then sets the final type and
                // checks the fields that type needs.
                ObjectDefinitionMethod m = new ObjectDefinitionMethod( ObjectDefinitionMethodType.Custom,
                    getAt(meth, "Name"),
                    getAt(meth, "TypeReturn"),
                    getAt(meth, "TypeArgument"),
                    getAt(meth, "Assembly"),
                    getAt(meth, "Class"),
                    getAt(meth, "Execute"),
                    getAt(meth, "Tip"),
                    getAt(meth, "Scope"),
                    getAt(meth, "Notify"));


                // Type codes are case-sensitive, so "c" or "j" fall to the default branch.
                switch (typeRaw)
                {
                    // A "C" method must have a non-blank Assembly and Class, or MetaDataException
                    // is thrown.
                    case "C": m.MethodType = ObjectDefinitionMethodType.Custom;
                        if (String.IsNullOrWhiteSpace(m.Assembly))
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано свойство Assembly для метода {0}", m.Name));
                        }
                        if (String.IsNullOrWhiteSpace(m.Class))
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано свойство Class для метода {0}", m.Name));
                        }
                        break;

                    case "J":
                        m.MethodType = ObjectDefinitionMethodType.JScript;
                        // Value joins the text of the element and all its descendants. Any
                        // settings given as child elements instead of attributes therefore become
                        // part of the script body.
                        m.Body = meth.Value;
                        if (String.IsNullOrWhiteSpace(m.Body))
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано тело метода {0}", m.Name));
                        }
                        break;

                    // An unknown or missing Type is stored as Custom without the Assembly and
                    // Class checks.
                    default:
                        m.MethodType = ObjectDefinitionMethodType.Custom;
                        break;
                }

                dod.AdditionalMethods.Add(m);
            }


        }

        void fillTriggers(XElement dodNode, ref ObjectDefinition dod)
        {

            XElement trigElement = (from x in dodNode.Elements("Triggers")
                                    select x).FirstOrDefault();

            if (trigElement == null)
            {
                return;
            }

            IList<XElement> lstTrigger = trigElement.Elements("Trigger").ToList();

            foreach (var trigger in lstTrigger)
            {

                // Mode is required. Enum.Parse here is case-sensitive, throws
                // ArgumentNullException when Mode is missing and ArgumentException for an unknown
                // name.
                ObjectDefinitionAbstractTrigger t = new ObjectDefinitionAbstractTrigger(
                    (TriggerMode)Enum.Parse(typeof(TriggerMode), getAt(trigger, "Mode")),
                    getAt(trigger, "Name"),
                    getAt(trigger, "Scope"),
                    getAt(trigger, "Notify"));

                switch (getAt(trigger, "Type"))
                {
                    case "C": t.TriggerType = ObjectDefinitionTriggerType.Custom;
                        // For "C" both Assembly and Class must be non-blank before they are copied
                        // onto the trigger.
                        if (String.IsNullOrWhiteSpace(getAt(trigger, "Assembly")))
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано свойство Assembly для триггера {0}", t.Name));
                        }
                        if (String.IsNullOrWhiteSpace(getAt(trigger, "Class")))
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано свойство Class для триггера {0}", t.Name));
                        }
                        t.Class = getAt(trigger, "Class");
                        t.Assembly = getAt(trigger, "Assembly");
                        break;

                    case "J": t.TriggerType = ObjectDefinitionTriggerType.JScript;
                        // XElement.Value is an empty string rather than null when the element has
                        // no text, so a trigger with no body is stored with an empty JScript.
                        if (trigger.Value != null)
                        {
                            t.JScript = trigger.Value;
                        }
                        else
                        {
                            throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано тело триггера {0}", t.Name));
                        }
                        break;

                    default:
                        t.TriggerType = ObjectDefinitionTriggerType.Custom;
                        break;
                }

                dod.Triggers.Add(t);
            }
        }

        /// <summary>
        /// An attribute wins over a child element of the same name, and only the first such child
        /// is read. The child's Value includes all descendant text. A null node returns null
        /// without checking errorNode.
        /// </summary>
        string getAt(XElement node, string attrName, XElement errorNode = null)
        {
            string retVal = null;

            if (node == null)
            {
                return retVal;
            }

            if (node.Attribute(attrName) != null)
            {
                retVal = node.Attribute(attrName).Value;
            }
            else
                if ((from x in node.Elements(attrName) select x).FirstOrDefault() != null)
                {
                    retVal = (from x in node.Elements(attrName) select x).FirstOrDefault().Value;
                }

            if (retVal != null)
            {
                retVal = Utility.ReplaceConfigMacros(retVal).Trim();
            }

            // Only a missing value fails the required check. A present but blank value trims to an
            // empty string and is returned.
            if (retVal == null && errorNode != null)
            {
                throw new Torsalin.MetaData.Exceptions.MetaDataException(String.Format("Не указано свойство {0} для элемента {1}", attrName, errorNode.Name));
            }

            return retVal;
        }
    }
}
