using System.Collections.Generic;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Специальный класс для правил, по которым EditorPage активирует часть парт
/// </summary>
public interface IEditorPageSpecialManager
{
    /// <summary>
    /// Changes the visibility of the given part holders to follow the editor's definition.
    /// </summary>
    void SetPartVisibility(List<IPartHolder> parts, EditorDefinition editorDefinition);
}
