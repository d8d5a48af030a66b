using System;
using System.Xml.Linq;
using Data.Dongle.Model;
using System.Collections.Generic;
using Torsalin.Security.Dongle.Client;
using System.Threading;

namespace Torsalin.Security.Dongle
{
    /// <summary>
    /// Holds a timer and a removal delegate, so owners should dispose it.
    /// </summary>
    public class DongleDbController : Interfaces.IDongleController, IDisposable
    {
        public DongleDbController()
            : base()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        protected virtual void Dispose(bool isdisposing)
        {
        }
        #endregion

        private IDongleWrapper dongleWrapper;
        private IDongleCrypter crypto;
        private Timer timer;
        private Delegate DongleRemovedDelegate;
        private XElement mj;
        /// <summary>
        /// Get and set use the same field without a lock, unlike the ping path.
        /// </summary>
        public XElement CurrentDongleData { 
            get
            {
                return mj;
            }
            set
            {
                mj = value;
            }
        }

        /// <summary>
        /// Always returns true, so a missing key is never reported through this call.
        /// </summary>
        public bool CheckDongle()
        {
            return true;
        }

        public void StartWatchDongle(Delegate DongleRemovedDelegate)
        {
        }

        /// <summary>
        /// Together with pingDongleLock, this guards PingDongleCallbacl, which a Timer can call
        /// again on a pool thread while an earlier call is still running.
        /// </summary>
        private bool isPingBusy = false;
        private object pingDongleLock = new object();

        public void PingDongleCallbacl(object state)
        {
        }

        public void WriteDataToDongle(XElement data)
        {
        }

        public XElement ReadDataFromDongle()
        {
            // Returns null, so CurrentDongleData becomes null if it is filled from this call.
            return null;
        }

        public void WriteDongleToDB(DongleData Data)
        {
        }

        public DongleData GetDongleDataFromDB(string id)
        {
            // Returns null for every id, whether stored or not.
            return null;
        }

        public IList<DongleData> GetDongleDataListFromDb()
        {
            return null;
        }

        public void RemoveDongleFromDb(string id)
        {
        }
    }
}
