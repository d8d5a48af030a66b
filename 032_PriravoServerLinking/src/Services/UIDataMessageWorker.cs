/*
 * Sends status notices from the server to clients by turning each one into an XML message and
 * handing it to an IProcessingCenter as a newly added entity. Each public notice method builds an
 * element named after its subject, with its arguments as attributes, and calls SendToClients.
 * SendToClients calls PrepareDataMessage to wrap the element and address the header, then submits
 * it through processingCenter.Update. Only RecievedData passes a login id, which narrows the
 * recipient name. Errors are logged with a user message box and surface as TorsalinException.
 */
using System;
using Yasen.Server.Linking.Interfaces;
using System.Xml.Linq;
using Torsalin.Exceptions;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing;
using Torsalin.Common.Extensions;
using System.Data;
using Torsalin.Common.Serialization;
using Torsalin.Common.Logging;
using Priravo.Server.Linking.Model;

namespace Priravo.Server.Linking.Services
{
    public class UIDataMessageWorker : IUIDataMessageWorker, IDisposable
    {
        /// <summary>
        /// The sender name written into every message header.
        /// </summary>
        public const string MessageFromName = "PriravoServicesServer";
        /// <summary>
        /// The base recipient name; PrepareDataMessage appends "." and the login id when one is
        /// given.
        /// </summary>
        public const string MessageToName = "PriravoServicesClient";
        public const string MessageRetranslate = "PriravoServicesServerToClient";

        /// <summary>
        /// The logger is named after the runtime class name.
        /// </summary>
        Logger log;
        private IProcessingCenter processingCenter;

        public UIDataMessageWorker(IProcessingCenter processingCenter)
        {
            log = new Logger(this.GetType().Name);
            // A missing processing center is logged and rejected at once, because every notice is
            // submitted through it.
            if (processingCenter == null)
            {
                var msg = $"processingCenter=null";
                log.Error(msg, withUserMessageBox: true);
                throw new TorsalinException(msg);
            }

            this.processingCenter = processingCenter;
        }
        /// <summary>
        /// Builds the envelope and header for one notice; the subject must not be blank and serves
        /// as both the ServerReply Name and the header MessageSubject.
        /// </summary>
        private DataMessage PrepareDataMessage(
            string messageSubject,
            string value,
            XElement message,
            string linkingLoginId = null)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(messageSubject))
                {
                    var msg = $"messageSubject=null";
                    log.Error(msg, withUserMessageBox: true);
                    throw new TorsalinException(msg);
                }

