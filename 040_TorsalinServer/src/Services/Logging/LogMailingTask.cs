/*
 * Collects recent log entries from the rolling application log and mails them as one message over
 * SMTP. Each Run first calls GetEvents, which reads entries at the configured level starting from
 * RollingStep, at most once every five seconds. GetEvents keeps only the part of the read that
 * begins at the first entry from LogReaderName, stores it in events, and sets the next
 * RollingSequence. Run then formats those events with GetMessageBody and sends them. A successful
 * send clears the batch and records the send time in lastGetEvents, while a failed send leaves the
 * batch for the next Run.
 */
namespace Torsalin.Server.Services.Logging
{
    using Torsalin.Common;
    using Torsalin.Common.Helpers;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Threading;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Mail;
    using System.Net.Sockets;

    internal partial class LogMailingTask : IRunnable, IDisposable
    {
        /// <summary>
        /// Only guards Dispose(bool) against repeating its work; disposing releases no resources.
        /// </summary>
        private bool disposed = false;
        private TaskState state;
        private DateTime pooledTime;
        private string addressToSend;
        private string logReaderName;
        private string messageFrom;
        private string messagePassword;
        private string server;
        private int port;
        private bool enableSsl;

        /// <summary>
        /// Time of the last successful send, set in Run; GetMessageBody prints it in the message
        /// header.
        /// </summary>
        private DateTime lastGetEvents;
        /// <summary>
        /// Time of the last completed read in GetEvents; a new read happens only once more than
        /// five seconds have passed since it.
        /// </summary>
        private DateTime lastGetEventsTry;
        private DateTime serverStartDate;
        private List<SystemEventInfo> events;
        private string logLevelToSend;
        /// <summary>
        /// Starts as null and becomes a new SystemEventInfo on the first GetEvents. Once entries
        /// are read, a fixed caption string replaces it. Its ToString() goes into the subject and,
        /// lowercased, into the body.
        /// </summary>
        private object eventsCaption;
        private uint maxLogsToSend;
        /// <summary>
        /// Declared dynamic, so the WarnFormat call in Run is bound at run time.
        /// </summary>
        protected dynamic log = Logger.GetLogger(typeof(LogMailingTask));
        private readonly string name;

