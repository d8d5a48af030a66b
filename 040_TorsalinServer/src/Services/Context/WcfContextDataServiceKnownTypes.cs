/*
 * Supplies the known-type lists that WCF asks for when serializing the context data service's
 * operations. RegisterKnownTypes reflects over methods marked with WebGet, WebInvoke or
 * OperationContract to collect their return types and List<> forms. It then adds List<object>, the
 * metadata configuration data contracts and the data contracts of every loaded context's assembly,
 * and removes duplicates. The two-argument overload narrows that set to types assignable to a
 * given context type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Reflection;
namespace Torsalin.Server.Services.Context
{
    public static class WcfContextDataServiceKnownTypes
    {
        public static IEnumerable<Type> RegisterKnownTypes(ICustomAttributeProvider provider)
        {
            // Mono's WCF asks with no provider: then the additional and the entity types stand.
            if (provider == null)
                return additionalTypes.Concat(ContextEntityTypes()).Distinct();

            Type[] serviceOperationAttributeTypes = {
                typeof(WebGetAttribute)
            };

            Type[] querySingleAttributeTypes = {
                typeof(WebInvokeAttribute),
                typeof(OperationContractAttribute)
            };

            Type[] queryListAttributeTypes = {
                typeof(WebGetAttribute),
                typeof(OperationContractAttribute)
            };

            // Methods are read with GetMethods on provider.GetType(), so only public ones count,
            // inherited ones included; WebGet methods contribute their return type when it is
            // generic and List<object> otherwise.
            var serviceOperations = from m in provider.GetType().GetMethods()
                                    where serviceOperationAttributeTypes.Any(t => m.GetCustomAttributes(t, false).Length > 0)
                                    let returnType = m.ReturnType
                                    select returnType.IsGenericType ? returnType : typeof(List<object>);
            // WebInvoke or OperationContract methods contribute their return type unchanged.
            var querySingles = from m in provider.GetType().GetMethods()
                               where querySingleAttributeTypes.Any(t => m.GetCustomAttributes(t, false).Length > 0)
                               select m.ReturnType;
            // WebGet or OperationContract methods also contribute List<> of their return type,
            // e.g. Order becomes List<Order>.
            var queryLists = from m in provider.GetType().GetMethods()
                             where queryListAttributeTypes.Any(t => m.GetCustomAttributes(t, false).Length > 0)
                             select typeof(List<>).MakeGenericType(m.ReturnType);
            // Null entries are dropped, and Distinct removes types found by more than one rule.
            return (from e in serviceOperations.Union(querySingles).Union(queryLists)
                    where e != null
                    select e).Concat(additionalTypes).Concat(ContextEntityTypes()).Distinct();
        }
        public static IEnumerable<Type> RegisterKnownTypes(ICustomAttributeProvider provider, Type nowLoadingContextType)
        {
            var r = RegisterKnownTypes(provider);
            // Keeps only types assignable to nowLoadingContextType, so List<> forms drop out
            // unless that type admits them.
            return from t in r where nowLoadingContextType.IsAssignableFrom(t) select t;
        }
        /// <summary>
        /// Built once at type initialization, so an exception while scanning the metadata assembly
        /// surfaces as a TypeInitializationException.
        /// </summary>
        private static readonly Type[] additionalTypes = new[] {
            typeof (List<Object>)
        }.Concat(MetaDataTypes()).ToArray();

        /// <summary>
        /// The definitions the metadata operations send (GetDOD, GetDODView, Get answer with them
        /// and their parts).
        /// </summary>
        private static IEnumerable<Type> MetaDataTypes()
        {
            return typeof(Torsalin.MetaData.Interfaces.IConfiguration).Assembly.GetTypes()
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("Torsalin.MetaData.Configuration") && !t.IsGenericTypeDefinition
                    && t.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false));
        }

        /// <summary>
        /// The data contracts of the loaded contexts' models, each also as List&lt;&gt;, so that the
        /// objects GetObjects returns (typed as IList) can be sent.
        /// </summary>
        private static IEnumerable<Type> ContextEntityTypes()
        {
            // ToList snapshots the loaded context types, and Distinct visits each assembly once
            // even when it holds several contexts; being lazy, the method sees the contexts loaded
            // when it is enumerated.
            foreach (Assembly assembly in ContextDataService.AllLoadedContextTypes.ToList().Select(t => t.Assembly).Distinct())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When some types fail to load, those that did load are still used; the failed
                    // entries are null and are dropped.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types.Where(t => !t.IsGenericTypeDefinition && t.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false)))
                {
                    yield return type;
                    yield return typeof(List<>).MakeGenericType(type);
                }
            }
        }

        private static Type MakeGenericType(Type baseType, params Type[] arguments)
        {
            return baseType.MakeGenericType(arguments);
        }
    }
}
