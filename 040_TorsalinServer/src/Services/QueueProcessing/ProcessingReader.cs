/*
 * Turns entity updates from a context subscription into processing-center work. InitializeService
 * must run first: it creates the subscription and looks up the data-channel service and the
 * processing center. StartService then opens the subscription with this object as listener, so the
 * subscription calls Update with each entry. For insert or update entries of MBrokerSelectEvent,
 * Update works out an event id and passes it to ProcessEvent. StopService closes the subscription.
 */
using System;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Queue;
using Torsalin.Server.Services.Processing;
using Torsalin.Common.Environment;
using Torsalin.Server.Management;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.QueueProcessing
{
	public class ProcessingReader : ServiceBasis, IContextListener
	{
		/// <summary>
		/// Read only when StartService opens the subscription, so it must be set before the service
		/// starts.
		/// </summary>
		private string filter;
		private string processingCenterName;
		ClientSubscription subscription;
		IMService mService;
		IProcessingCenter processingCenter;
		Logger log;
		UserInfo userInfo;

		/// <summary>
		/// Must be set before InitializeService, because the lookup key for the processing center
		/// is built from it.
		/// </summary>
		public string ProcessingCenterName
		{
			get { return processingCenterName; }
			set { processingCenterName = value; }
		}

		protected override void InitializeService()
		{
			this.log = LoggingManager.GetLogger("ProcessingReader");

			this.subscription = context.Subscribe();
			this.userInfo = context.UserInfo;


			IDataChannel channel = Initializer.Instance.GetService<IDataChannel>(Clients.MDataChannel);
			// Any channel other than MDataChannel leaves mService null, and Update then ignores
			// every select event.
			if (channel is MDataChannel)
				this.mService = ((MDataChannel)channel).Service;
			else
				this.mService = null;

			// The key is Clients.MProcessingCenter with this name appended; an unmatched name
			// leaves processingCenter null, and events are then dropped in Update.
			this.processingCenter =
				Initializer.Instance.GetService<IProcessingCenter>(Clients.MProcessingCenter + this.processingCenterName);
		}

		protected override void StartService()
		{
			// Passing this as listener is what routes incoming entries to Update.
			subscription.OpenWithListener(this, Filter);
			if (log.IsMediumEnabled()) log.Medium("Subscription opened, " + filter);
		}

		public string Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		protected override void StopService()
		{
			subscription.Close();
			if (log.IsMediumEnabled()) log.Medium("Subscription was closed");
		}

		protected override void UnInitializeService()
		{
		}

		public UserInfo UserInfo
		{
			get { return userInfo; }
		}


		public void Update(EntityStateEntry entry)
		{
			if (log.IsDebugEnabled()) log.Debug("Received: " + entry.ToString());

			Guid eventId;
			if (entry.EntitySet == "MBrokerSelectEvent")
			{
				if ((entry.Method == UpdateMethod.insert)
					||
					(entry.Method == UpdateMethod.update)
					)
				{
					if (mService != null)
					{
						MBrokerSelectEvent selectEvent = (MBrokerSelectEvent)entry.Entity;
						// Events with no ReceiverSelfId are skipped here without processing.
						if (!selectEvent.ReceiverSelfId.HasValue)
							return; // not selectable for this (me) is not possible, may be other centers selects

						if (processingCenter != null)
						{
							// With params, the id is the scalar returned by running the helper's
							// SQLSELECTEV with those params, cast to Guid; without params, the id
							// is taken straight from Event.
							if (selectEvent.HasParams)
							{
								XmlHelper helper = DataAccess.Instance.CreateObject<XmlHelper>(userInfo);
								eventId = (Guid)db.ExecScalar(helper.SQLSELECTEV, selectEvent.Params);
							}
							else
								eventId = selectEvent.Event;

							processingCenter.ProcessEvent(eventId);
						}
					}
				}
			}
		}
	}
}
