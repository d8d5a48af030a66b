using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Torsalin.Server.Util
{
    /// <summary>
    /// Where the relay's logger writes: File - through the server's log writers (source
    /// "Translation"), Console - to the standard output.
    /// </summary>
    public enum Mode
    {
        File,
        Console
    }

    /// <summary>
    /// Logger of one relay worker or chain link: each line carries Name and is written as Mode says.
    /// </summary>
    public class Logger
    {
        static readonly Torsalin.Common.Logging.Logger fileLog = Torsalin.Common.Logging.Logger.GetLogger("Translation");

        int linesWritten;

        public Logger(Mode mode)
        {
            Mode = mode;
            Name = string.Empty;
        }

        public Mode Mode { get; private set; }

        public string Name { get; set; }

        public void WriteInformation(string message)
        {
            Write("INFO", message);
        }

        public void WriteWarning(string message)
        {
            Write("WARN", message);
        }

        public void WriteError(string message)
        {
            Write("ERROR", message);
        }

        public string GetInfo()
        {
            return "Logger " + Name + ": mode " + Mode + ", lines written " + linesWritten;
        }

        void Write(string level, string message)
        {
            linesWritten++;
            string line = Name + ": " + message;
            if (Mode == Mode.Console)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + line);
            else if (level == "ERROR")
                fileLog.Error(line);
            else if (level == "WARN")
                fileLog.Warning(line);
            else
                fileLog.Info(line);
        }
    }

    /// <summary>
    /// One direction of the relay (the source device at ip:port): GetAnswer connects, takes the frame
    /// the source sends until it closes or stays quiet, and logs its bytes. Null when the source
    /// cannot be reached, empty when it sent nothing.
    /// </summary>
    public class DirectionReceiverLogger
    {
        const int QuietTimeout = 2000;

        readonly IPAddress ipAddress;
        readonly int port;
        readonly Logger log;

        public DirectionReceiverLogger(IPAddress ipAddress, string port, Mode mode)
        {
            this.ipAddress = ipAddress;
            this.port = int.Parse(port);
            log = new Logger(mode) { Name = "direction " + ipAddress + ":" + port };
        }

        public byte[] GetAnswer()
        {
            var answer = new List<byte>();
            try
            {
                using (var client = new TcpClient(ipAddress.AddressFamily))
                {
                    client.Connect(ipAddress, port);
                    client.ReceiveTimeout = QuietTimeout;
                    var buffer = new byte[256];
                    NetworkStream stream = client.GetStream();
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        for (int i = 0; i < read; i++)
                            answer.Add(buffer[i]);
                }
            }
            catch (SocketException e)
            {
                log.WriteWarning("Source is not reachable: " + e.Message);
                return null;
            }
            catch (IOException)
            {
                // The read timed out: the source said all it had.
            }

            log.WriteInformation("Got " + answer.Count + " bytes: " + BitConverter.ToString(answer.ToArray()));
            return answer.ToArray();
        }
    }
}
