using System;
using System.IO.Ports;

namespace Priravo.Server.Linking.Channels.GsmChannel
{
    /// <summary>
    /// AT modem on a COM port (the COM port wrapper of Torsalin.Periphery.Com): opens the port by number and baud rate and hands every chunk read
    /// from it to the owner's callback through ModemAnswer.
    /// </summary>
    public class Modem
    {
        public delegate void SetCallback(Modem modem);

        private readonly SerialPort port;
        private readonly SetCallback callback;

        public Modem(SerialPort port, SetCallback callback)
        {
            this.port = port;
            this.callback = callback;
        }

        /// <summary>Port name ("COM3") or its number alone ("3").</summary>
        public string PortNumber { get; set; }

        public string PortBoudrate { get; set; }

        /// <summary>Set by the owner: whether answers are to be cleaned of bell/abort replies.</summary>
        public bool TrimAnswers { get; set; }

        /// <summary>The last chunk read from the port.</summary>
        public string ModemAnswer { get; private set; }

        public void OpenModem()
        {
            int number;
            port.PortName = int.TryParse(PortNumber, out number) ? "COM" + number : PortNumber;
            if (!string.IsNullOrEmpty(PortBoudrate)) port.BaudRate = int.Parse(PortBoudrate);
            port.DataReceived += port_DataReceived;
            port.Open();
        }

        public void CloseModem()
        {
            port.DataReceived -= port_DataReceived;
            if (port.IsOpen) port.Close();
        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            ModemAnswer = port.ReadExisting();
            if (callback != null) callback(this);
        }
    }
}
