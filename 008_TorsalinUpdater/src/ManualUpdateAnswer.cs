/*
 * Data contract carrying a message text and a manual updater state.
 */
using System.Runtime.Serialization;

namespace Torsalin.Updater
{
    [DataContract]
    public class ManualUpdateAnswer
    {
        [DataMember]
        public string Message;
        [DataMember]
        public Loader.ManualUpdater.ManualUpdaterState ManualUpdaterState;
    }
}
