using System.Collections.Generic;
using Data.Linking.Model.Old;
using Priravo.Common.Linking.Interfaces;

namespace Priravo.Server.Linking.Interfaces
{
    /// <summary>
    /// Reads per-abonent channel lists and route preferences, and picks relays and shortest routes.
    /// </summary>
    public interface IRoutingInfoProvider
    {
        /// <summary>
        /// Перечень каналов абонента
        /// </summary>
        IList<AbonentChannel> GetAbonentChannels(int AbonentNumber);
        /// <summary>
        /// Перечень предпочтительных маршрутов
        /// </summary>
        IList<AbonentRouting> GetAbonentRouting(int Source, int? Dest = null);
        /// <summary>
        /// Получить ретранслятор для источника и приемника
        /// </summary>
        int GetAbonentRetranslator(int source, int dest);
        /// <summary>
        /// Получение кратчайшего пути для списка абонентов
        /// </summary>
        int GetShortestRouting(int[] variant, int dest);
    }
}
