using System.Collections.Generic;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для зарегистрированного EditorPage. 
/// Предоставляет возможность указать активные парты и дод объекта.
/// </summary>
public interface IEditorPageExternal
{
    /// <summary>
    /// Lists the parts this page shows, in navigation order.
    /// </summary>
    List<IPartHolder> GetParts();

    /// <summary>
    /// Возвращает primary даннные для открытия в EditorPage.
    /// </summary>
    string GetPrimaryDodName();
}
