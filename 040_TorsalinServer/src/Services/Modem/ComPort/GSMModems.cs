using System;
using System.Linq;
using System.Text;
using Torsalin.Interfaces.GSM;
using Torsalin.Server.Services.Modem.ComPort;

namespace Torsalin.Impl.GSM
{
    /// <summary>
    /// GSM-терминал на COM-порту, управляемый AT-командами. При запуске проверяет ответы модема на
    /// AT+CGMI и AT+CGMM (ProductIdString, ModemTypeString), задаёт SMS-центр; SMS шлёт в текстовом режиме.
    /// </summary>
    public class ATCommandGSMModem : IModem
    {
        private const string Ok = "OK";
        private const string Error = "ERROR";

        private string portName;
        private int speed;
        private string smsCenter;
        private string initializeModemString;
        private string productIdString;
        private readonly string modemTypeString;
        private ComPort port;

        public ATCommandGSMModem(string portName, int speed, string smsCenter, string initializeModemString, string productIdString, string modemTypeString)
        {
            Initialize(portName, speed, smsCenter, initializeModemString, productIdString);
            this.modemTypeString = modemTypeString;
        }

        public void Initialize(string portName, int speed, string smsCenter, string initializeModemString, string productIdString)
        {
            this.portName = portName;
            this.speed = speed;
            this.smsCenter = smsCenter;
            this.initializeModemString = initializeModemString;
            this.productIdString = productIdString;
        }

        public void Start()
        {
            port = new ComPort(portName, speed);
            port.Open();
            Command("AT");
            if (!String.IsNullOrEmpty(initializeModemString))
                Command(initializeModemString.StartsWith("AT", StringComparison.OrdinalIgnoreCase) ? initializeModemString : "AT" + initializeModemString);
            Check("AT+CGMI", productIdString);
            Check("AT+CGMM", modemTypeString);
            if (!String.IsNullOrEmpty(smsCenter))
                Command("AT+CSCA=\"" + Encode(smsCenter) + "\"");
        }

        public void SendSms(string phoneNumber, string message)
        {
            Command("AT+CMGF=1");
            string prompt = port.Send("AT+CMGS=\"" + Encode(phoneNumber) + "\"\r", ">", Error);
            if (!prompt.Contains(">"))
                throw new InvalidOperationException("Modem refused SMS to " + phoneNumber + ": " + prompt.Trim());
            string answer = port.Send(Encode(message) + "\x1A", Ok, Error);
            if (answer.Contains(Error))
                throw new InvalidOperationException("Modem failed to send SMS to " + phoneNumber + ": " + answer.Trim());
        }

        public void Stop()
        {
            if (port != null)
                port.Dispose();
            port = null;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Text of a number or message as the modem's character set wants it.
        /// </summary>
        protected virtual string Encode(string text)
        {
            return text;
        }

        private string Command(string command)
        {
            string answer = port.Send(command + "\r", Ok, Error);
            if (answer.Contains(Error))
                throw new InvalidOperationException("Modem " + portName + " answered " + command + ": " + answer.Trim());
            return answer;
        }

        // The modem is taken only when its answer names the expected product/model.
        private void Check(string command, string expected)
        {
            if (String.IsNullOrEmpty(expected))
                return;
            string answer = Command(command);
            if (answer.IndexOf(expected, StringComparison.OrdinalIgnoreCase) < 0)
                throw new InvalidOperationException("Modem " + portName + " is not '" + expected + "': " + command + " answered " + answer.Trim());
        }
    }

    /// <summary>
    /// GSM-модем Timeway: AT-команды с набором символов UCS2 (номера и тексты шестнадцатеричными кодами UCS2).
    /// </summary>
    public class TimewebGSMModem : ATCommandGSMModem
    {
        private readonly bool ucs2;

        public TimewebGSMModem(string portName, int speed, string smsCenter, string characterSetCommand)
            : base(portName, speed, smsCenter, characterSetCommand, null, null)
        {
            ucs2 = characterSetCommand != null && characterSetCommand.Contains("UCS2");
        }

        protected override string Encode(string text)
        {
            return ucs2 ? String.Concat(Encoding.BigEndianUnicode.GetBytes(text).Select(b => b.ToString("X2"))) : text;
        }
    }
}
