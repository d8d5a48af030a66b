/*
 * Holds SQLExec, which returns null for any query string given.
 */
namespace Priravo.Report.Logic
{
    public static class VDB
    {
        public static MyDataTable SQLExec(string query)
        {
            return null;
        }
    }
}
