using System.Collections.Generic;
using System.Windows.Media;

namespace Torsalin.UI.Adjustment;

public interface IAdjustmentControl
{
    /// <summary>
    /// Returns the panel's settings as name and value pairs for the caller to store.
    /// </summary>
    Dictionary<string, object> Save();

    string Header { get; }

    ImageSource Source { get; }

    bool IsScrollable { get; }
}
