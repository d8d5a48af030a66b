using System.Configuration;

namespace Torsalin.Security.Dongle.Services
{
    /// <summary>
    /// Где SqlHelper ключей берёт строку подключения: имя записи в connectionStrings файла конфигурации
    /// и строка, с которой работает сейчас.
    /// </summary>
    public static class MainService
    {
        /// <summary>
        /// Приставка перед именем записи в connectionStrings ("name=DongleDb").
        /// </summary>
        public const string connStringNamePrefix = "name=";

        /// <summary>
        /// Приставка перед полной строкой подключения ("connectionString=Data Source=...").
        /// </summary>
        public const string connStringPrefix = "connectionString=";

        /// <summary>
        /// Имя записи connectionStrings, которую берёт SqlHelper без параметров.
        /// </summary>
        public const string DefaultConnectionStringName = "DongleDb";

        /// <summary>
        /// Строка подключения, с которой работал последний SqlHelper.
        /// </summary>
        public static string CurrentConn = "";

        public static string GetConnectionStringName()
        {
            return connStringNamePrefix + DefaultConnectionStringName;
        }
    }

    /// <summary>
    /// Состояние журнала больших наборов данных, которые SqlHelper пишет в лог.
    /// </summary>
    public static class logInfo
    {
        /// <summary>
        /// Сколько строк набора (с заголовком) пишется в лог не больше.
        /// </summary>
        public static long BigRowCnt = 1000;

        /// <summary>
        /// Строки наборов DongleData._log пишет сразу, копить здесь нечего.
        /// </summary>
        public static void ClearBigData()
        {
        }
    }
}
