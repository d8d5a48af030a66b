namespace Torsalin.Interfaces.GSM
{
    /// <summary>
    /// SMS modem on a serial port. Initialize comes before Start, and Stop comes before Dispose.
    /// </summary>
    public interface IModem
    {
        void SendSms(string phoneNumber, string message);
        /// <summary>
        /// speed is the serial port rate. initializeModemString and productIdString are sent to or
        /// matched against the modem.
        /// </summary>
        void Initialize(string portName, int speed, string smsCenter, string initializeModemString, string productIdString);
        void Start();
        void Stop();
        void Dispose();
    }
}
