using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torsalin.Common;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;

namespace Torsalin.UI.Adjustment.Controls
{
    /// <summary>
    /// Interaction logic for XceedSettingsAdjustmentControl.xaml
    /// </summary>
    public partial class XceedSettingsAdjustmentControl
    {
    }
}
