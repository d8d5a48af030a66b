/*
 * Holds the settings of a bridge between processing centers and the two schedulers that drive its
 * incoming and outgoing work. The Configuration setter reads the Data, Callback, Authentication
 * and Sending children of an XML element into string fields and marks the bridge as configured.
 * The plain properties read and write those same fields directly. Start and Stop pass through to
 * the outgoing scheduler, and Dispose releases both schedulers once. The private Type properties
 * resolve the stored type names each time they are read.
 */
#region

using System;
using System.Diagnostics;
using System.Xml;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Environment = System.Environment;

#endregion

namespace Torsalin.Server.Services.Processing.Bridge
{
    /// <summary>
    /// Моста, который управляет перемещением между центрами обработки
    /// </summary>
    internal class DataBridge : IDisposable
    {
        /// <summary>
        /// Set at the end of the first Dispose call, so later calls return early instead of
        /// disposing the schedulers again.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Exposed as DestProcessingCenterName and filled from the destination.name attribute of
        /// the Sending element.
        /// </summary>
        private string clientContextOwnerName;
        /// <summary>
        /// Exposed only through the Name property.
        /// </summary>
        private string clientContextSessionId;
        private bool inDoSaveObjects;
        private bool outDoSaveObjects;
        private string userPassword;
        private string userName;
        private string sourceContextCallbackTypeName;
        private string sourceContextDataTypeName;
        private string sourceContextDataUrl;
        private string sourceAuthenticationTypeName;
        private string sourceAuthenticationUrl;
        /// <summary>
        /// Dispose releases both schedulers, but Start and Stop act only on outWorker.
        /// </summary>
        private IDataProcessingScheduler inWorker;
        private IDataProcessingScheduler outWorker;
        private ILog log;
        private IProcessingCenter localProcessingCenter;
        private IAuthenticationChannel clientAuth;
        private ClientContext clientContext;

        // Необработанная Локальная подписка (IN)
        internal SubscriptionInfo[] inSubscriptionInfos;

        //Информация об Исходящей (OUT) подписке
        internal SubscriptionInfo[] outSubscriptionInfos;
        private object subscribtionsLock;

        //Информация о пользователе моста
        private UserInfo userInfo;
        /// <summary>
        /// Internal so code in the assembly can check it; only the Configuration setter sets it to
        /// true.
        /// </summary>
        internal bool isConfigured;

        /// <summary>
        /// Конструктор моста
        /// </summary>
        public DataBridge()
        {
        }

        /// <summary>
        /// Утилизация
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Утилизация
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Dispose can be called repeatedly; the second and later calls only write a debug line
            // when a debugger is attached.
            if (disposed)
            {
                Debug.WriteLineIf(Debugger.IsAttached, "Already disposed");
                return;
            }
            Debug.WriteLineIf(Debugger.IsAttached, "Disposing");

            if (disposing)
            {
                // Dispose managed resources.
                if (inWorker != null)
                {
                    inWorker.Dispose();
                }

                if (outWorker != null)
                {
                    outWorker.Dispose();
                }

                Debug.WriteLineIf(Debugger.IsAttached, String.Concat("log=", "AAb|"));
                // The log is dropped rather than disposed, because this bridge does not own it.
                this.log = null; //not owned object
            }
            // Set even when disposing is false, so the guard above covers every later call.
            disposed = true;
        }

        /// <summary>
        /// Работа моста начата и можно принимать клиентов
        /// </summary>
        public void Start()
        {
            // Only the outgoing scheduler is started here; the incoming one is left as it is.
            outWorker.Start();
        }

        /// <summary>
        /// Работа моста остановлена
        /// </summary>
        public void Stop()
        {
            // Stop accepts a bridge whose outgoing scheduler was never assigned.
            if (outWorker != null)
            {
                outWorker.Stop();
            }
        }

        /// <summary>
        ///Имя типа контекста источника
        /// </summary>
        public string SourceContextDataTypeName
        {
            get { return sourceContextDataTypeName; }
            set { sourceContextDataTypeName = value; }
        }
        /// <summary>
        ///Имя типа контекста источника
        /// </summary>
        public string SourceContextCallbackTypeName
        {
            get { return sourceContextCallbackTypeName; }
            set { sourceContextCallbackTypeName = value; }
        }
        /// <summary>
        /// URL обращения к источнику
        /// </summary>
        public string SourceContextDataUrl
        {
            get { return sourceContextDataUrl; }
            set { sourceContextDataUrl = value; }
        }

        /// <summary>
        /// Имя тмпа аутентификации
        /// </summary>
        public string SourceAuthenticationTypeName
        {
            get { return sourceAuthenticationTypeName; }
            set { sourceAuthenticationTypeName = value; }
        }
        /// <summary>
        /// URL аутентификации
        /// </summary>
        public string SourceAuthenticationUrl
        {
            get { return sourceAuthenticationUrl; }
            set { sourceAuthenticationUrl = value; }
        }
        /// <summary>
        /// Целевой центр обработки
        /// </summary>
        public string DestProcessingCenterName
        {
            get { return clientContextOwnerName; }
            set { clientContextOwnerName = value; }
        }

