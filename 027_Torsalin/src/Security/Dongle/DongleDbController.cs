using System;
using System.Xml.Linq;
using Data.Dongle.Model;
using System.Collections.Generic;
using Torsalin.Security.Dongle.Client;
using System.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle.Interfaces;
using Torsalin.Security.Dongle.Services;

namespace Torsalin.Security.Dongle
{
    /// <summary>
    /// Holds a timer and a removal delegate, so owners should dispose it.
    /// The key device (IDongleWrapper), its crypter (IDongleCrypter) and the key DB (IDongleDataBaseService)
    /// are the ones registered in RC; without a key device or crypter every check fails.
    /// </summary>
    public class DongleDbController : Interfaces.IDongleController, IDisposable
    {
        public DongleDbController()
            : base()
        {
            dongleWrapper = RC.GetUnsafe<IDongleWrapper>();
            crypto = RC.GetUnsafe<IDongleCrypter>();
        }

        /// <summary>
        /// How often the watch asks the key, in milliseconds.
        /// </summary>
        private const int PingPeriod = 10000;

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isdisposing)
        {
            if (isdisposing)
                stopTimer();
            DongleRemovedDelegate = null;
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
        /// True only while the key answers and its data decrypt; the data become CurrentDongleData.
        /// </summary>
        public bool CheckDongle()
        {
            if (dongleWrapper == null || !dongleWrapper.Ping())
                return false;
            XElement data = ReadDataFromDongle();
            if (data == null)
                return false;
            CurrentDongleData = data;
            return true;
        }

        /// <summary>
        /// Asks the key at once and then every PingPeriod; when the check fails the watch stops and
        /// DongleRemovedDelegate is called (with the key's error text, if it takes one argument).
        /// </summary>
        public void StartWatchDongle(Delegate DongleRemovedDelegate)
        {
            lock (pingDongleLock)
            {
                this.DongleRemovedDelegate = DongleRemovedDelegate;
                if (timer == null)
                    timer = new Timer(PingDongleCallbacl, null, 0, PingPeriod);
            }
        }

        private void stopTimer()
        {
            lock (pingDongleLock)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        /// <summary>
        /// Together with pingDongleLock, this guards PingDongleCallbacl, which a Timer can call
        /// again on a pool thread while an earlier call is still running.
        /// </summary>
        private bool isPingBusy = false;
        private object pingDongleLock = new object();

        public void PingDongleCallbacl(object state)
        {
            lock (pingDongleLock)
            {
                if (isPingBusy)
                    return;
                isPingBusy = true;
            }
            try
            {
                if (CheckDongle())
                    return;
                stopTimer();
                Delegate removed = DongleRemovedDelegate;
                if (removed != null)
                {
                    string error = dongleWrapper == null ? "Ключ защиты не найден." : dongleWrapper.GetDongleError();
                    removed.DynamicInvoke(removed.Method.GetParameters().Length == 0 ? null : new object[] { error });
                }
            }
            finally
            {
                lock (pingDongleLock)
                    isPingBusy = false;
            }
        }

        public void WriteDataToDongle(XElement data)
        {
            if (dongleWrapper == null || crypto == null)
                throw new InvalidOperationException("Ключ защиты не найден.");
            dongleWrapper.WriteDongleData(crypto.Encrypt(data));
            CurrentDongleData = data;
        }

        /// <summary>
        /// The key's data decrypted; null when there is no key device or crypter, or the key gives nothing.
        /// </summary>
        public XElement ReadDataFromDongle()
        {
            if (dongleWrapper == null || crypto == null)
                return null;
            byte[] data = dongleWrapper.ReadDongleData();
            return data == null ? null : crypto.Decrypt(data);
        }

        private IDongleDataBaseService dataBase
        {
            get { return RC.GetUnsafe<IDongleDataBaseService>() ?? new DongleDataBaseService(); }
        }

        public void WriteDongleToDB(DongleData Data)
        {
            dataBase.Save(Data);
        }

        /// <summary>
        /// The stored record, or null when the id is not stored.
        /// </summary>
        public DongleData GetDongleDataFromDB(string id)
        {
            return dataBase.Get(id);
        }

        public IList<DongleData> GetDongleDataListFromDb()
        {
            return dataBase.GetList();
        }

        public void RemoveDongleFromDb(string id)
        {
            dataBase.Remove(id);
        }
    }
}
