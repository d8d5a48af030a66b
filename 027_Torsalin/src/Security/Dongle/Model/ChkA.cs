/*
 * Immutable pair of a data string and a message string, both set once by the constructor.
 */
namespace Torsalin.Security.Dongle.Model
{
    public class ChkA
    {
        public string Message { get; private set; }
        public string Data { get; private set; }

        public ChkA(string data, string message)
        {
            this.Data = data;
            this.Message = message;
        }
    }
}
