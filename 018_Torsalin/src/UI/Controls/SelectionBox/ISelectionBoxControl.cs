/*
 * Shown with string data; raises ApplyPressing with SelectionBoxEventArgs.
 */
using System;

namespace Torsalin.UI.Controls.SelectionBox
{
    public interface ISelectionBoxControl
    {
        void Show(String data);

        event EventHandler<SelectionBoxEventArgs> ApplyPressing;
    }
}
