/*
 * Pairs an enumeration value, held as object, with its display text, so that a list of them can be
 * bound for display.
 */
using System;

namespace Torsalin.Common.Collections
{
    public class EnumMapper
    {
            public object Enum { get; private set; }
            public string Description { get; private set; }
        
            public EnumMapper(object enumValue, string enumDescription)
            {
                Enum = enumValue;
                Description = enumDescription;
            }
    }
}
