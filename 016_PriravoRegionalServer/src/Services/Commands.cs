namespace Priravo.Regional.Server.Services
{
    /// <summary>
    /// Команды, которые принимают задачи загрузки (FireForecastTask, FireCardDownloadTask) в запросе.
    /// </summary>
    public enum Commands
    {
        None
    }
}
