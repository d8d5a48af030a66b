using NLog;

namespace Data.Dongle.Model
{
    /// <summary>
    /// Журнал работы с ключами: запись с номером файла журнала (0 - ошибки) идёт в логгер NLog "Dongle.N".
    /// </summary>
    public class DongleLog
    {
        /// <summary>
        /// Подробность журнала; Off - пишутся только ошибки (файл 0).
        /// </summary>
        public LogLevel Level { get; set; }

        public DongleLog()
        {
            Level = LogLevel.Off;
        }

        public void LogWriteFile(int fileNumber, string text)
        {
            LogManager.GetLogger("Dongle." + fileNumber).Log(fileNumber == 0 ? LogLevel.Error : LogLevel.Info, text);
        }

        public void LogFlushFile(int fileNumber)
        {
            LogManager.Flush();
        }
    }
}
