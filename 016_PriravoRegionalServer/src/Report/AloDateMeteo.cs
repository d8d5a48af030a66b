/*
 * Pairs an ALO with a date-to-integer map and counts how many dates carry a given value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;


namespace Priravo.Regional.Server.Report {
  internal struct AloDateMeteo {
    public ALO Alo {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => peb;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => peb = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ALO peb;

    /// <summary>
    /// Each key is a distinct date, so the count below is a count of days.
    /// </summary>
    public Dictionary<DateTime, int> DicDateKpo;

    /// <summary>
    /// Linear scan over every entry; DicDateKpo must be assigned first, since a default struct
    /// leaves it null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetKpoDaysCount(int kpoValue) => DicDateKpo.Count(w => w.Value == kpoValue);
  }
}
