/*
 * Values are implicit: None is 0, Overwrite is 1 and Suffix is 2.
 */
namespace Torsalin.Common.Reporting
{
    public enum OverwriteMode
    {
        None,
        Overwrite,
        Suffix
    }
}
