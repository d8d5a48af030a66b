/*
 * General is 0, so default(HorizontalAlignment) is General, not an unset value.
 */
namespace Torsalin.Common.Reporting
{
    public enum HorizontalAlignment
    {
        General = 0,
        Left,
        Center,
        Right,
        Fill,
        Justify,
        CenterContinuous,
        Distributed,
    }
}
