/*
 * Two static string-to-Guid dictionaries, shared by every instance of this partial migration
 * class.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1240MakeLeshozByYears : IMigration
    {
        static Dictionary<string, Guid> leshozCodeToGuid = new Dictionary<string, Guid>();
        static Dictionary<string, Guid> guids = new Dictionary<string, Guid>();
    }
}
