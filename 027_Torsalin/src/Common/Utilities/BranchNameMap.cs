namespace Torsalin.Common.Utils
{
    /// <summary>
    /// Queue branch names are paths such as "/a/b"; Slash separates their parts.
    /// </summary>
    public static class BranchNameMap
    {
        public const char Slash = '/';
    }
}
