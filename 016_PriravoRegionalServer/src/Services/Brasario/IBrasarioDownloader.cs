using System;
using System.Collections.Generic;
using Priravo.Common.Brasario;
using Priravo.Common.Brasario.Model;

namespace Priravo.Regional.Server.Services.Brasario
{
    /// <summary>
    /// Интерфейс получения данных из Brasario.
    /// </summary>
    internal interface IBrasarioDownloader
    {
        /// <summary>
        /// Обработка запроса.
        /// </summary>
        /// <param name="request">запрос</param>
        /// <returns>какой-то объект</returns>
        object Get(Request request);

        /// <summary>
        /// Returns the regions known to the service; their identifiers are what the region string
        /// filters below expect.
        /// </summary>
        List<Region> GetRegions();

        /// <summary>
        ///  Возвращает пожары в регионе.
        /// </summary>
        /// <param name="region">регион</param>
        /// <param name="startDate">Начальная дата</param>
        /// <param name="endDate">Конечная дата</param>
        List<Fire> GetFires(string region = null, DateTime? startDate = null, DateTime? endDate = null);

        /// <summary>
        /// Возвращает ПДО.
        /// </summary>
        /// <param name="region">регион</param>
        /// <param name="startDate">Начальная дата</param>
        /// <param name="endDate">Конечная дата</param>
        List<Pdo> GetPdos(string region = null, DateTime? startDate = null, DateTime? endDate = null, bool isIncludeMedia = true, bool isAllowUnconfirmed = false);

        /// <summary>
        /// Возвращает веб-камеры.
        /// </summary>
        /// <param name="region">регион</param>
        /// <param name="queryCamState">запрашивать ли статус получения фоток с камеры</param>
        List<Camera> GetCams(string region = null, bool queryCamState = false);
    }
}
