using System.Data.Objects;
using System.Linq.Expressions;
using Data.GalnoLin.Model.Old;
using System.ServiceModel;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Progress source for an import task: Percent, Message and TaskName describe the current step,
    /// and AbortDownload requests cancellation.
    /// </summary>
    public interface IISDMDownloader
    {
        int Percent { get; set; }
        string Message { get; set; }
        string TaskName { get; set; }

        void AbortDownload();

        /// <summary>
        /// Name shown in progress messages, type of the data it downloads, whether it has
        /// ended (finished or stopped) and its progress in percent.
        /// </summary>
        string Name { get; }
        DownloaderTypeEnum TaskType { get; }
        bool IsStopped { get; }
        int PersentDownload { get; }

        /// <summary>
        /// Stops the download; byUser tells a user's stop from one made by the system.
        /// </summary>
        void StopDownload(bool byUser, string message);
    }

    /// <summary>
    /// Stages of an import task, with Error and DownloadAbort as the non-progress outcomes.
    /// </summary>
    public enum StateTaskEnum
    {
        Error,
        Autorization,
        DownloadInfo,
        ParseInfo,
        SaveInfo,
        DownloadAccess,
        DownloadAbort
    }
}
