
namespace Priravo.Common.Model
{
    /// <summary>
    /// Null is the last member, so default(PriravoBranchType) is SLes, not Null.
    /// </summary>
    public enum PriravoBranchType
    {
        SLes,
        SAvia,
        SBort,
        STkl,
        SMog,
        SOkrug,
        Department,
        Forestry,
        Null
    }
}
