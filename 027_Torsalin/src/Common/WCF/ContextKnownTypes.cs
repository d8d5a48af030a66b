/*
 * Gathers entity types by reflection, either from the property types of a given context type or
 * from every type in an assembly, keeping those assignable to IEntity or ServiceEntity and
 * returning both matches as one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torsalin.Common.WCF
{

    public static class ContextKnownTypes
    {

        static ContextKnownTypes()
        {
            additionalTypes = new Type[]
                {
                    typeof (IList<object>),
                    typeof (List<object>)
                };
        }

        private static Type[] additionalTypes;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<Type> GetKnownTypesFromContext(Type nowLoadingContextType)
        {

            const BindingFlags basePropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ;
            // Public and non-public instance properties both count; Distinct keeps one entry when
            // several properties share a type, so two properties of one entity type yield that
            // type once.
            var entityTypes = nowLoadingContextType.GetProperties(basePropertyFlags)
                .Where(n => typeof(IEntity).IsAssignableFrom(n.PropertyType))
                .Select(n => n.PropertyType).Distinct().ToList();
            var serviceEntityTypes = nowLoadingContextType.GetProperties(basePropertyFlags)
                .Where(n => typeof(ServiceEntity).IsAssignableFrom(n.PropertyType))
                .Select(n => n.PropertyType).Distinct().ToList();

            // A type matching both filters appears twice, as no Distinct runs across the two
            // lists.
            return entityTypes.Concat(serviceEntityTypes);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<Type> GetKnownTypesFromAssembly(Assembly assembly)
        {


            var types = assembly.GetTypes();
            // IsAssignableFrom also holds for IEntity itself and for abstract or interface types,
            // so these are included if the assembly defines them.
            var entityTypes = types.Where(t => typeof(IEntity).IsAssignableFrom(t)).ToList();
            var serviceEntityTypes = types.Where(t => typeof(ServiceEntity).IsAssignableFrom(t)).ToList();

            return entityTypes.Concat(serviceEntityTypes);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Type MakeGenericType(Type baseType, params Type[] arguments)
        {
            return null;
        }



    }
}
