namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Explicit values fix each kind of downloadable data to a stable number, so existing members
    /// should keep their values.
    /// </summary>
    public enum DownloaderTypeEnum
    {
        MeteoDownload = 0,
        FiresDownload = 1,
        Form28Download = 2,
        Form27Download = 3,
        /// <summary>
        /// A fire web receiver has brought records from the ISDM web server.
        /// </summary>
        WebFireConnection = 4,
    }
}
