using System.Collections.Generic;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

public interface IUIPageContent
{
    /// <summary>
    /// Ключ страницы, под которым её ищет IUIPageManager.
    /// </summary>
    string Key { get; }

    /// <summary>
    /// Тип элемента страницы.
    /// </summary>
    System.Type PageType { get; }

    /// <summary>
    /// Данные, которые показывает страница.
    /// </summary>
    object Data { get; }

    /// <summary>
    /// Called when the page's control is loaded; it is paired with PageContentUnloaded.
    /// </summary>
    void PageContentLoaded();
    void PageContentUnloaded();

    void Activated();

    void Deactivated();

    System.Windows.FrameworkElement GetUIControl();

    bool IsSameData(string key, object data);

    /// <summary>
    /// The overload without editMode or args leaves the mode up to the implementation.
    /// </summary>
    void Initialize(object data);

    void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args);

    void Refresh();

    string GetPageTitle();

    CardEditMode GetEditMode();

    /// <summary>
    /// Returning false keeps the page open on a normal close.
    /// </summary>
    bool IsCloseable();

    IObjectProvider ObjectProvider { get; set; }
}
