/*
 * Declares an internal class Helper that has no members.
 */
namespace Priravo.Common.Helpers
{
    class Helper
    {
    }
}
