/*
 * Close button that chooses one of two style resource keys during initialization, depending on
 * IsSimpleButton; Text is only stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Buttons {
    public class ButtonClose : Button {
        private bool isSimpleButton = false;

        public bool IsSimpleButton {
            get { return isSimpleButton; }
            set { isSimpleButton = value; }
        }

        private String text;

        public String Text {
            get { return this.text; }
            set { this.text = value; }
        }

        protected override void OnInitialized(EventArgs e) {
            // IsSimpleButton is read only here, so it must be set in markup before initialization;
            // changing it later keeps the style already chosen.
            if (isSimpleButton) {
                SetResourceReference(StyleProperty, "TorsalinButtonsSimpleCloseStyleKey");
            }
            else {
                SetResourceReference(StyleProperty, "TorsalinButtonsIconCloseStyleKey");
            }
            base.OnInitialized(e);
        }
    }
}
