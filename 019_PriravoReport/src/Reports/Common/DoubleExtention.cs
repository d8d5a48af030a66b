/*
 * Declares an internal extension method on any object that ignores both arguments and returns
 * null.
 */
namespace Priravo.Report.Reports.Common
{
    internal static class DoubleExtention
    {
#region Methods

        public static string ToStringSign(this object valueSubjectStr, object valueIsdmStr)
        {
            return null;
        }
#endregion
    }
}
