using System;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Grid
{
    public class Toolbar : System.Windows.Controls.ToolBar
    {
        /// <summary>
        /// Plain Buttons get the shared style only if the toolbar is already loaded; subclasses
        /// like ButtonToolBar are skipped by the exact type check. Base initialization always runs.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            if (IsLoaded)
                foreach (object item in Items)
                {
                    if (typeof(System.Windows.Controls.Button) == item.GetType())
                    {
                        (item as System.Windows.Controls.Button).Style = System.Windows.Application.Current.Resources["defBtnStyle"] as Style;
                    }
                }

            base.OnInitialized(e);
        }
    }
}