                // Null or whitespace values become an empty string, because XAttribute rejects a
                // null value.
                if (string.IsNullOrWhiteSpace(value))
                    value = "";
                // The body is PriravoServices/ServerReply(Name, Value) wrapping the notice
                // element. For example, SendProcess gives ServerReply Name="SendProcess" Value=""
                // with a SendProcess child.
                var resultMessage = new XElement("PriravoServices",
                    new XElement("ServerReply",
                        new XAttribute("Name", messageSubject),
                        new XAttribute("Value", value),
                    message
                ));
                //формирование сообщения, которое будет передано
                var dataMessage = new DataMessage
                {
                    MessageHeader = new DataMessageHeader
                    {
                        MessageFrom = MessageFromName,
                        MessageTo = MessageToName + (linkingLoginId != null ? "." + linkingLoginId : ""),
                        MessageSubject = messageSubject
                    },
                    MessageBody = resultMessage.ToStringNoCheckCharacters()
                };
                // For linkingLoginId "42" the header has MessageTo "PriravoServicesClient.42"; for
                // null it is just "PriravoServicesClient".
                return dataMessage;
            }
            catch (TorsalinException)
            {
                // The TorsalinException from the subject check passes through unchanged, so it is
                // not logged and wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and wrapped in a TorsalinException whose text names
                // the subject, with the original kept as inner exception.
                log.Error(ex, withUserMessageBox: true);
                throw new TorsalinException(string.Format("Ошибка создания сообщения для клиента. Заголовок: {0}",
                    messageSubject), ex);
            }
        }

        /// <summary>
        /// Sends to clients.
        /// </summary>
        public void SendToClients(
            string messageSubject,
            string simpleValue,
            XElement complexValue,
            string linkingLoginId = null)
        {
            try
            {
                // Failures from building the message already arrive as TorsalinException and are
                // rethrown unchanged.
                DataMessage dataMessage = PrepareDataMessage(messageSubject, simpleValue, complexValue, linkingLoginId);
                // The message goes into an entry in the Added state, and processingCenter.Update
                // is the only way it leaves this class.
                var entry = new EntityStateEntry(dataMessage, EntityState.Added, null);
                processingCenter.Update(entry);
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures from the processing center are logged and wrapped, with the subject in
                // the message text.
                log.Error(ex, withUserMessageBox: true);
                throw new TorsalinException(string.Format("Ошибка отправки сообщения для клиента. Заголовок: {0}",
                    messageSubject), ex);
            }
        }
        /// <summary>
        /// CountTotal 10 and CountSent 4 go out as CountTotal="10" CountSent="4" on a SendProcess
        /// child, inside a ServerReply with Name "SendProcess" and an empty Value.
        /// </summary>
        public void SendProcess(int Abonent, int ChannelId, int CountTotal, int CountSent)
        {
            string msgName = "SendProcess";
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent),
                    new XAttribute("ChannelId", ChannelId),
                    new XAttribute("CountTotal", CountTotal),
                    new XAttribute("CountSent", CountSent)
                )
            );
        }
        public void ChannelStatus(
            int ChannelId,
            int SignalStrength,
            string balance = null)
        {
            string msgName = "ChannelStatus";
            XElement msg = new XElement(msgName,
                    new XAttribute("ChannelId", ChannelId),
                    new XAttribute("SignalStrength", SignalStrength));
            // Balance is added only when it is non-empty, so clients get no Balance attribute
            // rather than an empty one.
            if (!string.IsNullOrEmpty(balance))
                msg.Add(new XAttribute("Balance", balance));
            SendToClients( msgName, null, msg );
        }
        public void NotifyMessage(string message)
        {
            string msgName = "NotifyMessage";
            // A null message is sent as an empty Message attribute, because XAttribute rejects
            // null values.
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("Message", message ?? ""))
            );
        }
        public void SendResult(
            int Abonent,
            int ChannelId,
            string Key,
            TorsalinRawTicketResultFull Result,
            string Message)
        {
            string msgName = "SendResult";
            // IsFail is true for any Result other than Success, Result is written as the enum
            // value's text, and a null Key or Message becomes an empty string.
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent),
                    new XAttribute("ChannelId", ChannelId),
                    new XAttribute("Key", Key ?? ""),
                    new XAttribute("IsFail", (Result!= TorsalinRawTicketResultFull.Success )),
                    new XAttribute("Result", Result ),
                    new XAttribute("Message", Message ?? ""))
            );
        }
        /// <summary>
        /// With data, the object is serialized by the data contract extension, and the runtime
        /// type's assembly-qualified name goes in the Type attribute of the Data element. Without
        /// data, only QueueId and IsUpdate are sent. A null QueueId fails while the element is
        /// built, before SendToClients, so it surfaces as ArgumentNullException and not as
        /// TorsalinException.
        /// </summary>
        public void RecievedData(string linkingLoginId, string QueueId, bool isRefreshing,object data = null)
        {
            string name = "RecievedData";
            if (data != null)
            {
                var dataXml = data.Obj2XElementDataContractSerializer();
                SendToClients(
                    name,
                    null,
                    new XElement(name,
                        new XAttribute("QueueId", QueueId),
                        new XAttribute("IsUpdate", isRefreshing),
                        new XElement("Data", 
                            new XAttribute("Type",data.GetType().AssemblyQualifiedName),  
                            dataXml)
                        ),
                    linkingLoginId
                    );
            }
            else
            {
                SendToClients(
                    name,
                    null,
                    new XElement(name,
                        new XAttribute("QueueId", QueueId),
                        new XAttribute("IsUpdate", isRefreshing)),
                    linkingLoginId
                    );
            }

        }

        public void AbonentState(
            int Abonent,
            int ChannelId,
            bool IsOnline)
        {
            string msgName = "AbonentState";
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent),
                    new XAttribute("ChannelId", ChannelId),
                    new XAttribute("IsOnline", IsOnline))
            );
        }

        public void SendingBegin(
            int? Abonent,
            int ChannelId)
        {
            string msgName = "SendingBegin";
            // A null abonent is sent as 0, so it looks the same as abonent number 0.
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent ?? 0),
                    new XAttribute("ChannelId", ChannelId)
                ));
        }
        public void SendingFail(int Abonent,
            int? ChannelId,
            string errorText)
        {
            string msgName = "SendingFail";
            // A null channel is sent as 0 and a null error text as an empty Message.
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent),
                    new XAttribute("ChannelId", ChannelId ?? 0),
                    new XAttribute("Message", errorText ?? ""))
            );
        }
        public void SendingEnd(
            int? Abonent,
            int ChannelId)
        {
            string msgName = "SendingEnd";
            // As in SendingBegin, a null abonent is sent as 0.
            SendToClients(
                msgName,
                null,
                new XElement(msgName,
                    new XAttribute("AbonentNumber", Abonent ?? 0),
                    new XAttribute("ChannelId", ChannelId)
                ));
        }

        #region Реализация IDisposable
        /// <summary>
        /// Set by the first disposal; later calls do nothing.
        /// </summary>
        private bool _disposed;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing branch is empty, so disposal only sets the flag and releases nothing,
        /// processingCenter included.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                }

                this._disposed = true;
            }
        }
        #endregion
    }
}
