using Priravo.Common.Linking.Interfaces;

namespace Priravo.Server.Linking.Model
{
    /// <summary>
    /// Результат обработки входного пакета
    /// </summary>
    public enum TorsalinRawTicketResult 
    { 
        /// <summary>
        /// No result set yet.
        /// </summary>
        None = 0, 
        /// <summary>
        /// входной пакет определен корректно и обработан, формируется корректный выходной пакет
        /// </summary>
        Success = 1, 
        /// <summary>
        /// входной пакет не определен/не обрабатывается формируется выходной пакет с ошибкой
        /// </summary>
        Fail = 2,
        /// <summary>
        /// пакет не получилось разобрать
        /// </summary>
        FailParse = 3,
        /// <summary>
        /// пакет обработан но ответ формулировать не надо
        /// </summary>
        MiddleSuccess = 4 
    }

    /// <summary>
    /// Full send result as reported to the UI; values 2 to 5 give the reason a delivery failed.
    /// </summary>
    public enum TorsalinRawTicketResultFull
    {
        /// <summary>
        /// Numeric values are fixed and may be stored or sent, so do not renumber them.
        /// </summary>
        None = 0,
        Success = 1,
        NoChannelForTransmit = 2,
        ChannelIsNotConfigured = 3,
        CouldNotToConnectToRemoteAbonent = 4,
        AbonentNotResponding = 5,
        /// <summary>
        /// пакет не получилось разобрать
        /// </summary>
        DataNotParsed = 6,
        /// <summary>
        /// пакет обработан но ответ формулировать не надо
        /// </summary>
        MiddleSuccess = 7
    }

}
