using System.Windows.Controls;
using Torsalin.GenUI.Enums;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Represents an UIElement that can persist data by user actions.
/// </summary>
public interface IPersistable
{
    /// <summary>
    /// Дата на странице редактировалась.
    /// </summary>
    bool IsDirty { get; }

    /// <summary>
    /// Save data to the data source.
    /// </summary>
    bool Save();

    /// <summary>
    /// Discards unsaved edits without saving them.
    /// </summary>
    void Cancel();
}
