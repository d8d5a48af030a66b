/*
 * Cancel button whose Style comes from a dynamic resource reference set at initialization; Text is
 * a plain stored property with no change notification or binding support.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Buttons {
    public class ButtonCancel : Button {
        private String text;

        public String Text {
            get { return text; }
            set { text = value; }
        }

        protected override void OnInitialized(EventArgs e) {
            SetResourceReference(StyleProperty, "TorsalinButtonCancelStyleKey");
            base.OnInitialized(e);
        }

        public ButtonCancel() {
        }
    }
}
