/*
 * A service built on AsynchronousServiceBasis that overrides its initialize, start, stop and
 * uninitialize hooks and holds a manager and an XML configuration element.
 */
using System.ServiceModel;
using System.Xml;

using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Core
{
    public class PreRequirementsService : AsynchronousServiceBasis
    {
        #region Поля и Свойства

        private Logger log;

        private PreRequirementsManager preRequirementsManager = null;

        public XmlElement configuration = null;
        /// <summary>
        /// The property and the public field above read and write the same value, so setting either
        /// one is enough.
        /// </summary>
        public XmlElement Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        #endregion

        #region Конструкторы

        public PreRequirementsService()
        {
        }

        #endregion

        #region Функционал

        #region Методы управления состоянием сервиса

        protected override void InitializeService()
        {
        }

        protected override void StartService()
        {
        }

        protected override void StopService()
        {
        }

        protected override void UnInitializeService()
        {
        }

        #endregion

        #endregion
    }
}
