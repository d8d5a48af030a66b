/*
 * Codes choosing which style attributes to apply: all, color or size.
 */
namespace MapXLib
{
    public enum ApplyAttributeConstants
    {
        miApplyAttributeAll = 0,
        miApplyAttributeColor = 1,
        miApplyAttributeSize = 2,
    }
}
