using System;

namespace Priravo.Server.Linking.Model
{
    /// <summary>
    /// Информация об исходящей/входящей передаче
    /// </summary>
    public class DataExchangeStatisticElement
    {

        public string DataKey { get; set; }
        public int ChannelId { get; set; }
        /// <summary>
        /// 0 - начало передачи
        /// 1 - данные переданы
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// Date of the transfer event that Status describes.
        /// </summary>
        public DateTime Date { get; set; }
           
    }
}
