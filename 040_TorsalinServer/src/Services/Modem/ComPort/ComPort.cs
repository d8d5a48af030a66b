using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Torsalin.Server.Services.Modem.ComPort
{
    /// <summary>
    /// COM port of a modem: sends AT commands and collects the answer up to its final token.
    /// A port name "host:port" is a serial port behind a TCP serial server (a device server, or the
    /// stand-in modem where no COM port is).
    /// </summary>
    public class ComPort : IDisposable
    {
        private readonly string portName;
        private readonly SerialPort port;
        private TcpClient client;

        public ComPort(string portName, int speed)
        {
            this.portName = portName;
            if (!IsTcp(portName))
                port = new SerialPort(portName, speed > 0 ? speed : 9600, Parity.None, 8, StopBits.One) { Encoding = Encoding.ASCII };
            Timeout = 5000;
        }

        /// <summary>
        /// How long an answer is waited for, ms.
        /// </summary>
        public int Timeout { get; set; }

        private static bool IsTcp(string name)
        {
            int colon = name.LastIndexOf(':');
            int number;
            return colon > 0 && Int32.TryParse(name.Substring(colon + 1), out number) && !name.StartsWith("COM", StringComparison.OrdinalIgnoreCase);
        }

        public void Open()
        {
            if (port != null)
            {
                port.Open();
                port.DiscardInBuffer();
            }
            else
            {
                int colon = portName.LastIndexOf(':');
                client = new TcpClient(portName.Substring(0, colon), Int32.Parse(portName.Substring(colon + 1)));
            }
        }

        public void Close()
        {
            if (port != null && port.IsOpen)
                port.Close();
            if (client != null)
                client.Close();
            client = null;
        }

        private void Write(string text)
        {
            if (port != null)
                port.Write(text);
            else
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
        }

        private string ReadExisting()
        {
            if (port != null)
                return port.BytesToRead > 0 ? port.ReadExisting() : String.Empty;
            NetworkStream stream = client.GetStream();
            if (!stream.DataAvailable)
                return String.Empty;
            var buffer = new byte[1024];
            return Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
        }

        /// <summary>
        /// Sends the text and returns what the modem answers up to one of the tokens
        /// ("OK", "ERROR" or the prompt "&gt;"); throws TimeoutException when none comes.
        /// </summary>
        public string Send(string text, params string[] tokens)
        {
            Write(text);
            var answer = new StringBuilder();
            DateTime until = DateTime.Now.AddMilliseconds(Timeout);
            while (DateTime.Now < until)
            {
                string read = ReadExisting();
                if (read.Length > 0)
                {
                    answer.Append(read);
                    string current = answer.ToString();
                    foreach (string token in tokens)
                        if (current.Contains(token))
                            return current;
                }
                else
                    Thread.Sleep(20);
            }
            throw new TimeoutException("No answer to '" + text.Trim() + "' from " + portName + ": '" + answer + "'");
        }

        public void Dispose()
        {
            Close();
            if (port != null)
                port.Dispose();
        }
    }
}
