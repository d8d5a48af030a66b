using System;
using System.Collections.Generic;
using System.ServiceModel;
using Priravo.Common.Linking.Model;


namespace Priravo.Server.Linking.Interfaces
{
    /// <summary>
    /// Интерфейс сервиса линковки
    /// </summary>
    [ServiceContract]
    public interface ILinkingService
    {
        /// <summary>
        /// проверка доступности WCF сервиса
        /// </summary>
        [OperationContract]
        void Ping();

        /// <summary>
        /// Принимает временные данные от клиента WCF
        /// </summary>
        [OperationContract]
        void AcceptTempData(string id);

        /// <summary>
        /// OPERATION
        /// Отправляет данные получателю и ожидает результата
        /// К моменту выполнения абонент Source должен быть зарегистрированным
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendData(int Source, int Dest, object Obj, string Key);

        /// <summary>
        /// OPERATION
        /// Вызывает операцию отправки данных по очереди отправки
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendDataByQueueId(String QueueId);

        /// <summary>
        /// OPERATION
        /// Выполняет аутентификацию
        /// </summary>
        /// <param name="UserId">идентификатор пользователя</param>
        /// <param name="AbonentNumber">абонент, за которого надо будет выполнять операции</param>
        [OperationContract]
        WcfLinkingAuthResult Authenticate(string UserId, string AbonentNumber);

        /// <summary>
        /// OPERATION
        /// Заставляет сервер отправить клиенту события от имени AbonentNumberId
        /// </summary>
        /// <param name="UserId">идентификатор пользователя</param>
        /// <param name="AbonentNumberId">абонент, за которого будут отправляться сообщения</param>
        [OperationContract]
        WcfLinkingAuthResult ForceAuthenticateAs(string UserId, string AbonentNumberId);

        /// <summary>
        /// OPERATION
        /// Нулевой запрос к серверу для открытия сессии
        /// </summary>
        [OperationContract]  
        void Init();

        /// <summary>
        /// OPERATION
        /// Посылает канал на прерывание операции
        /// </summary>
        [OperationContract]
        void InteruptOperation(int ChannelId);

        /// <summary>
        /// OPERATION
        /// Принудительно разрывает связь с абонентом abonId
        /// </summary>
        [OperationContract]
        bool DisconnectAbonent(String abonId);

        /// <summary>
        /// OPERATION
        /// Проверить связь со всеми указанными абонентами
        /// </summary>
        /// <param name="abonsId">Коллекция абонентов для проверки связи</param>
        [OperationContract]
        void TestConnection(String[] abonsId);

        /// <summary>
        /// OPERATION
        /// Получить список не устаревших временных объектов
        /// на сервере
        /// </summary>
        [OperationContract]
        List<UnreadDataModel> GetUnreadData();

        /// <summary>
        /// Обновить канальную информацию по каналу Id
        /// </summary>
        [OperationContract]
        void RefreshChannelInfo(int channelId);

        /// <summary>
        /// Позволяет отследить состояние логина пользователя.
        /// </summary>
        void WaitUserAuthenticated(EventHandler<LinkingAuthResultEventArgs> callback);

    }
}
