namespace Torsalin.Snap
{
    /// <summary>
    /// Константы протокола обмена
    /// </summary>
    public static class TorsalinProto
    {
        /// <summary>
        /// Параметры сессии
        /// </summary>
        public static class Session
        {
            /// <summary>
            /// Обычная отправка трафика (не по буферу)
            /// </summary>
            public const byte SendTypeNormal = 0;
        }
    }
}
