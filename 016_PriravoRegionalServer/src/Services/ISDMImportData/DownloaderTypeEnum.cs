namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Explicit values fix each kind of downloadable data to a stable number, so existing members
    /// should keep their values.
    /// </summary>
    public enum DownloaderTypeEnum
    {
        Meteo = 0,
        Fires = 1,
        Form28 = 2,
        Form27 = 3,
    }
}
