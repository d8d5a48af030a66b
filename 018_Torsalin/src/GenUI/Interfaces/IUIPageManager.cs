using System.Collections.Generic;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Сервис для открытия редакторов.
/// </summary>
public interface IUIPageManager
{
    void Open(PageInfo pageInfo, bool nextToActive = false);
    void Open(PageInfo pageInfo, object data, bool nextToActive = false);

    void Open(IUIPageContent pageContent, bool nextToActive = false);

    /// <summary>
    /// Returns the page that shows this page info.
    /// </summary>
    IUIPage Find(PageInfo pageInfo);

    IUIPage Find(IUIPageContent pageContent);

    IUIPage Find(string key, object data);

    /// <summary>
    /// A single key may match several pages, one for each data object.
    /// </summary>
    IEnumerable<IUIPage> Find(string key);

    void Close(PageInfo pageInfo, bool force = false);

    void Close(IUIPageContent pageContent, bool force = false);

    void Close(string key, object data, bool force = false);

    void SetCaption(string caption, string key, object data);

    /// <summary>
    /// Pages with unsaved edits, for example to check before the application exits.
    /// </summary>
    IEnumerable<IUIPage> GetDirtyPages();
    IEnumerable<IUIPage> GetAllPages();
}
