/*
 * Class with no members, so its instances carry no data.
 */
namespace Torsalin.Security.Dongle.Model
{
    public class ChkQ
    {
    }
}