        public LogMailingTask(string name)
        {
            this.name = name;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; a second call finds it already set and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// Sends at most one mail per call, containing every event currently held.
        /// </summary>
        public void Run()
        {
            // A pass is skipped entirely once the task has failed.
            if (State != TaskState.Failed)
            {
                // Refreshes events when the five-second throttle allows; otherwise a batch from an
                // earlier call that was not mailed is sent again.
                this.GetEvents();
                if (events.IsAssigned() && (events.Count > 0))
                {
                    try
                    {
                        using (MailMessage msg = new MailMessage())
                        {
                            msg.From = new MailAddress(this.messageFrom);
                            msg.To.Add(new MailAddress(this.addressToSend));
                            // The subject is the caption followed by the runtime type name in
                            // brackets, so a derived type shows its own name.
                            msg.Subject = this.eventsCaption.ToString() + " [" + this.GetType().ToString() + "]";
                            msg.Body = this.GetMessageBody();
                            // Authenticates with the sender address as user name and
                            // MessagePassword; SSL follows the EnableSsl property.
                            using (SmtpClient client = new SmtpClient(this.server, this.port) {
                                Credentials = new NetworkCredential(this.messageFrom, this.messagePassword),
                                EnableSsl = this.EnableSsl
                            })
                            {
                                client.Send(msg);
                            }
                            // Reached only after Send returns, so an exception from Send leaves
                            // events intact for the next Run.
                            this.lastGetEvents = DateTime.Now;
                            this.events.Clear();
                        }
                    }
                    catch (Exception exception)
                    {
                        // The warning carries the error text and the current RollingSequence and
                        // RollingStep, so the log shows where reading stood.
                        object[] args = new object[] { exception.Message, this.RollingSequence, this.RollingStep };
                        this.log.WarnFormat("Не удалось отправить сообщение: {0} (позиция в журнале: {1}, пропуск: {2}).", args);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first IPv4 address the host name resolves to, or an empty string when the
        /// host resolves only to other address families.
        /// </summary>
        private string LocalIPAddress()
        {
            IPHostEntry entry = Dns.Resolve(Dns.GetHostName());
            foreach (IPAddress address in entry.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Builds a header from the event count, caption and three timestamps, then one block per
        /// event with its LEVEL, DATE, LOGGER, MESSAGE and EXCEPTION values. The header ends with
        /// the separator, each block starts with it, and one more closes the body; with three
        /// events that makes five separator lines.
        /// </summary>
        private string GetMessageBody()
        {
            string separater = "------------------------------------------------------------------------------------------------";
            object[] args = new object[] { this.events.Count, this.eventsCaption.ToString().ToLower(), this.lastGetEvents.ToString("yyyy.MM.dd HH:mm:ss"), this.serverStartDate.ToString("yyyy.MM.dd HH:mm:ss"), DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"), separater };
            string result = string.Format("С сервера [{0}] за период в {1} с [{2}] по [{3}] (запуск сервера:{4}) записан{1} следующий{1} {0} сообщени{1}:{5}", args);
            foreach (SystemEventInfo info in this.events)
            {
                args = new object[] { info.RetriveValue("LEVEL"), info.RetriveValue("DATE"), info.RetriveValue("LOGGER"), info.RetriveValue("MESSAGE"), info.RetriveValue("EXCEPTION"), separater };
                result = result + string.Format("\r\n{5}\r\nУровень:\t{0}\r\nДата:\t{1}\r\nЛогер:\t{2}\r\nСообщение:\t{3}\r\nИсключение:\t{4}", args);
            }
            return result + "\r\n" + separater;
        }

        /// <summary>
        /// Always returns true; any exception during the read is caught and only written to debug
        /// output, and lastGetEventsTry is then not updated.
        /// </summary>
        private bool GetEvents()
        {
            // Lazily creates the list and a placeholder caption on the first call.
            if (this.events.IsNull())
            {
                this.events = new List<SystemEventInfo>();
            }
            if (this.eventsCaption.IsNull())
            {
                this.eventsCaption = new SystemEventInfo();
            }
            try
            {
                // A read happens when no try is recorded yet or the last one was more than five
                // seconds ago.
                if (!this.lastGetEventsTry.IsAssigned() || (DateTime.Now.Subtract(this.lastGetEventsTry) > TimeSpan.FromSeconds(5.0)))
                {
                    List<SystemEventInfo> list;
                    int lastRollingSequence = 0;
                    int i = 0;
                    // Held as object, so Equals dispatches to the string value comparison; any
                    // value other than the four level names reads all entries.
                    object eventLevelToSend = this.logLevelToSend;
                    if (eventLevelToSend.Equals(LogLevel.FATAL.Name))
                    {
                        list = NLogHelper.ReadFatalFrom(this.RollingStep, out lastRollingSequence);
                    }
                    else if (eventLevelToSend.Equals(LogLevel.ERROR.Name))
                    {
                        list = NLogHelper.ReadErrorFrom(this.RollingStep, out lastRollingSequence);
                    }
                    else if (eventLevelToSend.Equals(LogLevel.WARN.Name))
                    {
                        list = NLogHelper.ReadWarningFrom(this.RollingStep, out lastRollingSequence);
                    }
                    else if (eventLevelToSend.Equals(LogLevel.INFO.Name))
                    {
                        list = NLogHelper.ReadInfoFrom(this.RollingStep, out lastRollingSequence);
                    }
                    else
                    {
                        list = NLogHelper.ReadAllFrom(this.RollingStep, out lastRollingSequence);
                    }
                    if (list.IsAssigned())
                    {
                        // Skips entries until the first whose LOGGER value equals LogReaderName;
                        // Object.Equals also matches when both are null.
                        while ((i < list.Count) && !Object.Equals(list[i].RetriveValue("LOGGER"), this.LogReaderName))
                        {
                            i++;
                        }
                        if (i < list.Count)
                        {
                            // Drops the entries before the match and lowers the returned sequence
                            // by the same count; five entries with the first match at index 2
                            // leave three entries and lastRollingSequence reduced by 2.
                            list.RemoveRange(0, i);
                            lastRollingSequence -= i;
                        }
                        else
                        {
                            // No entry from LogReaderName in this read, so nothing from it is
                            // kept.
                            list.Clear();
                        }
                        if (list.Count > 0)
                        {
                            // The list is replaced only when new entries exist, so an empty read
                            // keeps a batch not yet mailed.
                            this.events.Clear();
                            this.events.AddRange(list);
                            // The next read position is one past the last sequence returned.
                            this.RollingSequence = lastRollingSequence + 1;
                            this.eventsCaption = "журнала приложений";
                        }
                    }
                    else
                    {
                        // A null result from the reader sets the sequence to -1 and leaves events
                        // unchanged.
                        this.RollingSequence = -1;
                    }
                    // Recorded whether or not entries were found, so the five-second wait applies
                    // to empty reads too.
                    this.lastGetEventsTry = DateTime.Now;
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Debug.WriteLine("Exception: {0} RollingSequence = {1} RollingStep = {2}", new object[] { exception, this.RollingSequence, this.RollingStep });
            }
            return true;
        }

        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Run does nothing while this is TaskState.Failed.
        /// </summary>
        public TaskState State
        {
            get { return this.state; }
            set { this.state = value; }
        }

        public DateTime PooledTime
        {
            get { return this.pooledTime; }
            set { this.pooledTime = value; }
        }

        public string AddressToSend
        {
            get { return this.addressToSend; }
            set { this.addressToSend = value; }
        }

        public string LogReaderName
        {
            get { return this.logReaderName; }
            set { this.logReaderName = value; }
        }

        public uint MaxLogsToSend
        {
            get { return this.maxLogsToSend; }
            set { this.maxLogsToSend = value; }
        }

        public string LogLevelToSend
        {
            get { return this.logLevelToSend; }
            set { this.logLevelToSend = value; }
        }

        public string Server
        {
            get { return this.server; }
            set { this.server = value; }
        }

        public int Port
        {
            get { return this.port; }
            set { this.port = value; }
        }

        public bool EnableSsl
        {
            get { return this.enableSsl; }
            set { this.enableSsl = value; }
        }

        public string MessageFrom
        {
            get { return this.messageFrom; }
            set { this.messageFrom = value; }
        }

        public string MessagePassword
        {
            get { return this.messagePassword; }
            set { this.messagePassword = value; }
        }
    }
}
