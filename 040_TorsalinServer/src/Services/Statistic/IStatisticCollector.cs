using System.Collections.Generic;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing;
using Torsalin.Common;
using Torsalin.Server.Services.DataBase;
using Torsalin.Interfaces.Environment;
using System.ServiceModel;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Statistic {
    public interface IStatisticCollector {
        IProcessingCenter ProcessingCenter { get; }

        string GetCopmuterUniqId();

        /// <summary>
        /// Сохранение серверной статистики
        /// </summary>
        /// <remarks>
        /// Метод, который будет вызывать сервер.
        /// Не надо делать сохранение в базу для центра обработки, над которым работает сервер,
        /// здесь только для кластерного сценария
        /// </remarks>
        void SaveServerStatistic(IList<StatEventInfo> eventInfos, bool sendToParentServer = false);

        /// <summary>
        /// Сохранение клиентской статистики
        /// </summary>
        /// <remarks>
        /// Метод, который будет вызывать сервер.
        /// Не надо делать сохранение в базу для центра обработки, над которым работает сервер,
        /// здесь только для кластерного сценария
        /// </remarks>
        void SaveClientStatistic(StatClient statClient, bool sendToParentServer = false);

        /// <summary>
        /// Сохранить статистику по событию
        /// </summary>
        /// <param name="clientUniqId">Уникальный ID клиента</param>
        void SaveStatistic(StatEventInfo eventInfo, string clientUniqId = null, bool overwrite = true);

        /// <summary>
        /// Сохранить статистику непосредственно по нужному значению
        /// </summary>
        void SaveStatistic(string eventType, string eventSource, string key, object value, string clientUniqId = null, bool overwrite = true);

        /// <summary>
        /// Получить статистическое значение напрямую
        /// </summary>
        object GetStatistic(string eventType, string eventSource, string key);
		/// <summary>
		/// This typed overload of GetStatistic is read by eventType, eventSource and key, the same
		/// as the untyped one.
		/// </summary>
		T GetStatistic<T>(string eventType, string eventSource, string key);
    }
}
