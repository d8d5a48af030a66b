/*
 * Declares selection of one linking channel for a source and destination pair.
 */
using Priravo.Common.Linking.Interfaces;

namespace Priravo.Server.Linking.Interfaces
{    
    public interface IChannelSwitcher
    {       
        ILinkingChannel FindChannel(int Source, int Dest);
    }
}
