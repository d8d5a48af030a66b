namespace Torsalin.UI.Controls.ZoomControl
{
    /// <summary>
    /// The control's zoom mode.
    /// </summary>
    public enum ZoomControlMode
    {
        /// <summary>
        /// The content fills the control.
        /// </summary>
        Fill,

        /// <summary>
        /// The content is shown in its original size.
        /// </summary>
        Original,

        /// <summary>
        /// The content is shown with a custom zoom.
        /// </summary>
        Custom,
    }
}
