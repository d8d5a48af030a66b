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
    /// Описание страницы: ключ, тип элемента, данные.
    /// </summary>
    Torsalin.Common.Notification.PageInfo PageInfo { get; }

    /// <summary>
    /// Элемент, который показывает страница.
    /// </summary>
    object Control { get; }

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

    /// <summary>
    /// Вкладка внутри страницы, которая сейчас выбрана; присвоение выбирает её.
    /// </summary>
    System.Windows.Controls.TabItem SelectedTab { get; set; }

    /// <summary>
    /// Вкладка внутри страницы, на которой лежит элемент (null, если он не на вкладке).
    /// </summary>
    System.Windows.Controls.TabItem GetTabOfUIElement(UIElement element);
}
