/*
 * A DateTimeUpDown that refuses typed text leaving an invalid value. It finds the template's text
 * box, restores the previous text and moves the caret back one place, stopping at 0.
 */
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace Priravo.Controls.NaletControls
{
    public class TorsalinDateTimeUpDown : DateTimeUpDown
    {
        private TextBox txtBox;
        private bool handle = true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            txtBox = Template.FindName("PART_TextBox", this) as TextBox;
        }

        protected override void OnTextChanged(string previousValue, string currentValue)
        {
            if (txtBox == null) return;

            if (!handle)
                return;
            base.OnTextChanged(previousValue, currentValue);
            if (!IsCurrentValueValid())
            {
                // The flag keeps the OnTextChanged raised by resetting Text from running this
                // check again.
                handle = false;

                int i = txtBox.CaretIndex;
                Text = previousValue;
                txtBox.CaretIndex = i - 1 >= 0 ? i - 1 : 0;
                handle = true;
            }
        }
    }
}
