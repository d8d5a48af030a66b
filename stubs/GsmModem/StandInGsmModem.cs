// Stand-in for a GSM modem device (SIM300-like GSM terminal) on a serial port, reached as a serial
// port behind a TCP serial server on 127.0.0.1 (Mono cannot open a pseudo terminal as a COM port):
// the program opens Address ("127.0.0.1:port") as its COM port, this side answers the AT commands.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GsmModem.StandIn
{
    public class StandInGsmModem : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Thread thread;
        private volatile bool running = true;
        private readonly StringBuilder line = new StringBuilder();
        private string smsTo;
        private NetworkStream stream;

        /// <summary>SMS taken by the modem: (number, text) as the modem received them.</summary>
        public readonly List<KeyValuePair<string, string>> Sent = new List<KeyValuePair<string, string>>();

        /// <summary>Commands received, in order.</summary>
        public readonly List<string> Commands = new List<string>();

        public string Manufacturer = "SIMCOM_Ltd";
        public string Model = "SIM300";

        public StandInGsmModem()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            thread = new Thread(Run) { IsBackground = true, Name = "StandInGsmModem" };
            thread.Start();
        }

        /// <summary>The port the program opens: "127.0.0.1:port".</summary>
        public string Address { get; private set; }

        private void Run()
        {
            var buffer = new byte[256];
            try
            {
                while (running)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (stream = client.GetStream())
                        for (int n; running && (n = stream.Read(buffer, 0, buffer.Length)) > 0; )
                            foreach (char c in Encoding.ASCII.GetString(buffer, 0, n))
                                Take(c);
            }
            catch (Exception)
            {
                // the listener is stopped
            }
        }

        private void Take(char c)
        {
            if (smsTo != null)
            {
                if (c == '\x1A')
                {
                    lock (Sent)
                        Sent.Add(new KeyValuePair<string, string>(smsTo, line.ToString()));
                    smsTo = null;
                    line.Clear();
                    Answer("\r\n+CMGS: " + Sent.Count + "\r\n\r\nOK\r\n");
                }
                else
                    line.Append(c);
                return;
            }
            if (c == '\n')
                return;
            if (c != '\r')
            {
                line.Append(c);
                return;
            }
            string command = line.ToString().Trim();
            line.Clear();
            if (command.Length == 0)
                return;
            lock (Commands)
                Commands.Add(command);
            string upper = command.ToUpperInvariant();
            if (upper.StartsWith("AT+CMGS="))
            {
                smsTo = command.Substring(8).Trim('"');
                Answer("\r\n> ");
            }
            else if (upper == "AT+CGMI")
                Answer("\r\n" + Manufacturer + "\r\n\r\nOK\r\n");
            else if (upper == "AT+CGMM")
                Answer("\r\n" + Model + "\r\n\r\nOK\r\n");
            else if (upper.StartsWith("AT"))
                Answer("\r\nOK\r\n");
            else
                Answer("\r\nERROR\r\n");
        }

        private void Answer(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            running = false;
            listener.Stop();
            thread.Join(1000);
        }
    }
}
