/*
 * Declares a registry of linking channels: channels are registered and unregistered, looked up by
 * integer id, and listed through the Channels property.
 */
using System.Collections.Generic;
using Priravo.Common.Linking.Interfaces;

namespace Priravo.Server.Linking.Interfaces
{
    public interface IChannelManager
    {
        void RegisterChannel(ILinkingChannel Channel);
        void UnRegisterChannel(ILinkingChannel Channel);
        ILinkingChannel GetChannelById(int Id);
        ILinkingChannel GetFastestChannel();
        /// <summary>
        /// Returns a list, which can hold several channels or none.
        /// </summary>
        List<ILinkingChannel> GetChannelWithPassiveAddressment();
        List<ILinkingChannel> Channels { get; }
    }
}
