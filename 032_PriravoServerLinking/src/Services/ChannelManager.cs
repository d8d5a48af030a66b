/*
 * Keeps an in-memory registry of channel objects and gives each one an id taken from the
 * ChannelSub table. RegisterChannel assigns a channel the first database row of its class that no
 * registered channel holds yet. usedChannels records those taken rows, and UnRegisterChannel
 * releases them again. The lookup methods skip deprecated channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Server.Linking.Interfaces;
using Torsalin.Server.Services.Context;
using Priravo.Common.Linking.Interfaces;
using Torsalin.ReferenceCollector;
using Data.Linking.Model.Old;

namespace Priravo.Server.Linking.Services
{
	public class ChannelManager:IChannelManager
	{
		public List<ILinkingChannel> Channels { get { return channels; } }
		private string linkingContextName;
		/// <summary>
		/// ChannelSub rows already claimed by non-deprecated channels. They are excluded when a
		/// later channel of the same class registers.
		/// </summary>
		List<ChannelSub> usedChannels = new List<ChannelSub>();
		List<ILinkingChannel> channels = new List<ILinkingChannel>();
		
		public ChannelManager(string linkingDCName)
		{
			linkingContextName = linkingDCName;
		}
		
		private LinkingEntities CreateContext()
		{
			LinkingEntities efcontext = RC.Get<IContextDataService>(linkingContextName).EfContextFactory.GetContext<LinkingEntities>();
			return efcontext;
		}
		
		public void RegisterChannel(ILinkingChannel Channel)
		{
			using (LinkingEntities efcontext = CreateContext())
			{
				// The class name is lower-cased here and in the query, so the match ignores case.
				string cClass = Channel.TorsalinChannelClass.ToString().ToLower();
				var channelIds = usedChannels.Select(x=>x.id).ToArray();
				var channelsInDb = efcontext.ChannelSub.Where(x=>x.idChannel.ToLower() == cClass).ToList();
				// Example: the class has rows 3 and 5 and row 3 is already used, so this channel
				// gets id 5.
				var chan = channelsInDb.FirstOrDefault(x=>!channelIds.Contains(x.id));
				if (chan != null)
				{
					Channel.ChannelId = chan.id;
					// A deprecated channel gets an id but does not claim it. A later channel can
					// therefore receive the same id, and GetChannelById then returns that later
					// channel.
					if (!Channel.IsDeprecated)
						usedChannels.Add(chan);
				}
				else
				{
					// When no free row is found, a warning is logged, ChannelId is left unchanged
					// and the channel is still added below.
					RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(string.Format("В базе данных не надено каналов класса={0} usedChannel.Count={1} channelsInDb.Count={2}",cClass,usedChannels.Count,channelsInDb.Count),true);
				}
				
				channels.Add(Channel);
			}
		}
		
		public ILinkingChannel GetChannelById(int Id)
		{
			return channels.FirstOrDefault(x=>x.ChannelId == Id && !x.IsDeprecated);
		}
		
		public ILinkingChannel GetFastestChannel()
		{
			// Finds the highest AverageSpeed among non-deprecated channels. On a tie, the earliest
			// registered channel wins.
			return channels.FirstOrDefault(x=> x.AverageSpeed == channels.Where(c=>!c.IsDeprecated).Max(y=>y.AverageSpeed) && !x.IsDeprecated);
		}
		
		public void UnRegisterChannel(ILinkingChannel Channel)
		{
			if (channels.Contains(Channel))
				channels.Remove(Channel);
			// Releases the claimed row so the next registration of this class can reuse its id.
			var c = usedChannels.FirstOrDefault(x=>x.id == Channel.ChannelId);
			if (c != null)
				usedChannels.Remove(c);
		}
		
		public List<ILinkingChannel> GetChannelWithPassiveAddressment()
		{
			return channels.Where(x=>x.SupportPassiveSend && !x.IsDeprecated).ToList();
		}
		
	}
}
