namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    /// <summary>Entry of a filter drop-down of the air patrol card: the filter's number and its caption.</summary>
    public class FireFilter
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
