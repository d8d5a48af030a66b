/*
 * Plain data holder pairing a numeric identifier with a display name.
 */
namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    public class CategoryFilter
    {
        public int Id { get; set; }

        public string Name { get; set; }        
    }
}
