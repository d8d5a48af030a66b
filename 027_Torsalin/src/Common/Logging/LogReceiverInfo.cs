using System;
using System.Collections.Generic;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Предоставляет информацию о Приемниках контекста журнала логирования
    /// </summary>
    [Serializable]
    public class LogReceiverInfo
    {
        #region Private fields
        /// <summary>
        /// Возвращает или задает имя приемника данных для контекста журнала логирования
        /// </summary>
        string name;

        /// <summary>
        /// Возвращает или задает описание приемника данных для контекста журнала логирования.
        /// </summary>
        string description;

        /// <summary>
        /// Возвращает или задает дополнительные параметры для конфигурирования компонента
        /// </summary>
        Dictionary<string, string> parameters;

        /// <summary>
        /// Возвращает или задает имя журнала для которого создается данный приемник          
        /// </summary>
        string journalName;

        /// <summary>
        /// Возвращает или задает префикс журнала для которого создается данный приемник
        /// </summary>
        string journalPrefix;

        /// <summary>
        /// Клиент использует эти параметры для автоматического добавления нового приемника, 
        /// в противном случае по умолчанию используются параметры из ReceiverTypeList с целью
        /// использования минимального набора данных
        /// </summary>
        bool defaultReceiver = true;

        /// <summary>
        /// Возвращает или задает имя сборки вывода в которой осуществляется управление 
        /// обработкой записей контекста журнала логирования.
        /// </summary>
        string assemblyName;

        /// <summary>
        /// Возвращает или задает имя класса предоставляющего конкретную функциональность по
        /// выводу данных для контекста журнала логирования
        /// </summary>
        string className;

        /// <summary>
        /// Желаемый уровень логирования
        /// </summary>
        LoggingLevel loggingLevel;
        #endregion

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        public LogReceiverInfo()
        {

        }

        #endregion

        #region Public properties

        /// <summary>
        /// Возвращает или задает имя приемника данных для контекста журнала логирования
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Возвращает или задает описание приемника данных для контекста журнала логирования.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Возвращает или задает дополнительные параметры для конфигурирования компонента
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get
            {
                return parameters;
            }
            private set
            {
                parameters = value;
            }
        }

        /// <summary>
        /// Возвращает или задает имя журнала для которого создается данный приемник          
        /// </summary>
        public string JournalName
        {
            get
            {
                return journalName;
            }
            set
            {
                journalName = value;
            }
        }

        /// <summary>
        /// Возвращает или задает префикс журнала для которого создается данный приемник
        /// </summary>
        public string JournalPrefix
        {
            get
            {
                return journalPrefix;
            }
            set
            {
                journalPrefix = value;
            }
        }

        /// <summary>
        /// Клиент использует эти параметры для автоматического добавления нового приемника, 
        /// в противном случае по умолчанию используются параметры из ReceiverTypeList с целью
        /// использования минимального набора данных
        /// </summary>
        public bool DefaultReceiver
        {
            get
            {
                return defaultReceiver;
            }
            set
            {
                defaultReceiver = value;
            }
        }

        /// <summary>
        /// Возвращает или задает имя сборки вывода в которой осуществляется управление 
        /// обработкой записей контекста журнала логирования.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return assemblyName;
            }
            set
            {
                assemblyName = value;
            }
        }

        /// <summary>
        /// Возвращает или задает имя класса предоставляющего конкретную функциональность по
        /// выводу данных для контекста журнала логирования
        /// </summary>
        public string ClassName
        {
            get
            {
                return className;
            }
            set
            {
                className = value;
            }
        }

        /// <summary>
        /// Возвращает или задает степень важности записей сообщений
        /// </summary>
        public LoggingLevel LoggingLevel
        {
            get
            {
                return loggingLevel;
            }
            set
            {
                loggingLevel = value;
            }
        }

        /// <summary>
        /// Возвращает или задает полное имя типа приемника (атрибут type в logging-receiver)
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает или задает свойства приемника (properties/property в logging-receiver)
        /// </summary>
        public System.Collections.Hashtable Properties
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает или задает уровень, начиная с которого сбой приемника не игнорируется
        /// </summary>
        public LoggingLevel FailureRecieveLevel
        {
            get;
            set;
        }
        #endregion
    }
}
