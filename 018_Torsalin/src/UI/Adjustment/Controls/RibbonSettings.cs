/*
 * Client-side adjustment stored under the same "UISettings" name as UISettings, holding one flag,
 * IsMinimized, which defaults to true.
 */
using Torsalin.Common.Adjustment;

namespace Torsalin.UI.Adjustment.Controls
{
    [AdjustmentAttribute("UISettings", AdjustmentType.Client)]
    public class RibbonSettings
    {
        private bool isMinimized = true;

        [AdjustmentAttribute("IsMinimized")]
        public bool IsMinimized
        {
            get { return isMinimized; }
            set { isMinimized = value; }
        }
    }
}
