namespace Torsalin.Enums
{
    /// <summary>
    /// Формат показа координат(загружается из global.config)
    /// </summary>
    public enum CoordinatesFormatEnum
    {
        /// <summary>
        /// Numeric values select the display format read from configuration; renumbering changes
        /// how existing settings are read.
        /// </summary>
        D = 0,
        DShort = 1,
        DFullShort = 2,
        DM = 3,
        DMShort = 4,
        DMFullShort = 5,
        DMS = 6,
        DMSShort = 7,
        DMSFullShort = 8,
    }
}
