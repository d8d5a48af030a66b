using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Interfaces;

public interface IGenUIEditor
{
    EditorDefinition EditorConfig { get; }

    /// <summary>
    /// Редактируемое партами объект
    /// </summary>
    object EditedObject { get; }
}
