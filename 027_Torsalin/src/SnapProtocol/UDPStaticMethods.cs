namespace Torsalin.Common.Tools
{
    /// <summary>
    /// Вспомогательные методы вывода пакетов в журнал
    /// </summary>
    public static class UDPStaticMethods
    {
        /// <summary>
        /// Весь пакет с длиной: "[3] A5 0F 00"
        /// </summary>
        public static string PacketToStringHard(byte[] packet)
        {
            return "[" + (packet == null ? 0 : packet.Length) + "] " + Converter.ToHexStringWithSpaces(packet);
        }
    }
}
