namespace Priravo.Common.Helpers
{
    /// <summary>
    /// Has no members, and is not static, so it can be instantiated.
    /// </summary>
    public class PriravoDictionaryHelper
    {
    }
}
