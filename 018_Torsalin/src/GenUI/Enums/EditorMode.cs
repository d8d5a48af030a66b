namespace Torsalin.GenUI.Enums;

/// <summary>
/// Режим работы элемента.
/// </summary>
public enum EditorMode
{
    /// <summary>
    /// Uses the same order as CardEditMode; a value cast between the two enums depends on this
    /// order.
    /// </summary>
    Insert,
    Update,
    /// <summary>
    /// Предварительный просмотр.
    /// Например, для выполнения расчетов перед вставкой документа с позидиями.
    /// </summary>
    Preview
}
