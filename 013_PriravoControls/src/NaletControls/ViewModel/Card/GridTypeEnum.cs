namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    /// <summary>Grid of the air patrol card that a command works on.</summary>
    public enum GridTypeEnum
    {
        work,
        ls,
        gruppa,
        osmotr
    }
}
