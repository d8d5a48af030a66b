using System.Windows.Media;

namespace Torsalin.GenUI.Interfaces;

public interface IUIImageResolver
{
    /// <summary>
    /// The overload without a size leaves the size up to the implementation.
    /// </summary>
    ImageSource Resolve(string imageName);
    ImageSource Resolve(string imageName, int desireSize);
}
