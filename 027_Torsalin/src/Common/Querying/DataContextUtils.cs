using System;
using System.Linq;

namespace Torsalin.Common.Querying
{
    public static class DataContextUtils
    {
        /// <summary>
        /// The type named by an assembly-qualified or full name, looked up among the loaded
        /// assemblies; null when no such type exists.
        /// </summary>
        public static Type typeByName(string typeName)
        {
            return Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// Creates an instance of the type that typeByName finds; null when no such type exists.
        /// </summary>
        public static object typeInstanceByName(string typeName)
        {
            var type = typeByName(typeName);
            return type == null ? null : Activator.CreateInstance(type);
        }
    }
}
