/*
 * Holds the routing and identity data sent with each DataMessage: sender, recipient, subject,
 * client and message ids, user and session ids, a token, the user's address and a time value. Each
 * property is a data member backed by a private field, so all of them travel when the header is
 * serialized. ToString returns the same data as JSON.
 */
using Torsalin.Common;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Класс обертка, предназначенный для хранения сетевых сообщений для пораждения типизированного сообщения <seealso cref="DataMessage"/>
    /// </summary>
    [RegisterAsKnownType]
    [DataContract]
    public class DataMessageHeader
    {
        private string msgFrom;
        private string msgTo;
        private string subject;
        private string clientId;
        private string messageId;
        /// <summary>
        /// User and session ids are nullable, so a header can leave either one unset.
        /// </summary>
        private Guid? userId;
        private Guid? sessionId;
        private string token;
        /// <summary>
        /// Serialized under the name UserAddress, and the next field under TTL, so the data member
        /// names differ from the field names.
        /// </summary>
        private string remoteAdress;
        private DateTime? remoteAdressTime;

        /// <summary>
        /// Кто отправил сообщение
        /// </summary>
        [DataMember]
        public string MessageFrom
        {
            get
            {
                return msgFrom;
            }
            set
            {
                msgFrom = value;
            }
        }

        /// <summary>
        /// Кому отправлено сообщение 
        /// </summary>
        [DataMember]
        public string MessageTo
        {
            get
            {
                return msgTo;
            }
            set
            {
                msgTo = value;
            }
        }

        /// <summary>
        /// Тема(заголовок) сообщения
        /// </summary>
        [DataMember]
        public string MessageSubject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }

        /// <summary>
        /// ClientId and UniqueMessageId are free text; the header enforces no format or uniqueness
        /// on them.
        /// </summary>
        [DataMember]
        public string ClientId
        {
            get
            {
                return clientId;
            }
            set
            {
                clientId = value;
            }
        }

        [DataMember]
        public string UniqueMessageId
        {
            get
            {
                return messageId;
            }
            set
            {
                messageId = value;
            }
        }

        [DataMember]
        public Guid? UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }

        [DataMember]
        public Guid? SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                sessionId = value;
            }
        }

        /// <summary>
        /// The token is stored as given; this class neither checks nor changes it.
        /// </summary>
        [DataMember]
        public string Token
        {
            get
            {
                return token;
            }
            set
            {
                token = value;
            }
        }

        [DataMember]
        public string UserAddress
        {
            get
            {
                return remoteAdress;
            }
            set
            {
                remoteAdress = value;
            }
        }

        /// <summary>
        /// The class stores the time as given and applies no expiry or range check.
        /// </summary>
        [DataMember]
        public DateTime? TTL
        {
            get
            {
                return remoteAdressTime;
            }
            set
            {
                remoteAdressTime = value;
            }
        }

        /// <summary>
        /// Writes the runtime type with DataContractJsonSerializer into a memory stream and decodes
        /// the bytes as UTF-8; unset properties appear as JSON null.
        /// </summary>
        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                (new DataContractJsonSerializer(this.GetType())).WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
