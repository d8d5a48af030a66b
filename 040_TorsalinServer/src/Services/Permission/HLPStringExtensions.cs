namespace Torsalin.Server.Services.Permission
{
    /// <summary>
    /// Форматирование строк сообщений менеджера доступа (string.Format).
    /// </summary>
    internal static class HLPStringExtensions
    {
        public static string HLPformat(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
