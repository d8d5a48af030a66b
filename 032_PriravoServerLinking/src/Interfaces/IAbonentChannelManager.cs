using System;

namespace Priravo.Server.Linking.Interfaces
{
    /// <summary>
    /// Менеджер каналов абонентов
    /// Позволяет получить номера каналов абонента, информацию по шлюзам и ретрансляторам, относящихся к каналу
    /// </summary>
    public interface IAbonentChannelManager
    {
        /// <summary>
        /// Both lookups take an abonent number plus a channel id, so channel info is kept per
        /// abonent and channel pair, not per channel alone.
        /// </summary>
        String GetAbonentChannelInfo(int AbonentNumber, int channelId);
        void SetAbonentChannelInfo(int abonentNumber, int channelId, string info);
        int[] GetAbonentChannelsId(int Abonent);
        int[] GetLocalEnabledChannels();
    }
}
