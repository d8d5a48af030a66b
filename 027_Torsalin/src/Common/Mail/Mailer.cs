/*
 * Sends e-mail over SMTP with settings read once from a string dictionary in the constructor.
 * SendMessage builds a new SmtpClient for each call from the stored host, port, SSL flag, timeout
 * and sender credentials. When SendToDefault is set, it appends the configured default receivers
 * to the message's own address list before passing the message to Send. Send rejects oversized
 * attachments, invalid addresses and an empty subject by throwing, and only then builds the
 * MailMessage and sends it synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using Torsalin.Interfaces.Mail;

namespace Torsalin.Common.Mail
{
    /// <summary>
    /// Компонент отправки почты
    /// </summary>
    public class Mailer : IMailer
    {
        /// <summary>
        /// Таймаут (мс)
        /// </summary>
        public int Timeout;

        private Logging.Logger _log;

        private readonly string _server;
        private readonly int _port;
        private readonly bool _enableSsl;

        private readonly int _maxSingleAttachSize;
        private readonly int _maxAttachSize;

        private readonly bool _isBodyHtml;

        private readonly string _messageFrom;

        private readonly string _messagePassword;

        public IList<string> DefaultMessageTo;

        /// <summary>
        /// Конструктор компонента отправки почты
        /// </summary>
        public Mailer(Dictionary<string, string> serverProps)
        {
            // A missing key makes the dictionary indexer throw KeyNotFoundException, and a
            // non-numeric port, size or timeout makes int.Parse throw FormatException, so a bad
            // config fails here and not at send time.
            _server = serverProps[Resources.Server];
            _port = int.Parse(serverProps[Resources.Port]);
            // Convert.ToBoolean on a string accepts only "true" or "false", in any letter case,
            // and throws FormatException for anything else.
            _enableSsl = Convert.ToBoolean((serverProps[Resources.EnableSsl]));
            _messageFrom = serverProps[Resources.ClientEmail];
            _messagePassword = serverProps[Resources.ClientPassword];

            //Get default receivers from config
            var receivers = serverProps[Resources.ClientDefaultTo].Split(',');
            // An empty config value yields a single empty entry, which IsValidMail rejects once
            // SendToDefault is set.
            DefaultMessageTo = receivers;

            // Both limits are in bytes because they are compared with each attachment's
            // ContentStream.Length.
            _maxSingleAttachSize = int.Parse(serverProps[Resources.MaxSingleAttachSize]);
            _maxAttachSize = int.Parse(serverProps[Resources.MaxAttachSize]);

            _isBodyHtml = Convert.ToBoolean((serverProps[Resources.IsBodyHtml]));

            // The timeout is in milliseconds and is copied into each new SmtpClient, so changing
            // this public field later affects the next SendMessage call.
            Timeout = int.Parse(serverProps[Resources.MailTimeout]);
        }

        /// <summary>
        /// Проверка корректности email-адреса
        /// </summary>
        /// <param name="email">Почтовый адрес</param>
        /// <returns></returns>
        private bool IsValidMail(string email)
        {
            try
            {
                return new MailAddress(email).Address == email;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Отправка почты
        /// </summary>
        /// <param name="torsalinMail"></param>
        /// <param name="client"></param>
        private void Send(TorsalinMail torsalinMail, SmtpClient client)
        {
            foreach (var attachment in torsalinMail.Attachments)
            {
                // This check uses >=, so with a limit of 1000 a single 1000-byte attachment is
                // already rejected, while the total check below uses >.
                if (attachment.ContentStream.Length >= _maxSingleAttachSize)
                {
                    var ex = new Exception("Превышен максимальный размер вложения");
                    throw ex;
                }
            }

            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(_messageFrom);
            //Проверка корректности адресов и их добавление
            foreach (var address in torsalinMail.Adresses)
            {
                // The first invalid address aborts the whole send with an exception, and nothing
                // is sent to the addresses already added.
                if (!IsValidMail(address))
                {
                    var ex = new Exception("Некорректный email-адрес");
                    throw ex;
                }   
                else
                    mail.To.Add(new MailAddress(address));
            }

            //Проверка размера вложений и их прикрепление
            long attachSize = torsalinMail.Attachments.Sum(attachment => attachment.ContentStream.Length);
            // With a total limit of 3000, attachments of 1000, 1000 and 1000 bytes pass, but 1000,
            // 1000 and 1001 bytes throw.
            if (attachSize > _maxAttachSize)
                throw new Exception("Превышен максимальный размер вложений");
            foreach (var attachment in torsalinMail.Attachments)
            {
                mail.Attachments.Add(attachment);
            }

            //Проверка корректности данных
            if (string.IsNullOrEmpty(torsalinMail.MessageSubject))
                throw new Exception("Не указана тема сообщения");                     
            // A null body is written back to the caller's TorsalinMail as an empty string.
            if (string.IsNullOrEmpty(torsalinMail.MessageBody))
                torsalinMail.MessageBody = "";            

            mail.Subject = torsalinMail.MessageSubject;
            mail.Body = torsalinMail.MessageBody;
            mail.IsBodyHtml = _isBodyHtml;

            // This is a blocking send, and any SMTP failure surfaces to the caller as an
            // exception.
            client.Send(mail);
        }
        
        /// <summary>
        /// Отправка сообщения
        /// </summary>
        /// <param name="torsalinMail"></param>
        public void SendMessage(TorsalinMail torsalinMail)
        {
            // A new client is built per message, so no connection state is shared between calls.
            SmtpClient client = new SmtpClient()
            {
                Host = _server,
                Port = _port,
                Timeout = Timeout,
                DeliveryMethod = SmtpDeliveryMethod.Network,
                EnableSsl = _enableSsl,
                UseDefaultCredentials = false,
                Credentials = new NetworkCredential(_messageFrom, _messagePassword)
            };

            // The defaults are appended to the caller's own list, so Adresses must be non-null and
            // writable, and sending the same TorsalinMail again adds the defaults a second time.
            if (torsalinMail.SendToDefault)
                foreach (var address in DefaultMessageTo)
                    torsalinMail.Adresses.Add(address);
            Send(torsalinMail, client);
        }
    }

}
