/*
 * Picks the channel for a transfer from Source to Dest by trying a fixed order of fallbacks. It
 * first uses the routing retranslation channel, then the channel Dest is online on, then a channel
 * that is both configured for Dest and enabled locally. Last, it uses any passive-addressing
 * channel, and it throws when none of these applies.
 */
using System;
using Torsalin.ReferenceCollector;
using Priravo.Server.Linking.Interfaces;
using Priravo.Common.Linking.Interfaces;
using Torsalin.Exceptions;
using Priravo.Common.Linking.Model;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Server.Linking.Services
{
	public class ChannelSwitcher:IChannelSwitcher
	{
		public ILinkingChannel FindChannel(int Source,int Dest)
		{
			// A Source of 0 is rejected.
			if (Source == 0)
				throw new ArgumentNullException("Source");
			
			var abonentChannelManager = RC.Get<IAbonentChannelManager>();
			
			// Only the first routing record is considered. It is used again later as the preferred
			// sub-channel.
			var data = RC.Get<IRoutingInfoProvider>().GetAbonentRouting(Source,Dest).FirstOrDefault();
			
			if(data!=null && data.lRetranslate == true && data.nChannelSub!=null)
			{
				// If this channel is not registered or is deprecated, the lookup returns null and
				// the search continues.
				var RetranslateChannel = RC.Get<IChannelManager>().GetChannelById((int)data.nChannelSub.Value);

				if(RetranslateChannel!=null)
				{
					return RetranslateChannel;
				}
			}
			
			var svsm = RC.Get<ServerAbonentStateManager>();
			
			List<int> OnlineAbonents = svsm.GetAbonentsOnline();
			
			if(OnlineAbonents.Contains(Dest))
			{
				List<AbonentStateRecordEventArgs> onlineInfo = svsm.GetOnlineInfo(Dest);
				
				if(onlineInfo.Count>0)
				{
						// Uses the channel from the first online record. The result is null if
						// that channel id is not registered.
						var channel = RC.Get<IChannelManager>().GetChannelById(onlineInfo[0].State.ChanneId);
						return channel;
				}
			}
			
			int[] channelsEnabled = abonentChannelManager.GetLocalEnabledChannels();
			int[] channelsForward = abonentChannelManager.GetAbonentChannelsId(Dest);
			
			// Example: enabled {1,2,4} and configured {2,3,4} give {2,4}.
			int[] toSend = channelsEnabled.Intersect(channelsForward).ToArray();
			
			// If Dest has configured channels but none of them is enabled locally, a UIException
			// is thrown instead of falling back to passive channels.
			if (channelsForward.Length!=0)
			{
				if(toSend.Length!=0)
				{
					channelsForward = toSend;
					if (data!=null && data.nChannelSub != null && channelsForward.Contains((int)data.nChannelSub.Value))
					{
						var ch = RC.Get<IChannelManager>().GetChannelById((int)data.nChannelSub.Value);
						return ch;
					}
					foreach(var c in channelsForward)
					{
						// Prefers the first channel, in intersection order, that has stored
						// options for Dest.
						var pres = abonentChannelManager.GetAbonentChannelInfo(Dest,c);
						if (!string.IsNullOrEmpty(pres))
						{
							return RC.Get<IChannelManager>().GetChannelById(c);
						}
					}
					// With no stored options, the first channel of the intersection is used.
					return RC.Get<IChannelManager>().GetChannelById(channelsForward[0]);
				}
				else
					throw new UIException("Нельзя передать данные для этого абонента по выбранным каналам");
			}
			// Reached only when no channels are configured for Dest.
			List<ILinkingChannel> PasAddrmentChannels = RC.Get<IChannelManager>().GetChannelWithPassiveAddressment();
			if (PasAddrmentChannels.Count > 0)
				return PasAddrmentChannels[0];
			else
				throw new TorsalinException("Невозможно найти канал для передачи!");
		}
	}
}
