/*
 * Pairs an identifier with a connection status and the local time the pair was created. All three
 * values can be changed after construction.
 */
using System;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Класс, содержащий статус соединения
    /// </summary>
    public class TCPWorkerStatus
    {
        #region Fields

        private string id;

        private TCPChannelAbonentStatus status;

        private DateTime date;

        #endregion

        #region Constructors 
        public TCPWorkerStatus(string id, TCPChannelAbonentStatus status)
        {
            Id = id;
            Status = status;
            // Date records creation only. Setting Status later does not refresh it, so the caller
            // must update Date along with Status.
            Date = DateTime.Now;
        }
        #endregion

        #region Properties

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public TCPChannelAbonentStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        #endregion
    }
}
