namespace Torsalin.GenUI.Interfaces;

public interface IMultipageEditor
{
    /// <summary>
    /// Selects one part by name, the same name as the partName accepted by
    /// IEditorManager.OpenEditor.
    /// </summary>
    void ActivatePart(string partName);
}
