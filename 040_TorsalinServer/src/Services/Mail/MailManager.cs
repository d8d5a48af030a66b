/*
 * Sends notification e-mails over SMTP. The constructor stores server, port, sender credentials,
 * recipient and SSL flag. Each Send call builds a fixed-subject message from five form fields and
 * delivers it with a new SmtpClient. Delivery failures are logged, not thrown, so callers get no
 * signal that a message was lost.
 */
using System;
using System.Net.Mail;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Mail
{
	public class MailManager : IMailManager, IDisposable
	{
		private bool disposed;

		private Logger log;

		private string server;
		private int port;
		private string addressToSend;
		private string messageFrom;
		private string messagePassword;
		private bool enableSsl;

		public MailManager(string server, int port, string addressToSend,
							string messageFrom, string messagePassword,
							bool enableSsl)
		{
			log = LogManager.GetLogger(GetType().FullName);

			this.Server = server;
			this.Port = port;
			this.AddressToSend = addressToSend;
			this.MessageFrom = messageFrom;
			this.MessagePassword = messagePassword;
			this.EnableSsl = enableSsl;
		}

		public void Send(string name, string email, string phone, string theme, string message)
		{
			string subject = "TorsaLin Site Notification";
			// Example: Send("N","E","P","T","M") gives a body of five CRLF-separated lines, "Name:
			// N" through "Message: M".
			string bodyMessage = "Name: {0}\r\nEmail: {1}\r\nPhone: {2}\r\nTheme: {3}\r\nMessage: {4}";


			MailMessage mailMessageForSending = new MailMessage(MessageFrom, AddressToSend, subject,
						string.Format(bodyMessage, name, email, phone, theme, message));

			SmtpClient client = new SmtpClient();
			// Milliseconds, so a synchronous Send gives up after five seconds.
			client.Timeout = 5000;
			client.UseDefaultCredentials = false;

			client.Host = Server;
			client.Port = Port;
			client.EnableSsl = EnableSsl;
			client.DeliveryMethod = SmtpDeliveryMethod.Network;
			// MessageFrom serves as both the sender address and the SMTP login name.
			client.Credentials = new System.Net.NetworkCredential(MessageFrom, MessagePassword);

			try
			{
				client.Send(mailMessageForSending);
			}
			catch (Exception ex)
			{
				// The exception is only logged, and Send returns normally.
				log.Error(ex);
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only sets the disposed flag. No resources are released here, and repeated calls change
		/// nothing further.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
				}
			}

			disposed = true;
		}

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


	}
}
