/*
 * Inside this namespace the name hides System.ValueType, so IExcelWriter's valueType parameter
 * means this enum.
 */
using System;
namespace Torsalin.Common.Reporting
{
    public enum ValueType
    {
        Boolean,
        Number,
        Error,
        SharedString,
        String,
        InlineString,
        Date
    }
}
