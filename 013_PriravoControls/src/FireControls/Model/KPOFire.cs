/*
 * Plain data holder with two settable string properties, name and nKPOob.
 */
namespace Priravo.Controls.FireControls.Model
{
    public class KPOFire
    {
        public string name { get; set; }
        public string nKPOob { get; set; }
    }
}
