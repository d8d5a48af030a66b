using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Ties objects loaded by a client context to their data object definitions (DOD).
    /// </summary>
    internal static class GetDODUtil
    {
        public static List<T> ApplyDODToList<T>(IEnumerable list, IGenUIConfigurationManager manager)
        {
            var result = list == null ? new List<T>() : list.Cast<T>().ToList();
            ApplyDOD(result, manager);
            return result;
        }

        public static IList ApplyDODToList(IList list, Type objectType, IGenUIConfigurationManager manager)
        {
            if (list != null)
                ApplyDOD(list, manager);
            return list;
        }

        /// <summary>
        /// Objects with a writable, unset DODName get the name of the definition of their type,
        /// asked once per type run.
        /// </summary>
        private static void ApplyDOD(IEnumerable list, IGenUIConfigurationManager manager)
        {
            Type lastType = null;
            ObjectDefinition dod = null;
            foreach (var item in list)
            {
                var prop = item == null ? null : item.GetType().GetProperty("DODName");
                if (prop == null || !prop.CanWrite || prop.GetValue(item, null) != null)
                    continue;
                if (item.GetType() != lastType)
                {
                    lastType = item.GetType();
                    dod = manager.GetDOD(lastType.Name);
                }
                if (dod != null)
                    prop.SetValue(item, dod.Name, null);
            }
        }
    }
}
