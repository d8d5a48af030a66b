using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Queue
{
    /// <summary>
    /// A queue message that says what happened (Type, e.g. "ServerGotData") to whom (Destination).
    /// </summary>
    public class TorsalinMutableMessage : Message
    {
        public TorsalinMutableMessage(object destination, string type, object data)
            : base(data)
        {
            Destination = destination;
            Type = type;
        }

        public string Type { get; set; }

        /// <summary>
        /// The tag the message was produced under (see IMService.ProduceMessage).
        /// </summary>
        public string Key { get; set; }
    }
}
