namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Controller that handles the action of a menu or ribbon item; a configuration item keeps
    /// the one built for it.
    /// </summary>
    public interface IActionController
    {
    }
}
