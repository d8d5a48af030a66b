namespace Torsalin.GenUI.Enums;

/// <summary>
/// Режим работы элемента.
/// </summary>
public enum CardEditMode
{
    /// <summary>
    /// Values are stored by position, so reordering them changes the meaning of values already
    /// saved or passed around.
    /// </summary>
    Insert,
    Update,
    Preview
}