        /// <summary>
        /// Локальный центр обработки
        /// </summary>
        public IProcessingCenter LocalProcessingCenter
        {
            get { return localProcessingCenter; }
        }

        /// <summary>
        /// Контекст доступа к данным источника
        /// </summary>
        public ClientContext ClientContext
        {
            get { return clientContext; }
        }

        /// <summary>
        /// Конфигурация элемента работы моста
        /// Здесь должны быть имена типов двух контекстов и адреса обоих серверов
        /// </summary>
        public XmlElement Configuration
        {
            // The getter reads the configuration from the local processing center, not the element
            // given to the setter; the setter only parses values out of that element and does not
            // store it.
            get { return localProcessingCenter.BridgeConfiguration; }
            set
            {
                // Проверим, что конфигурация вообще не задана
                if (value == null)
                {
                    // Null is rejected outright, but a non-null element that lacks some child
                    // sections is accepted.
                    throw new ApplicationException("A DataBridge configuration is not defined."); //$NON-NLS-1$
                }

                // SelectSingleNode returns null for a missing child, and GetAttributeValue then
                // returns null, so an absent section leaves its fields null. For example, a Data
                // element carrying only data.url="x" sets sourceContextDataTypeName to null and
                // sourceContextDataUrl to "x".
                XmlElement data = (XmlElement)value.SelectSingleNode("Data"); //$NON-NLS-1$
                sourceContextDataTypeName = GetAttributeValue(data, "data.dataType"); //$NON-NLS-1$
                sourceContextDataUrl = GetAttributeValue(data, "data.url"); //$NON-NLS-1$

                XmlElement callback = (XmlElement)value.SelectSingleNode("Callback"); //$NON-NLS-1$
                sourceContextCallbackTypeName = GetAttributeValue(callback, "callback.dataType"); //$NON-NLS-1$

                XmlElement authentication = (XmlElement)value.SelectSingleNode("Authentication"); //$NON-NLS-1$
                sourceAuthenticationTypeName = GetAttributeValue(authentication, "authentication.dataType"); //$NON-NLS-1$
                sourceAuthenticationUrl = GetAttributeValue(authentication, "authentication.url"); //$NON-NLS-1$

                // The Sending element supplies the destination center name that
                // DestProcessingCenterName exposes.
                XmlElement outDest = (XmlElement)value.SelectSingleNode("Sending"); //$NON-NLS-1$
                clientContextOwnerName = GetAttributeValue(outDest, "destination.name"); //$NON-NLS-1$

                // Set after all reads, whether or not any attribute was found, so it records only
                // that the setter ran with a non-null element.
                isConfigured = true;
            }
        }

        /// <summary>
        /// Установить новое значение вручную
        /// </summary>
        public bool InDoSaveObjects
        {
            get { return inDoSaveObjects; }
            set { inDoSaveObjects = value; }
        }

        public bool OutDoSaveObjects
        {
            get { return outDoSaveObjects; }
            set { outDoSaveObjects = value; }
        }
        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        /// <summary>
        /// Пароль
        /// </summary>
        public string Password
        {
            get { return userPassword; }
            set { userPassword = value; }
        }

        /// <summary>
        /// Имя моста
        /// </summary>
        public string Name
        {
            get { return clientContextSessionId; }
            set { clientContextSessionId = value; }
        }

        /// <summary>
        /// Информация о пользователе
        /// </summary>
        public UserInfo UserInfo
        {
            get { return userInfo; }
        }

        /// <summary>
        /// Returns the attribute value, or null when the element is null or lacks the attribute, so
        /// a missing attribute stays distinguishable from an empty one. The dynamic arguments are
        /// cast back to XmlElement and resolved at run time for HasAttribute and GetAttribute.
        /// </summary>
        private static string GetAttributeValue(dynamic data, dynamic attributeName)
        {
            // A null argument casts to a null node, which leads to the null result below.
            var node = (XmlElement)data;
            if (node != null)
            {
                if (node.HasAttribute(attributeName))
                {
                    return node.GetAttribute(attributeName);
                }
            }
            return null;
        }

        private Type SourceContextDataType
        {
            get
            {
                // Type.GetType with throwOnError set to true throws when the name cannot be
                // resolved, and a null name left by a missing configuration attribute throws as
                // well, so this property never returns null.
                return Type.GetType(sourceContextDataTypeName, true);
            }
        }
        private Type SourceContextCallbackType
        {
            get
            {
                // Resolved the same way as SourceContextDataType, but from the name read from the
                // Callback element.
                return Type.GetType(sourceContextCallbackTypeName, true);
            }
        }
        private Type SourceAuthenticationType
        {
            get
            {
                // Resolved the same way, from the authentication.dataType attribute of the
                // Authentication element.
                return Type.GetType(sourceAuthenticationTypeName, true);
            }
        }
    }
}
