/*
 * Supplies the set of types a WCF known-types lookup returns for serialization. It joins three
 * groups: XmlSerializableDictionary variants keyed by string, primitive and collection types with
 * job enums, and job-execution and exception types. The provider argument is never read, so every
 * caller gets the same set.
 */
namespace Torsalin.Server.Services.Context
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel.Description;

    using Torsalin.Common.Tasks;
    using Torsalin.Common.Tasks.Client;
    using Torsalin.Common.Tasks.Server;

    /// <summary>
    /// Класс, регестрирующий типо в ServiceKnownType
    /// </summary>
    public static class WCFManagementServerKnownTypes
    {
        /// <summary>
        /// Filled on the first call and reused by later calls; the other two arrays are rebuilt on
        /// every call.
        /// </summary>
        private static Type[] additionalTypes;

        /// <summary>
        /// Регистрация типов
        /// </summary>
        /// <param name="provider">Провайдер атрибутов</param>
        /// <returns>Коллекция типов</returns>
        public static IEnumerable<Type> RegisterKnownTypes(ICustomAttributeProvider provider)
        {
            // One dictionary type per value type, all with string keys, so dictionaries of these
            // value types can be carried in messages.
            var knownTypes = new[]
                                    {
                                        typeof(XmlSerializableDictionary<string,object>),
                                        typeof(XmlSerializableDictionary<string,bool>),
                                        typeof(XmlSerializableDictionary<string,byte>),
                                        typeof(XmlSerializableDictionary<string,char>),
                                        typeof(XmlSerializableDictionary<string,DateTime>),
                                        typeof(XmlSerializableDictionary<string,decimal>),
                                        typeof(XmlSerializableDictionary<string,double>),
                                        typeof(XmlSerializableDictionary<string,int>),
                                        typeof(XmlSerializableDictionary<string,long>),
                                        typeof(XmlSerializableDictionary<string,sbyte>),
                                        typeof(XmlSerializableDictionary<string,float>),
                                        typeof(XmlSerializableDictionary<string,short>),
                                        typeof(XmlSerializableDictionary<string,string>),
                                        typeof(XmlSerializableDictionary<string,TimeSpan>),
                                        typeof(XmlSerializableDictionary<string,uint>),
                                        typeof(XmlSerializableDictionary<string,ulong>),
                                        typeof(XmlSerializableDictionary<string,ushort>),
                                    };

            if (additionalTypes == null)
            {
                // Mixes plain value types, lists of them, jagged byte arrays and job enums such as
                // JobState and ExecutionStep.
                additionalTypes = new[]
                                     {
                                         typeof (Decimal),
                                         typeof (UInt16),
                                         typeof (UInt64),
                                         typeof (Double),
                                         typeof (TimeSpan),
                                         typeof (Byte),

                                         typeof (List<Guid>),
                                         typeof (DateTime),
                                         typeof (AssemblyName),
                                         typeof (List<Decimal>),
                                         typeof (SByte),
                                         typeof (Single),
                                         typeof (Char),
                                         typeof (Boolean),
                                         typeof (List<Double>),
                                         typeof (List<TimeSpan>),
                                         typeof (Int16),
                                         typeof (Object),
                                         typeof (List<object>),
                                         typeof (Array),
                                         typeof (Int64),
                                         typeof (String),
                                         typeof (Guid),
                                         typeof (UInt32),
                                         typeof (Byte[][]),
                                         typeof (JobState),
                                         typeof (JobProcessingOrder),
                                         typeof (ExecutionStep)
                                     };
            }

            // Closed generic forms are listed one by one, such as int, string and object, because
            // only these exact instantiations are registered.
            var specialTypes = new[]
                                    {
                                        typeof(JobPartExecutionResult),
                                        typeof(JobPartExecutionResult<int>),
                                        typeof(JobPartExecutionResult<string>),
                                        typeof(IServerJobPartExecutor),
                                        typeof(IClientJobPartExecutor),
                                        typeof(ServerExceptionType),
                                        typeof(ServerException),
                                        typeof(DeleteJobPartExecutor<object>),
                                        typeof(DeleteJobPartExecutor<string>),
                                        typeof(DeleteJobPartExecutor<int>),
                                        typeof(NullJobPartExecutor)
                                    };

            // Concat is deferred, so the result walks the three arrays each time it is enumerated,
            // with knownTypes first, then additionalTypes, then specialTypes.
            return knownTypes.Concat(additionalTypes).Concat(specialTypes);
        }

        /// <summary>
        /// Thin wrapper over Type.MakeGenericType, which throws if baseType is not a generic type
        /// definition or the number of arguments does not match.
        /// </summary>
        private static Type MakeGenericType(Type baseType, params Type[] arguments)
        {
            return baseType.MakeGenericType(arguments);
        }
    }
}
