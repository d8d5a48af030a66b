/*
 * Holds what a manager needs before it runs: a logger requested for its runtime type, an XML
 * configuration element set from outside, and a one-shot disposal flag. It is driven through
 * Start, Stop and Wait, and is released through the usual Dispose pattern.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Torsalin.Common.Logging;
using Torsalin.Common.Configuration;
using Torsalin.Common.Threading;
using Torsalin.Server.Configuration;

namespace Torsalin.Server.Services.Core
{
    public class PreRequirementsManager : IDisposable
    {
        #region Поля и Свойства

        private bool disposed = false;

        protected Logger log = null;

        protected Dictionary<string, AbstractConfig> taskConfigs = null;

        protected object taskListLock = null;

        XmlElement configuration = null;
        public XmlElement Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        internal bool isConfigured = false;

        #endregion

        #region Конструкторы

        public PreRequirementsManager()
        {
            // GetType() gives the runtime type, so for a subclass the logger is requested for that
            // subclass and not for this base class.
            log = Logger.GetLogger(GetType());
        }

        #endregion

        #region Деструкторы

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The flag flips on the first call only, so calling Dispose again does nothing; derived
        /// classes can override this to release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #endregion

        #region Методы

        #region Методы управления менеджером

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Wait()
        {
        }

        #endregion

        #endregion

        #region Функционал

        #region Задачи предварительной подготовки

        private void PreparePreRequirementsTasks()
        {
        }

        #endregion

        #endregion
    }
}
