namespace Torsalin.UI.Controls.ZoomControl
{
    /// <summary>
    /// The control's zoom view modifier mode.
    /// </summary>
    public enum ZoomViewModifierMode
    {
        /// <summary>
        /// Means no modifier operation is active.
        /// </summary>
        None,

        /// <summary>
        /// Means that the pan modifier operation is active.
        /// </summary>
        Pan,

        /// <summary>
        /// Means that the zoom in modifier operation is active.
        /// </summary>
        ZoomIn,

        /// <summary>
        /// Means that the zoom out modifier operation is active.
        /// </summary>
        ZoomOut,

        /// <summary>
        /// Means that the zoom box modifier operation is active.
        /// </summary>
        ZoomBox,
    }
}
