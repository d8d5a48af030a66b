using System.Collections.Generic;
using System.Net.Mail;

namespace Torsalin.Common.Mail
{
    /// <summary>
    /// Сообщение электронной почты в системе
    /// </summary>
    public class TorsalinMail
    {
        /// <summary>
        /// Адреса для отправки письма
        /// </summary>
        public IList<string> Adresses;

        /// <summary>
        /// Тема письма
        /// </summary>
        public string MessageSubject;

        /// <summary>
        /// Тело письма
        /// </summary>
        public string MessageBody;

        /// <summary>
        /// Вложения письма
        /// </summary>
        public IList<Attachment> Attachments;

        /// <summary>
        /// Отправлять на системный адрес в конфигурации клиента: Server.config/Mailer/Client (AddressFrom, AddressTo)
        /// </summary>
        public bool SendToDefault;
    }
}
