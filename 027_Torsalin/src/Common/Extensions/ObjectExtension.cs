/*
 * Copies public properties between objects by reflection. CopyObject creates a new T with
 * Activator and copies each same-named source property that T can write. CopyPropertiesTo fills an
 * existing destination instead. A value-type or string source goes into the first destination
 * property of exactly its type. Any other source is copied by property name, converting List<>
 * members item by item and recursing into nested objects.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class ObjectExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T CopyObject<T>(this object objSource)
        {
            const bool isSet = true;
            Type typeSource = objSource.GetType();
            // T needs a public parameterless constructor, or Activator throws here.
            T objTarget = (T)Activator.CreateInstance(typeof(T));

            Type targetType = objTarget.GetType();
            PropertyInfo[] srcPropertyInfos = objSource.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in srcPropertyInfos)
            {
                PropertyInfo targetPropertyInfo = targetType.GetProperty(propertyInfo.Name);
                // Source properties with no same-named property on T, or whose target has no
                // setter, are skipped.
                if ((targetPropertyInfo != null) && (targetPropertyInfo.CanWrite == isSet))
                {
                    object srcValue = typeSource.InvokeMember(propertyInfo.Name, BindingFlags.GetProperty, null, objSource, null);
                    targetType.InvokeMember(propertyInfo.Name, BindingFlags.SetProperty, null, objTarget, new[] { srcValue });
                }
            }
            return objTarget;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyPropertiesTo(this object source, object dest)
        {
            //check if it is a simple type
            var sourceProps =
                source.GetType().GetProperties(BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.Instance);
            var destProps =
                dest.GetType().GetProperties(BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);

            // A string or value-type source is itself the value to store, not a holder of
            // properties to copy.
            if (source.GetType().IsValueType || source is string)
            {
                //if simple type, we need a target property name to set the top level instance for example, dataRow
                PropertyInfo firstdestProp = null;
                // The match is on exact type, so an int source will not fill an int? property.
                firstdestProp = destProps.FirstOrDefault(x => x.PropertyType == source.GetType() && x.CanWrite);

                if (firstdestProp != null)
                {
                    firstdestProp.SetValue(dest, source, null); //Set the propertyinfo directly
                }
                else
                {
                    throw new ArgumentException(
                        "Cannot copy if We are copying a simple type and destination has no property that is of the same type.");
                }
            }
            else
            {
                foreach (var sourceProp in sourceProps)
                {
                    // Names are compared case-sensitively, and only writable destination
                    // properties qualify.
                    var destProp = destProps.FirstOrDefault(x => x.Name == sourceProp.Name && x.CanWrite);

                    //Skip if not found.
                    if (destProp == null)
                        continue;

                    var sourceValue = sourceProp.GetValue(source, null);

                    // For class types the destination now refers to the same object as the source;
                    // nothing is cloned.
                    if (destProp.PropertyType == sourceProp.PropertyType)
                    {
                        //Assign properties. Simple or complex
                        destProp.SetValue(dest, sourceValue, null);
                    }
                    else if (Nullable.GetUnderlyingType(destProp.PropertyType) == sourceProp.PropertyType)
                    {
                        //Eg: Source is int DestProp is int?. Works for all nullable values.
                        destProp.SetValue(dest, sourceValue, null);
                    }
                    else if (sourceProp.PropertyType.IsGenericType)
                    {
                        #region .ToList()

                        // Only properties declared as List<> are converted. Other generic types
                        // fall through this branch and leave the destination property unset.
                        if (sourceProp.PropertyType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                        {
                            var curListOfPocos = (IList)sourceValue;

                            // A null or empty source list leaves the destination property as it
                            // was rather than clearing it.
                            if (curListOfPocos == null || curListOfPocos.Count == 0)
                                continue;

                            // A new list of the destination property's type replaces whatever the
                            // destination held. Each element is a fresh instance of its item type,
                            // filled by a recursive call.
                            var curListOfDtos = (IList)Activator.CreateInstance(destProp.PropertyType);

                            foreach (var curPoco in curListOfPocos)
                            {
                                var destType = destProp.PropertyType;

                                var curDestItemType = destType.GetGenericArguments()[0];
                                var curDestItem = Activator.CreateInstance(curDestItemType);

                                curPoco.CopyPropertiesTo(curDestItem);

                                curListOfDtos.Add(curDestItem);
                            }
                            destProp.SetValue(dest, curListOfDtos, null);
                        }
                        #endregion
                    }
                    else
                    {
                        // Copies into the object the destination already holds. A null source
                        // value or destination object raises NullReferenceException, and
                        // ArgumentException covers cases such as the simple-type mismatch above;
                        // in both the source value is assigned directly instead.
                        try
                        {
                            //Recursively copies the properties of the nested object
                            CopyPropertiesTo(sourceValue, destProp.GetValue(dest, null));
                        }
                        catch (ArgumentException)
                        {                            
                            destProp.SetValue(dest, sourceValue, null);
                        }
                        catch (NullReferenceException)
                        {
                            destProp.SetValue(dest, sourceValue, null);
                        }
                        catch(Exception e)
                        {
                            throw e;
                        }
                    }


                }
            }
        }
    }
}
