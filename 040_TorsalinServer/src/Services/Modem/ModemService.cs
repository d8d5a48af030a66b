using Torsalin.Common.Logging;
using Torsalin.Server.Services.Modem.ComPort;

using Torsalin.Interfaces.GSM;
using Torsalin.Impl.GSM;
using Torsalin.Common.Utils;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Modem
{
    /// <summary>
    /// Hosts one GSM modem on a serial port, chosen by ModemType, and opens it while the service
    /// runs.
    /// </summary>
    public class ModemService : AsynchronousServiceBasis
    {
        #region Parameters
        private string _modemType;
        /// <summary>
        /// Тип модема - какую реализацию модема создавать на основе строки подключения:
        /// "Timeweb" - GSM модем от Timeway. Значение по умолчанию.
        /// "AT-Command"  - GSM-терминал.
        /// </summary>
        public string ModemType
        {
            get { return _modemType; }
            set { _modemType = value; }
        }
        private string _comPortName;
        /// <summary>
        /// Имя COM-порта для модема.
        /// </summary>
        public string ComPortName
        {
            get { return _comPortName; }
            set { _comPortName = value; }
        }
        private int _comPortSpeed;
        /// <summary>
        /// Скорость работы COM-порта.
        /// </summary>
        public int ComPortSpeed
        {
            get { return _comPortSpeed; }
            set { _comPortSpeed = value; }
        }
        private string _smsCenter;
        /// <summary>
        /// Номер телефона SMS-центра телефонного оператора.
        /// </summary>
        public string SmsCenter
        {
            get { return _smsCenter; }
            set { _smsCenter = value; }
        }
        private string _initializeModemString;
        /// <summary>
        /// Инициализирующая строка для GSM-терминала.
        /// AT+CMGF=0;&+IFC=0,0   В модуле эхо выключено. Включить эхо:    AT+CMGF=1&+IFC=0,0
        /// </summary>
        public string InitializeModemString
        {
            get { return _initializeModemString; }
            set { _initializeModemString = value; }
        }
        private string _productIdString;
        /// <summary>
        /// Удостоверяющая строка для GSM-терминала.
        /// При запуске/старте процесса ECM-сервиса, если асинхронный сервис не был инициализирован,
        /// сервис посылает UnlockCode_CMD (строка: 'AT+CGMI', этот параметр) модему, и если 
        /// ответ модема представляет из себя строковое представление обшитой модемной константы
        /// (идентифицирует модель модема), только тогда серис становится в режим инициализированности
        /// и запущенности, а затем и в рабочий режим.
        /// <<AT command>>+CGMI
        /// Печатает строку подтверждения. в случае модемной константы SIM600 строку 'SIMCOM'; 
        /// также константы есть: SIM300 -  'SIMCOM', WT100 - 'WAVECOM', Cinterion Modules - 'SIEMENS';
        /// </summary>
        public string ProductIdString
        {
            get { return _productIdString; }
            set { _productIdString = value; }
        }
        private string _modemTypeString;
        /// <summary>
        /// Идентифицирующая модемная константа для GSM-терминала, типа модема.
        /// При запуске/старте процесса ECM-сервиса, если асинхронный сервис не был инициализирован,
        /// сервис посылает UnlockCode_CMD (строка: 'AT+CGMM\r\n', этот параметр) модему, и если 
        /// ответ модема представляет из себя строковое представление обшитой модемной константы
        /// (идентифицирует модель модема), только тогда серис становится в режим инициализированности
        /// и запущенности, а затем и в рабочий режим.
        /// <<AT command>>+CGMM
        /// Печатает строку подтверждения. в случае модемной константы SIM600 строку 'SIM300Z'; 
        /// также константы есть: SIM300  - 'SIM300', WT100 - 'WAVECOM WMOD2','WAVECOM WMOD3','WAVECOM WMOD4';
        /// Cinterion Modules - EHS5-E, MC55, MC55i, MC56, MC56i, MC35i, MC39i, TC35i;
        /// </summary>
        public string ModemTypeString
        {
            get { return _modemTypeString; }
            set { _modemTypeString = value; }
        }
        #endregion
        #region Fields
        private Logger log = Logger.GetLogger(typeof(ModemService));
        private IModem modem;
        #endregion

        #region Implementation
        public ModemService()
        {

        }

        protected override void InitializeService()
        {
            
            // Any value other than "AT-Command", including null, builds the Timeweb modem.
            switch (ModemType)
            {
                case "Timeweb"  : 
                    // Timeweb modems always get the UCS2 character set command;
                    // InitializeModemString, ProductIdString and ModemTypeString are used only by
                    // the AT-Command modem.
                    modem = new TimewebGSMModem(ComPortName, ComPortSpeed, SmsCenter,"+CSCS=\"UCS2\"\r\n");
                    break;
                case "AT-Command": 
                    // The AT-Command modem receives the init string and the two identity strings
                    // used to check the modem's replies to AT+CGMI and AT+CGMM.
                    modem = new ATCommandGSMModem(ComPortName, ComPortSpeed, SmsCenter, InitializeModemString,ProductIdString,ModemTypeString);
                    break;   
                default :
                    modem = new TimewebGSMModem(ComPortName, ComPortSpeed, SmsCenter,"+CSCS=\"UCS2\"\r\n"); 
                    break;
            }
            
            
            // The modem object must exist before base initialization, since StartService calls
            // Open on it.
            base.InitializeService();
        }
        protected override void StartService()
        {
            // Start and Stop depend on InitializeService having created the modem; starting after
            // UnInitializeService would hit a null reference.
            modem.Start();
            // The SMS senders find the modem under the service's name.
            RC.Register<IModem>(modem, Name);
        }
        protected override void StopService()
        {
            RC.Unregister<IModem>(Name);
            modem.Stop();
        }

        protected override void UnInitializeService()
        {
            // Only the reference is dropped; the port is closed in StopService, which must run
            // first.
            modem = null;
            base.UnInitializeService();
        }
        #endregion
    }
}
