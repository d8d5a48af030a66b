namespace Torsalin.Security.Dongle.Client
{
    /// <summary>
    /// Интерфейс оболочки ключей
    /// </summary>
    public interface IDongleWrapper
    {
        /// <summary>
        /// Прочесть данные с ключа
        /// </summary>
        /// <returns>Данные с ключа</returns>
        byte[] ReadDongleData();
        /// <summary>
        /// Записать данные в ключ 
        /// </summary>
        /// <param name="data">Данные</param>
        void WriteDongleData(byte[] data);
        /// <summary>
        /// Проверить наличие ключа
        /// </summary>
        /// <returns>наличие ключа</returns>
        bool Ping();

        /// <summary>
        /// Тип ключа
        /// </summary>
        DongleType DongleType { get; }
        /// <summary>
        /// Возвращает последнее сообщение об ошибке
        /// </summary>
        /// <returns></returns>
        string GetDongleError();
    }
}
