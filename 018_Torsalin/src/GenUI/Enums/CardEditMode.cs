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
    Preview,
    /// <summary>
    /// The card is shown in a modal window, which closes once it is saved.
    /// </summary>
    Modal,
    /// <summary>
    /// The editor chooses the mode itself.
    /// </summary>
    Default
}
