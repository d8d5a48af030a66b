using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Extensions;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1220MakeAloByYears : IMigration
    {
        /// <summary>
        /// Both maps are static, so entries persist across instances for the life of the process; a
        /// second run in one process starts with them filled.
        /// </summary>
        private static Dictionary<string, Guid> aloCodeToGuid = new Dictionary<string, Guid>();

        private static Dictionary<string, Guid> guids = new Dictionary<string, Guid>();

        /// <summary>
        /// Filled guids with the fixed ids of the aviation units per year before any lookup. Those
        /// lists are not in the source, so guids starts empty.
        /// </summary>
        static void checkGuidList()
        {
        }

        public void Revert()
        {
        }
    }
}
