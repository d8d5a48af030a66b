namespace Priravo.Controls.IsdmControls.ViewModel
{
    /// <summary>How the ISDM list shows its fires: the plain list or the comparison with local fires.</summary>
    public enum IsdmViewModelMode
    {
        List,
        Compare
    }
}
