/*
 * Wraps a string-keyed dictionary of adjustments; the constructor keeps the given reference, so
 * later changes to that dictionary show through Adjustments.
 */
using System.Collections.Generic;

namespace Torsalin.UI.Adjustment
{
    public class AdjustmentNotification
    {
        public AdjustmentNotification(Dictionary<string, object> adjustments)
        {
            this.adjustments = adjustments;
        }

        private Dictionary<string, object> adjustments;
        public Dictionary<string, object> Adjustments
        {
            get { return adjustments; }
        }
    }
}
