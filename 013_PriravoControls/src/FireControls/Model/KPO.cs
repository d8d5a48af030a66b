/*
 * Holds an optional decimal Number, set through the constructor and settable afterward.
 */
using System; 
namespace Priravo.Controls.FireControls.Model
{
    public class KPO
    {
        public Decimal? Number { get; set; }

        public KPO(Decimal? number)
        {
            this.Number = number;
        }
    }
}
