/*
 * Hosts the mail sender as a managed service. If the service manager reports registry-saved
 * settings for IMailManager, the constructor loads the SMTP settings from there. Otherwise it asks
 * the manager to save an entry and leaves the settings at their defaults. InitializeService builds
 * a MailManager from the current property values, and UnInitializeService disposes it and drops
 * it. Start and stop do nothing.
 */
using System;
using Torsalin.Common.Logging;
using Torsalin.Common.Manager;
using Torsalin.Server.Management.Registry;

namespace Torsalin.Server.Services.Mail
{
	public class MailManagerService : ServiceBasis, IDisposable
	{

		private bool disposed;
		private Logger log = LogManager.GetLogger(typeof(MailManagerService).FullName);

		private MailManager mailManager;

		private string server;
		private int port;
		private string messageFrom;
		private string messagePassword;
		private bool enableSsl;
		private string addressToSend;


		#region Initialization

		public MailManagerService()
		{
			if (ServiceAvailableManager.ManageServices.LoadFromRegistry(typeof(IMailManager)))
			{
				MailServiceSettingRegistrySaved registrySaver = new MailServiceSettingRegistrySaved(MailServiceSettingRegistry.RootName);

				server = registrySaver.LoadServer();
				port = registrySaver.LoadPort();
				messageFrom = registrySaver.LoadMessageFrom();
				messagePassword = registrySaver.LoadMessagePassword();
				enableSsl = registrySaver.LoadEnableSsl();
				addressToSend = registrySaver.LoadAddressToSend();
			}
			else
			{
				// On this path the fields keep their defaults (null strings, port 0, SSL off)
				// until the properties are set.
				ServiceAvailableManager.ManageServices.SaveToRegistry(typeof(IMailManager));
			}

		}

		protected override void InitializeService()
		{
			// The properties are read here, not at construction, so values set before
			// initialization reach the MailManager and later changes do not.
			mailManager = new MailManager(Server, Port, AddressToSend, MessageFrom, MessagePassword, EnableSsl);
		}

		protected override void StartService()
		{
		}

		protected override void StopService()
		{
		}

		protected override void UnInitializeService()
		{
			if (mailManager != null)
				mailManager.Dispose();

			// Clearing the reference lets a later InitializeService build a fresh MailManager with
			// current settings.
			mailManager = null;
		}
		#endregion

		#region Interface
		public void Dispose()
		{
			Dispose(true);
		}
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
				}
			}

			disposed = true;
		}
		#endregion

		#region Properties

		public string Server
		{
			get { return server; }
			set { server = value; }
		}

		public int Port
		{
			get { return port; }
			set { port = value; }
		}

		public string MessageFrom
		{
			get { return messageFrom; }
			set { messageFrom = value; }
		}

		public string MessagePassword
		{
			get { return messagePassword; }
			set { messagePassword = value; }
		}
		public bool EnableSsl
		{
			get { return enableSsl; }
			set { enableSsl = value; }
		}

		public string AddressToSend
		{
			get { return addressToSend; }
			set { addressToSend = value; }
		}

		#endregion
	}
}
