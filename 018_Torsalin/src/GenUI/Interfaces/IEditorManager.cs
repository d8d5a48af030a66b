using System.Collections.Generic;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Сервис для открытия редакторов с последующим настраиванием через конфигурацию IGenUIEditor.
/// </summary>
public interface IEditorManager
{
    /// <summary>
    /// Maps an editor name to a type given as a string, which is resolved when the editor is
    /// opened.
    /// </summary>
    void Register(string name, string type);
    void Unregister(string name);
    bool Exists(string name);

    /// <summary>
    /// Overloads without editMode or args leave those up to the implementation. By default the
    /// editor opens next to the active page.
    /// </summary>
    void OpenEditor(string name, object data, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null);
    void OpenEditor(string name, object data, CardEditMode editMode, Dictionary<string, object> args, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null);

    /// <summary>
    /// Opens an editor by data-object name and editor kind instead of by a registered editor name.
    /// </summary>
    void OpenEditor(string dodName, EditorKind editorKind, object data, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null);
    void OpenEditor(string dodName, EditorKind editorKind, object data, CardEditMode editMode, Dictionary<string, object> args, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null);

    /// <summary>
    /// Links the entity to the editors' data context of the given type; false when the entity is
    /// already held there (linked by another editor).
    /// </summary>
    bool LinkEntity(System.Type contextType, object entity);
}
