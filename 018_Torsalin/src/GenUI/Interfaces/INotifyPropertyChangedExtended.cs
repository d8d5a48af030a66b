using Torsalin.UI.WPF.Data;

namespace Torsalin.GenUI.Interfaces
{
    public delegate void PropertyChangedExtendedEventHandler(object sender, PropertyChangedExtendedEventArgs e);

    /// <summary>
    /// Raises PropertyChangedExtended, which carries the old and the new value of the property.
    /// </summary>
    public interface INotifyPropertyChangedExtended
    {
        event PropertyChangedExtendedEventHandler PropertyChangedExtended;
    }
}
