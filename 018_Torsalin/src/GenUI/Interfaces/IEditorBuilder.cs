using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания построительного метода Editor'а по данным, 
/// полученным из конфигурационного файла.
/// </summary>
public interface IEditorBuilder
{
    /// <summary>
    /// Build a new interface instance with the initialized state.
    /// </summary>
    /// <param name="editorDefinition">Configuration object with specified parameters.</param>
    /// <returns>Initialized IUIPageContent.</returns>
    IUIPageContent Build(EditorDefinition editorDefinition);
}
