using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects;
using System.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Interfaces;
using Torsalin.Statistic;
using System.Linq.Expressions;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Класс реализующий уровень абстракции доступа к данным базы.
    /// Идеология: всё, что будет выполняться через данный интерфейс будет безопасным и сохраняющим целостность данных на сервере,
    /// именно, эти точки будут иметь доступ к серверной бизнес-логике.
    /// А, так как данный интерфейс будет равным образом использоваться и клиентом и сервером, то ипользоваться он будет 
    /// прозрачно в любом варианте.
    /// Тем самым - мы создадим компоненты, которые не только инкапсулируют логику работы с бизнес-данными (как на сервере, так и 
    /// на клиенте), но и правила хранения данных, распределённого доступа к ним, контроля целостности данных и многое другое :
    /// правила доступа, правила создания системных настроек (как для всей системы, так и для текущего пользователя), 
    /// правила блокировок данных, правила хранения данных о произвоимых изменениях.
    /// Получается, что мы получаем два слоя программ (на клиенте и на сервере), которые имеют одни и те же сигнатуры, но разные точки входа
    /// и программистам не нужно об этом заботиться : они просто решают поставленные перед ними задачи.
    /// </summary>
     public interface IClientContext : IGenUIConfigurationManager, IDisposable
    {
        /// <summary>
        /// Применяется для констунтр. выражений.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        IList<T> GetList<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class;

        /// <summary>
        /// Применяется для условия отбора: GetList&lt;T&gt;(x => ...) равносильно GetList&lt;T&gt;(q => q.Where(x => ...)).
        /// </summary>
        IList<T> GetList<T>(Expression<Func<T, bool>> where) where T : class;

        /// <summary>
        /// Применяется для констунтр. выражений. Асинхронный вызов.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IAsyncResult GetListBegin<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query, AsyncCallback callback,
                                            Object asyncState) where T : class;

        /// <summary>
        /// Применяется для констунтр. выражений. Асинхронный вызов без callback: результат забирает GetListEnd.
        /// </summary>
        IAsyncResult GetListBegin<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class;

        /// <summary>
        /// Применяется для констунтр. выражений. Асинхронный вызов.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        IList<T> GetListEnd<T>(IAsyncResult result) where T : class;

        /// <typeparam name="T">The type parameter.</typeparam>
        /// <returns></returns>
        [Obsolete("Use GetList<T>(q => q.Take(N)) OR GetList<T>(q => q.OrderBy()) ...SIGH... if you want GetList<T>(q => q)")]
        IList<T> GetList<T>() where T : class;

        /// <summary>
        /// Performs a parameterized query.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="filters">The filters.</param>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        IList<T> GetList<T>(FilterGroup filters,    Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null) where T : class;

        /// <summary>
        /// Performs a parameterized query with extras (like .Include("..."))
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filters"></param>
        /// <param name="includes"></param>
        /// <returns>results</returns>
        IList<T> GetList<T>(FilterGroup filters, params String[] includes) where T : class;

        /// <summary>
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        IList GetList(Type objectType);

        /// <summary>
        /// Performs a parameterized query with optional extras.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="filters"></param>
        /// <param name="includes"></param>
        /// <returns>results</returns>
        IList GetList(Type objectType, FilterGroup filters, params String[] includes);

        /// <summary>
        /// Performs a textual parameterized query.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="query">This can be a fragment of a query</param>
        /// <returns>results</returns>
        IList GetList(Type objectType, String query);

        /// <summary>
        /// Performs an observable query.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        ObservableCollection<T> GetObservable<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class;

        /// <summary>
        /// Performs a observable parameterized query.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <returns></returns>
        ObservableCollection<T> GetObservable<T>() where T : class;

        /// <summary>
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        ObservableCollection<object> GetObservable(Type objectType);

        /// <summary>
        /// Performs an observable query.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="filters"></param>
        /// <param name="includes"></param>
        /// <returns></returns>
        ObservableCollection<object> GetObservable(Type objectType, FilterGroup filters, String[] includes);

        /// <summary>
        /// Performs a parameterized query with a projection.
        /// </summary>
        /// <param name="query"></param>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <returns></returns>
        IList<TRet> GetListExt<T, TRet>(Expression<Func<ObjectQuery<T>, IQueryable<TRet>>> query)where T : class;

        /// <summary>
        /// Производит заранее установленный запрос, эта сигнатуру необходимо использовать чтобы извлечь сущности
        /// не только из таблффтов, но и из представлений или коллекций.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        IClientContextPreQuery<T> PreQuery<T>() where T : class;

        /// <summary>
        /// Begins a parameterized query with a projection.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult GetListExtBegin<T, TRet>(Expression<Func<ObjectQuery<T>, IQueryable<TRet>>> query, AsyncCallback callback, Object asyncState) where T : class where TRet : class;

        /// <summary>
        /// Ends a parameterized query with a projection.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        IList<TRet> GetListExtEnd<T, TRet>(IAsyncResult result) where T : class where TRet : class;

        /// <summary>
        /// Performs creation .NET instance on server
        /// </summary>
        /// <returns></returns>
        T New<T>() where T : class;

        /// <summary>
        /// Performs creation .NET instance on server
        /// </summary>
        /// <returns></returns>
        Object New(Type objectType);

        /// <summary>
        /// Сохраняет состояние объекта в соответствии с его состоянием.
        /// </summary>
        /// <param name="obj"></param>
        void SaveObject(object obj);

        /// <summary>
        /// Начинает асинхронную операцию сохранения состояния объекта.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult SaveObjectBegin(object obj, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Завершает асинхронную операцию сохранения состояния объекта.
        /// </summary>
        /// <param name="result"></param>
        void SaveObjectEnd(IAsyncResult result);

        /// <summary>
        /// Performs object validation
        /// </summary>
        /// <param name="obj"></param>
        void ValidateObject(object obj);

        /// <summary>
        /// Performs object validation
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult ValidateObjectBegin(object obj, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Performs object validation
        /// </summary>
        /// <param name="result"></param>
        void ValidateObjectEnd(IAsyncResult result);

        /// <summary>
        /// Performs the process method on the object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        object ProcessObject(object obj, string methodName, Dictionary<object, object> parameters);

        /// <summary>
        /// Performs the process method on the object in a non-blocking operation
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult ProcessObjectBegin(object obj, string methodName, Dictionary<object, object> parameters,
                                        AsyncCallback callback, object asyncState);

        /// <summary>
        /// End the process method on the object in a non-blocking operation
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        object ProcessObjectEnd(IAsyncResult result);

        /// <summary>
        /// Помечает объект как удалённый.
        /// </summary>
        /// <param name="obj"></param>
        void DeleteObject(object obj);

        /// <summary>
        /// Gets the data by definition.
        /// </summary>
        /// <param name="dataDef">The data def.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="extraFilters">The extra filters.</param>
        /// <returns></returns>
        object GetDataByDefinition(IDataDefinition dataDef, object dataObject = null, FilterGroup extraFilters = null);
        
        /// <summary>
        /// Performs the operation SubscribeAll : subsrcibes client listener to all context modifications
        /// </summary>
        /// <param name="listener"></param>
        void SubscribeAll(IContextListener listener);

        /// <summary>
        /// Performs the operation BeginSubscribeAll : subscribes client listener to all context modifications
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult SubscribeAllBegin(IContextListener listener, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Performs the operation EndSubscribeAll : subscribes client listener to all context modifications
        /// </summary>
        /// <param name="result"></param>
        void SubscribeAllEnd(IAsyncResult result);

        /// <summary>
        /// Performs the operation Subscribe : subsrcibes client listener to specified client subscribtion
        /// </summary>
        /// <param name="clientSubscribtion"></param>
        void Subscribe(ClientSubscription clientSubscribtion);

        /// <summary>
        /// Performs the operation BeginSubscribe : subscribes client listener to specified client subscribtion
        /// </summary>
        /// <param name="clientSubscribtion"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult SubscribeBegin(ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Performs the operation EndSubscribe : subscribes client listener to specified client subscribtion
        /// </summary>
        /// <param name="result"></param>
        void SubscribeEnd(IAsyncResult result);

        /// <summary>
        /// Performs the operation UnsubscribeListener : Unsubscribes the client listener from all
        /// </summary>
        /// <param name="listener"></param>
        void UnsubscribeListener(IContextListener listener);

        /// <summary>
        /// Performs the operation BeginUnsubscribeAll : Unsubscribes the client listener from all
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult UnsubscribeListenerBegin(IContextListener listener, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Performs the operation EndUnsubscribeAll : Unsubscribes the client listener from all
        /// </summary>
        /// <param name="result"></param>
        void UnsubscribeListenerEnd(IAsyncResult result);

        /// <summary>
        /// Performs the operation Unsubscribe : Unsubscribes the client listener from specified client subscribtion
        /// </summary>
        /// <param name="clientSubscribtion"></param>
        void Unsubscribe(ClientSubscription clientSubscribtion, bool skipOpen = false);

        /// <summary>
        /// Performs the operation BeginUnsubscribe : Unsubscribes the client listener from specified client subscribtion
        /// </summary>
        /// <param name="clientSubscribtion"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult UnsubscribeBegin(ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Performs the operation EndUnsubscribe : Unsubscribes the client listener from specified client subscribtion
        /// </summary>
        /// <param name="result"></param>
        void UnsubscribeEnd(IAsyncResult result);

        /// <summary>
        /// Запускает сообщение всем подписчикам и клиенту, у которого имя совпадает с to
        /// </summary>
        /// <param name="to"></param>
        /// <param name="from"></param>
        /// <param name="subject"></param>
        /// <param name="obj"></param>
        void SendMessage(string to, string from, string subject, object obj);

        /// <summary>
        /// Запускает сообщение всем подписчикам и клиенту, у которого имя и id совпадают с to
        /// Если id == null, сообщение универсальное
        /// </summary>
        /// <param name="to"></param>
        /// <param name="from"></param>
        /// <param name="subject"></param>
        /// <param name="obj"></param>
        /// <param name="clientId"></param>
        void SendMessage(string to, string from, string subject, object obj, string clientId);

        /// <summary>
        /// Notifies all subscribers of context modifications. 
        /// </summary>
        /// <param name="entry">entry</param>
        void Notify(EntityStateEntry entry);

        /// <summary>
        /// Notifies all subscribers of context modifications. 
        /// This is a non-blocking asynchronous method
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult NotifyBegin(EntityStateEntry entry, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Notifies all subscribers of context modifications. 
        /// This is a non-blocking asynchronous method
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        void NotifyEnd(IAsyncResult result);

        /// <summary>
        /// Indicates whether the client context is open
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Opens the client context
        /// </summary>
        void Open();

        /// <summary>
        /// Closes the client context
        /// </summary>
        void CloseConnection();

        /// <summary>
        /// Address of the server endpoint this context talks to.
        /// </summary>
        string EndPointAdress  { get; }

        /// <summary>
        /// Flag controlling whether the endpoint address is checked.
        /// </summary>
        bool CheckEndPointAdress { get; set; }

        /// <summary>
        /// Raised on moves between ClientContextState values, such as a drop to a disconnected
        /// state.
        /// </summary>
        event StateEventHandler StateChanges;

        /// <summary>
        /// These three change tracked object state locally; they are separate from SaveObject and
        /// DeleteObject.
        /// </summary>
        void MarkObjectAsUnchanged(object obj);

        void MarkObjectAsDeleted(object obj);

        void AcceptChanges(object obj);

        /// <summary>
        /// Retrieves the server side logged events.
        /// </summary>
        /// <param name="eventSourceName">Name of the event source.</param>
        string GetStatistics(string eventSourceName);

        /// <summary>
        /// Begins the retrieving of the server side logged events.
        /// </summary>
        IAsyncResult GetStatisticsBegin(AsyncCallback callback, object asyncState, string eventName);

        /// <summary>
        /// Ends the retrieving of the server side logged events.
        /// </summary>
        string GetStatisticsEnd(IAsyncResult asyncResult);

        /// <summary>
        /// Gets the registered statistic event sources.
        /// </summary>
        List<string> GetStatisticSources();

        /// <summary>
        /// Begins the retrieving of registered statistic event sources.
        /// </summary>
        IAsyncResult GetStatisticSourcesBegin(AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends the retrieving of registered statistic event sources.
        /// </summary>
        List<String> GetStatisticSourcesEnd(IAsyncResult asyncResult);

        /// <summary>
        /// Saves the event statistic.
        /// </summary>
        /// <param name="eventInfo">The event info.</param>
        /// <param name="overwrite">if set to <c>true</c> then overwrite specific key.</param>
        void SaveStatistic(StatEventInfo eventInfo, bool overwrite = true);

        /// <summary>
        /// Begins the saving of the event statistic.
        /// </summary>
        /// <param name="eventInfo">The event info.</param>
        /// <param name="overwrite">if set to <c>true</c> then overwrite specific key.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult SaveStatisticBegin(StatEventInfo eventInfo, bool overwrite, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends the saving of the event statistic.
        /// </summary>
        /// <param name="result">The result.</param>
        void SaveStatisticEnd(IAsyncResult result);

        /// <summary>
        /// Saves the event statitistic
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="eventSource">The event source.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="overwrite">if set to <c>true</c> then overwrite specific key.</param>
        void SaveStatistic(String eventType, String eventSource, String key, Object value, bool overwrite = true);

        /// <summary>
        /// Begins the saving of the event statitistic.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="eventSource">The event source.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="overwrite">if set to <c>true</c> then overwrite specific key.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult SaveStatisticBegin(String eventType, String eventSource, string key, Object value, bool overwrite, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends the saving of the event statitistic.
        /// </summary>
        /// <param name="result">The result.</param>
        void SaveStatistic2End(IAsyncResult result);

        /// <summary>
        /// Start and Stop control the context's own work, apart from Open and CloseConnection.
        /// </summary>
        void Start();
        /// <summary>
        /// Stop waits up to waitTimeout, 300 by default, for running work to end.
        /// </summary>
        void Stop(int waitTimeout = 300);

        /// <summary>
        /// Id of the user's work session, set by the caller.
        /// </summary>
        string SessionID { get; set; }

        /// <summary>
        /// Stores a new object.
        /// </summary>
        void Create(object obj);

        /// <summary>
        /// Runs an operation against this context and returns its result.
        /// </summary>
        TResult PerformOperation<TResult>(ClientOperation<TResult> operation);

    }

    /// <summary>
    /// Готовит запрос
    /// ВНИМАНИЕ! только получение данных, изменение структуры запроса не имеет смысла
    /// </summary>
    public interface IClientContextPreQuery<T> where T : class
    {
        /// <summary>
        /// Производит установленный запрос с использованием расширенных правил запроса
        /// </summary>
        /// <typeparam name="TRet">Тип результата</typeparam>
        /// <param name="query"></param>
        /// <param name="pageSize"></param>
        IList<TRet> GetListExt<TRet>(Expression<Func<ObjectQuery<T>, IQueryable<TRet>>> query, int pageSize= -1);
    }

}
