/*
 * Line styles for cell borders in IExcelWriter.CreateBorderStyle, where all four sides default to
 * None, which is 0.
 */
using System;
namespace Torsalin.Common.Reporting
{
    public enum BorderStyle
    {
        None = 0,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair,
        MediumDashed,
        DashDot,
        MediumDashDot,
        DashDotDot,
        MediumDashDotDot,
        SlantDashDot,
    }
}
