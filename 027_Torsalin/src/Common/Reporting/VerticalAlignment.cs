/*
 * Top is 0, so default(VerticalAlignment) is Top, not an unset value.
 */
namespace Torsalin.Common.Reporting
{
    public enum VerticalAlignment
    {
        Top = 0,
        Center,
        Bottom,
        Justify,
        Distributed
    }
}
