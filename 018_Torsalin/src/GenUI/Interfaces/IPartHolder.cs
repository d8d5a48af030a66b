using System.Windows.Controls.Primitives;
using Torsalin.MetaData.Configuration.Part;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Хранит состояния парта, используется для навигации.
/// </summary>
public interface IPartHolder
{
    /// <summary>
    /// Парт GenUI.
    /// </summary>
    IPart Part { get; set; }
    /// <summary>
    /// Parts definition.
    /// </summary>
    PartDefinition PartDefinition { get; set; }
    /// <summary>
    /// <para>Объект для навигации.</para>
    /// <para>Строится синхронно, но Part строится асинхронно чтобы форма не лагала.</para>
    /// </summary>
    ToggleButton NavigationItem { get; set; }
    /// <summary>
    /// Returns True id Part and NavigatonItem are already built.
    /// </summary>
    bool IsInitialized { get; set; }
}
