using System;
using System.Collections.Generic;
using System.Data;
using Torsalin.Common;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing.Progress;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
    /// <summary>
    /// Класс реализует работу по обработке сообщений полученных от клиента.
    /// </summary>
    public abstract class MessageDrivenTask : ProgressTask
    {
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Subjects is cleared and set to null, so the property reads null after disposal;
                // the disposed flag makes a second Dispose call a no-op.
                if (Subjects != null)
                {
                    Subjects.Clear();
                    Subjects = null;
                }

                disposed = true;

                // The base disposal runs only on the first call, after this class has released its
                // own state.
                base.Dispose(disposing);
            }
        }

        public override void RunTask()
        {
            try
            {
                object response = ProcessRequest(MessageFromClient.MessageBody);

                // ExceptionInfo takes precedence over the result: when it is set, the value from
                // ProcessRequest is never sent.
                if (ExceptionInfo != null)
                    SendMessage(ExceptionInfo);
                else
                {
                    // The answer's body travels as a TypedObject, whatever its type.
                    DataMessage responseMessage = new DataContractMessage();
                    responseMessage.MessageBody = response;
                    SendMessage(responseMessage);
                }
            }
            finally
            {
                // The task disposes itself whether sending succeeds or throws, so an instance runs
                // only once.
                Dispose();
            }
        }

        public Guid? UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public List<string> Subjects
        {
            get { return subjects; }
            set { subjects = value; }
        }

        public DataMessage MessageFromClient
        {
            get { return messageFromClient; }
            set { messageFromClient = value; }
        }

        public IProcessingCenter SenderProcessingCenter
        {
            get { return senderProcessingCenter; }
            set { senderProcessingCenter = value; }
        }

        /// <summary>
        /// Set by ProcessRequest when the request fails; it is sent to the client instead of the
        /// result.
        /// </summary>
        protected DataMessage ExceptionInfo { get; set; }

        /// <summary>
        /// Sends the message back to the client that sent MessageFromClient, through the processing
        /// center the request came from.
        /// </summary>
        protected void SendMessage(DataMessage message)
        {
            DataMessageHeader request = MessageFromClient.MessageHeader;
            message.MessageHeader = new DataMessageHeader
            {
                MessageFrom = request.MessageTo,
                MessageTo = request.MessageFrom,
                MessageSubject = request.MessageSubject,
                ClientId = request.ClientId,
                UniqueMessageId = request.UniqueMessageId,
                UserId = request.UserId,
                SessionId = request.SessionId
            };
            SenderProcessingCenter.Update(new EntityStateEntry(message, EntityState.Added));
        }

        /// <summary>
        /// Implementations receive the request carried by MessageFromClient; the returned object
        /// becomes the MessageBody of the response message.
        /// </summary>
        protected abstract object ProcessRequest(object request);

        private bool disposed;

        private IProcessingCenter senderProcessingCenter;
        private Guid? userId;
        private List<string> subjects;
        private DataMessage messageFromClient;
    }
}
