namespace Priravo.Common.Model
{
    /// <summary>
    /// Byte-backed with explicit values, so stored numbers stay fixed if members are reordered.
    /// </summary>
    public enum TklInspectionMethod : byte
    {
        /// <summary>
        /// Авиационным
        /// </summary>
        Aviation = 0,
        /// <summary>
        /// Наземным
        /// </summary>
        OnFoot = 1
    }
}
