/*
 * Reads and writes the per-abonent channel rows in the linking database. Every method turns the
 * abonent number into a five-digit, zero-padded string, matches it against Abonent.cVip and joins
 * to AbonentChannel on the abonent id. Each public method opens its own context through
 * CreateContext and disposes it before returning. GetAbonentChannelsId also consults the
 * registered IChannelManager, so the channels it reports depend on which channels are currently
 * registered there.
 */
using System;
using System.Linq;
using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Data.Linking.Model.Old;

namespace Priravo.Server.Linking.Services
{
	public class AbonentChannelManager: IAbonentChannelManager
	{
		/// <summary>
		/// Name of the data context, resolved through RC.Get&lt;IContextDataService&gt; each time a
		/// context is created.
		/// </summary>
		private string linkingContextName;
		
		public AbonentChannelManager(string linkingDCName)
		{
			linkingContextName = linkingDCName;
		}
		
		private LinkingEntities CreateContext()
		{
			LinkingEntities efcontext = RC.Get<IContextDataService>(linkingContextName).EfContextFactory.GetContext<LinkingEntities>();
			return efcontext;
		}
		
		/// <summary>
		/// Получить данные для активных каналов абонента
		/// </summary>
		/// <param name="AbonentNumber">Номер абонента</param>
		/// <param name="channelId">номер сабканала</param>
		/// <returns>Данные для активных каналов</returns>
		public string GetAbonentChannelInfo(int AbonentNumber,int channelId)
		{
			using (LinkingEntities rdcon = CreateContext())
			{
				// Example: abonent 42 becomes "00042". Numbers with more than five digits keep all
				// their digits.
				string vip = AbonentNumber.ToString("00000");
				// Skips rows whose cOptions is null or empty and returns the first non-empty
				// value, or null when no row qualifies.
				var channel = rdcon.Abonent.Join(rdcon.AbonentChannel,a=>a.id,ac=>ac.idAbonent,(a,ac)=>new {a,ac}).
				Where(h=>h.a.cVip == vip && h.ac.nSubChannel == channelId).Select(h=>h.ac.cOptions).FirstOrDefault(x=>!string.IsNullOrEmpty(x));
				return channel;
			}
		}
		
		/// <summary>
		/// Получить номера активных каналов для абонента
		/// </summary>
		public int[] GetAbonentChannelsId(int Abonent)
		{
			using (LinkingEntities efcontext = CreateContext())
			{
				string vip=Abonent.ToString("00000");
				var fchan = efcontext.Abonent.Join(efcontext.AbonentChannel,a=>a.id,ac=>ac.idAbonent,(a,ac)=>new {a,ac}).
				Where(h=>h.a.cVip == vip).Select(h=>new {ChannelId=h.ac.nSubChannel,Opts=h.ac.cOptions});
				// Materialises the rows so that the channel-registry check below runs in memory
				// rather than inside the database query.
				var fchan2 = fchan.ToList();
				IChannelManager cm = RC.Get<IChannelManager>();
				// && binds tighter than ||, so a row is kept either when its channel is registered
				// and supports passive send, or when it has non-empty options, whether or not the
				// channel is registered.
				var enabled = fchan2.Where(x=>cm.GetChannelById(x.ChannelId) != null && cm.GetChannelById(x.ChannelId).SupportPassiveSend || !string.IsNullOrEmpty(x.Opts));
				return enabled.Select(x=>(int)x.ChannelId).ToArray();
			}
		}
		/// <summary>
		/// Запись информации для активных каналов абонента
		/// </summary>
		/// <param name="abonentNumber">Номер абонента</param>
		/// <param name="channelId">номер сабканала</param>
		/// <param name="info">Данные</param>
		public void SetAbonentChannelInfo(int abonentNumber, int channelId, string info)
		{
			using (LinkingEntities efcontext = CreateContext())
			{
				string vip = abonentNumber.ToString("00000");
				var chan = efcontext.Abonent.Join(efcontext.AbonentChannel,a=>a.id,ac=>ac.idAbonent,(a,ac)=>new {a,ac}).
				Where(h=>h.a.cVip==vip && h.ac.nSubChannel==channelId).Select(h=>h.ac);
				// Only the first matching row is updated.
				var channel = chan.FirstOrDefault();
				if (channel != null)
				{
					channel.cOptions = info;
				}
				else
				{
					// Requires an Abonent row with this cVip, because the new row takes its id.
					// channelId is stored as a byte, so it must fit in 0 to 255.
					channel = new AbonentChannel()
					{
						idAbonent = efcontext.Abonent.FirstOrDefault(x=>x.cVip == vip).id,
						nSubChannel = (byte)channelId,
						cOptions = info
					};
					efcontext.AbonentChannel.AddObject(channel);
				}
				// Persists either the update or the insert.
				efcontext.SaveChanges();
			}
		}
		
		/// <summary>
		/// Получение списка всех разрешеных каналов компьютера
		/// </summary>
		public int[] GetLocalEnabledChannels()
		{
			using(LinkingEntities ldcon = CreateContext())
			{
				// Collects the distinct sub-channel ids of the rows whose lState is set and widens
				// them from byte to int.
				byte[] CurrentServerChannelInBaseRes = ldcon.ServerLoginChannel.Where(x => x.lState).Select(x => x.nChannelSubID).Distinct().ToArray();
				return CurrentServerChannelInBaseRes.Select(x => Convert.ToInt32(x)).ToArray();
			}
		}
		
	}
}
