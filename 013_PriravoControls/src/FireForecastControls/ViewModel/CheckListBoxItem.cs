namespace Priravo.Controls.FireForecastControls.ViewModel
{
    /// <summary>Item of a check list: its content and whether it is checked.</summary>
    public class CheckListBoxItem
    {
        public object Content { get; set; }
        public bool IsChecked { get; set; }
    }
}
