using System.Windows;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для страницы редактирования или просмотра данных в RDP-клиента.
/// </summary>
public interface IUIPage
{
    /// <summary>
    /// Used to find an existing page for the same key and data, so the same data is not opened
    /// twice.
    /// </summary>
    bool IsSameData(string key, object data);

    IUIPageContent PageContent { get; set; }

    void Activate();

    /// <summary>
    /// Without force, the close may be refused, for example for unsaved data; the return value
    /// reports whether the page was closed.
    /// </summary>
    bool Close(bool force = false);
}
