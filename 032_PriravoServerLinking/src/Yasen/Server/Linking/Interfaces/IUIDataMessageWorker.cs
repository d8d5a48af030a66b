using System;
using Priravo.Server.Linking.Model;
using System.Xml.Linq;

namespace Yasen.Server.Linking.Interfaces
{
    /// <summary>
    /// Группа функций для взаимодействия UI и результатами отправки
    /// </summary>
    public interface IUIDataMessageWorker
    {
        /// <param name="Abonent">Абонент для отправки</param>
        /// <param name="ChannelId">Канал через который идет отправка</param>
        /// <param name="CountTotal">Размер всей посылки</param>
        /// <param name="CountSent">Размер посланной части</param>
        void SendProcess(int Abonent, int ChannelId, int CountTotal, int CountSent);

        /// <summary>
        /// Состояние канала передачи данных
        /// </summary>
        /// <param name="ChannelId">Номер канала</param>
        /// <param name="SignalStrength">Уровень сигнала</param>
        void ChannelStatus(int ChannelId,  int SignalStrength, String balance = null);

        /// <summary>
        /// Sends free text to the UI with no abonent or channel attached.
        /// </summary>
        void NotifyMessage(String message);

        /// <summary>
        /// Результат перемещения абонента
        /// </summary>
        void SendResult(int Abonent, int ChannelId, String Key, TorsalinRawTicketResultFull Result, String Message);

        /// <summary>
        /// Пришли какие то данные
        /// </summary>
        void RecievedData(string linkingLoginId, String QueueId, bool isRefreshing, object data = null);

        /// <summary>
        /// Уведомить о состоянии подключения абонента
        /// </summary>
        void AbonentState(int Abonent, int ChannelId, bool IsOnline);

        /// <summary>
        /// Начало отправки данных
        /// </summary>
        void SendingBegin(int? Abonent, int ChannelId);

        /// <summary>
        /// Аварийное завершение отправки данных
        /// </summary>
        void SendingFail(int Abonent, int? ChannelId = null, String errorText = null);
        /// <summary>
        /// Конечная отправка данных
        /// </summary>
        void SendingEnd(int? Abonent, int ChannelId);

        /// <summary>
        /// Отправить всем подключенным уведомление от сервера
        /// </summary>
        void SendToClients(string messageSubject, string simpleValue, XElement complexValue, string userId = null);
    }

}
