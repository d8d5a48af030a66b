using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
 
namespace Torsalin.Common.WCF
{
    /// <summary>
    /// Publishes and closes WCF endpoints under ServiceUrl. Members are keyed by addressName, so
    /// the same relative path used to publish must be passed to CloseEndpoint or
    /// CloseDataServiceHost.
    /// </summary>
    public interface IServiceHostManager
    {
        /// <summary>
        /// Получить или установить адрес сервиса
        /// </summary>
        string ServiceUrl { get; set; }

        /// <summary>
        /// Поиск привязок по имени
        /// </summary>
        /// <param name="name">имя привязки</param>
        Binding ResolveBinding(string name);

        /// <summary>
        /// Поиск точек поведения по имени
        /// </summary>
        /// <param name="name">имя точек поведения</param>
        List<object> ResolveEndpointBehavior(string name);
 
        /// <summary>
        /// Открыть хост сервиса
        /// </summary>
        /// <param name="implementationType">тип реализации</param>
        /// <param name="bindingNames">список имен привязок</param>
        /// <param name="behaviorName">имя точек поведения</param>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        void PublishDataServiceHost(Type implementationType, string bindingNames, string behaviorName, string addressName);

        /// <summary>
        /// Опубликовать EndPoint
        /// </summary>
        /// <param name="contractType">тип контракта</param>
        /// <param name="implementationObject">реализация сервиса</param>
        /// <param name="bindingNames">список имен привязок</param>
        /// <param name="behaviorName">имя точек поведения</param>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        void PublishEndpoint(Type contractType, Object implementationObject, string bindingNames, string behaviorName, string addressName);
        
        /// <summary>
        /// Опубликовать EndPoint
        /// </summary>
        /// <param name="contractType">тип контракта</param>
        /// <param name="implementationType">тип реализации</param>
        /// <param name="bindingNames">список имен привязок</param>
        /// <param name="behaviorName">имя точек поведения</param>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        void PublishEndpoint(Type contractType, Type implementationType, string bindingNames, string behaviorName, string addressName);

        /// <summary>
        /// Опубликовать EndPoint
        /// </summary>
        /// <param name="contractType">тип контракта</param>
        /// <param name="implementationObject">реализация сервиса</param>
        /// <param name="bindingNames">список имен привязок</param>
        /// <param name="behaviorName">имя точек поведения</param>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        /// <param name="realServerIp">для NetTcp привязки, адрес сервера. если указан, используется напрямую без резолвинга в требуемый Ip</param>
        void PublishEndpoint(Type contractType, Object implementationObject, string bindingNames, string behaviorName, string addressName, string realServerIp);

        /// <summary>
        /// Опубликовать EndPoint
        /// </summary>
        /// <param name="contractType">тип контракта</param>
        /// <param name="implementationType">тип реализации</param>
        /// <param name="bindingNames">список имен привязок</param>
        /// <param name="behaviorName">имя точек поведения</param>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        /// <param name="realServerIp">для NetTcp привязки, адрес сервера. если указан, используется напрямую без резолвинга в требуемый Ip</param>
        void PublishEndpoint(Type contractType, Type implementationType, string bindingNames, string behaviorName, string addressName, string realServerIp);

        /// <summary>
        /// Закрыть EndPoint
        /// </summary>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        void CloseEndpoint(string addressName);

        /// <summary>
        /// Закрыть хост сервиса
        /// </summary>
        /// <param name="addressName">относительный путь к адресу сервиса</param>
        void CloseDataServiceHost(string addressName);

    }
}
